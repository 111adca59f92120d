/*
 * Runs the round. It creates a fixed set of birds, each with a random mask and a five-symbol
 * target phrase, and shows one bird at a time through the shared mask generator and Maskbird. The
 * arrow buttons cycle through the birds with wrap-around. When Maskbird reports a correct guess,
 * the current bird is marked complete and a separate goal mask gains one more visible layer.
 */
using System.Collections.Generic;
using UnityEngine;

public class Bird
{
    public Mask mask;
    public int id;
    public bool isCompleted;
    public List<Symbol> targetPhrase;
}

public class MaskbirdManager : MonoBehaviour
{
    [SerializeField] private MaskGenerator maskGenerator;
    [SerializeField] private Maskbird maskbird;
    [SerializeField] private MaskGenerator goalMaskGenerator;

    private List<Bird> birds;
    private int currentBirdId;
    private int totalBirds = 5;
    private int completedBirds;

    private Mask goalMask;

    private static MaskbirdManager instance;

    /// <summary>
    /// Looked up by tag on first access and then cached, so a scene object tagged MaskbirdManager
    /// must exist.
    /// </summary>
    public static MaskbirdManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = GameObject.FindGameObjectWithTag("MaskbirdManager").GetComponent<MaskbirdManager>();
            }

            return instance;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        birds = new List<Bird>();
        for (int i = 0; i < totalBirds; i++)
        {
            Bird bird = new Bird();
            bird.mask = maskGenerator.GenerateMask();
            bird.targetPhrase = SymbolManager.Instance.GeneratePhrase(5);
            bird.isCompleted = false;
            bird.id = i;
            birds.Add(bird);
        }

        UpdateBirdSelection();

        // The goal mask is rolled now but kept hidden; its layers appear only through
        // UpdateGoalMask.
        goalMask = goalMaskGenerator.GenerateMask();
        goalMaskGenerator.HideFeatures();

    }

    /// <summary>
    /// Moves forward through the list and wraps from the last bird back to 0.
    /// </summary>
    public void OnLeftPush()
    {
        currentBirdId++;
        if (currentBirdId >= totalBirds)
        {
            currentBirdId = 0;
        }

        UpdateBirdSelection();
    }

    public void OnRightPush()
    {
        currentBirdId--;
        if (currentBirdId < 0)
        {
            currentBirdId = totalBirds - 1;
        }

        UpdateBirdSelection();
    }



    /// <summary>
    /// The counter rises only the first time a bird is completed, so solving the same bird again
    /// reveals no extra goal layer.
    /// </summary>
    public void CurrentBirdComplete()
    {
        if(birds[currentBirdId].isCompleted == false)
        {
            completedBirds++;
        }
        
        birds[currentBirdId].isCompleted = true;
        
        UpdateGoalMask();
    }

    /// <summary>
    /// Reveals the layer for the new count without hiding earlier ones, so the mask builds up: base
    /// at 1, beak at 2, over at 3, under at 4 and edge at 5. Counts above 5 change nothing.
    /// </summary>
    private void UpdateGoalMask()
    {
        switch (completedBirds)
        {
            case 0:
                goalMaskGenerator.HideFeatures();
                break;
            case 1:
                goalMaskGenerator.DisplayMaskBase();
                break;
            case 2:
                goalMaskGenerator.DisplayMaskBeak(goalMask.beakId);
                break;
            case 3:
                goalMaskGenerator.DisplayMaskOver(goalMask.overId);
                break;
            case 4:
                goalMaskGenerator.DisplayMaskUnder(goalMask.underId);
                break;
            case 5:
                goalMaskGenerator.DisplayMaskEdge(goalMask.edgeId);
                break;
        }
    }

    /// <summary>
    /// A completed bird shows its target phrase and a happy face; any other bird starts neutral
    /// with its response row cleared.
    /// </summary>
    private void UpdateBirdSelection()
    {
        maskGenerator.DisplayMask(birds[currentBirdId].mask);
        maskbird.SetTargetPhrase(birds[currentBirdId].targetPhrase);

        if (birds[currentBirdId].isCompleted == true)
        {
            maskbird.CurrentExpression = Expression.Happy;
            maskbird.DisplayTargetPhrase();
        }
        else
        {
            maskbird.CurrentExpression = Expression.Neutral;
            maskbird.ClearResponse();
        }

    }
}
