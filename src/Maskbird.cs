/*
 * Shows a bird's reply to a guessed phrase. The bird holds a target phrase that is set from
 * outside. OnPhrase compares a guess with it slot by slot, builds a response of symbols, picks an
 * eye expression from a score and draws the response on the symbol renderers. A fully correct
 * guess reports completion to the manager. ClearResponse and DisplayTargetPhrase reset or reveal
 * the symbol row when another bird is selected.
 */
using System.Collections.Generic;
using UnityEngine;

public enum Expression
{
    Happy, HUH, Neutral, What
}

public class Maskbird : MonoBehaviour
{
    /// <summary>
    /// Slots for the response row; slot 0 doubles as the thinking-dots placeholder when no response
    /// is shown.
    /// </summary>
    [SerializeField] private List<SpriteRenderer> symbolRenderers;
    [SerializeField] private Sprite dotsSprite;

    private Expression currentExpression;
    [SerializeField] private SpriteRenderer eyesRenderer;
    [SerializeField] private Sprite eyesHappy;
    [SerializeField] private Sprite eyesHUH;
    [SerializeField] private Sprite eyesNeutral;
    [SerializeField] private Sprite eyesWhat;

    private List<Symbol> targetPhrase;

    // Start is called before the first frame update
    void Start()
    {
        
        // The initial state matches ClearResponse: dots in the first slot and every other slot
        // hidden.
        for (int i = 0; i < symbolRenderers.Count; i++)
        {
            if (i == 0)
            {
                symbolRenderers[i].sprite = dotsSprite;
            }
            else
            {
                symbolRenderers[i].gameObject.SetActive(false);
            }
            
        }

        CurrentExpression = Expression.Neutral;
    }

    /// <summary>
    /// Setting the expression also swaps the eye sprite, so assign through this property rather
    /// than the field to keep the two in sync.
    /// </summary>
    public Expression CurrentExpression
    {
        get{return currentExpression;}
        set{
            currentExpression = value;

            switch (currentExpression)
            {
                case Expression.Happy:
                    eyesRenderer.sprite = eyesHappy;
                    break;
                case Expression.HUH:
                    eyesRenderer.sprite = eyesHUH;
                    break;
                case Expression.Neutral:
                    eyesRenderer.sprite = eyesNeutral;
                    break;
                case Expression.What:
                    eyesRenderer.sprite = eyesWhat;
                    break;
                default:
                    eyesRenderer.sprite = eyesNeutral;
                    break;
            }
        }
    }

    public void SetTargetPhrase(List<Symbol> phrase)
    {
        targetPhrase = phrase;
    }

    /// <summary>
    /// The target phrase must have at least as many symbols as there are renderers, since each
    /// renderer reads the same index from it.
    /// </summary>
    public void DisplayTargetPhrase()
    {
        for(int i = 0; i < symbolRenderers.Count; i++)
        {
            symbolRenderers[i].gameObject.SetActive(true);
            symbolRenderers[i].sprite = SymbolManager.Instance.GetSpriteForSymbol(targetPhrase[i]);
        }
    }

    /// <summary>
    /// Scoring: a correct symbol adds 1, a missing or wrong-subject symbol subtracts 1, and a right
    /// subject with the wrong specific adds nothing. With 5 slots, 5 right gives 5 and Happy, 3
    /// right and 2 wrong give 1 and HUH, and all wrong gives -5 and What. 2 right and 3 wrong give
    /// -1, which falls through to Neutral.
    /// </summary>
    public void OnPhrase(Symbol[] phrase)
    {
        Symbol[] response = new Symbol[phrase.Length];

        int rightAnswerCounter = 0;

        for (int i = 0; i < phrase.Length; i++)
        {

            Debug.Log($"checking slot {i}");

            // A placeholder reply; the miss branches change only subjectId, and -1 there makes
            // DisplayResponse draw a confusion sprite.
            response[i] = new Symbol(0, 0);

            // if we dont have a symbol
            if (phrase[i] == null)
            {
                response[i].subjectId = -1;
                rightAnswerCounter--;
            }
            // if the subject is right
            else if (phrase[i].subjectId == targetPhrase[i].subjectId)
            {
                // it's completely right!
                if (phrase[i].specificId == targetPhrase[i].specificId)
                {
                    rightAnswerCounter++;
                    Debug.Log($"{i} is right :)");
                    response[i] = phrase[i];
                }
                // right subject but wrong specific
                else
                {
                    // keep the right subject but generate a new specific
                    response[i].subjectId = phrase[i].subjectId;
                    // The new specific is picked to avoid the guessed one, which hints that the
                    // subject is right but the word is not.
                    response[i].specificId = SymbolManager.Instance.GetRandomSymbolForSubject(phrase[i].subjectId, phrase[i].specificId);
                }
            }
            // if not, set it to totally unknown
            else
            {
                rightAnswerCounter--;
                Debug.Log($"slot {i} is WRONG :(");
                response[i].subjectId = -1;
            }
        }

        // if we're all right!
        if (rightAnswerCounter == phrase.Length)
        {
            CurrentExpression = Expression.Happy;
            MaskbirdManager.Instance.CurrentBirdComplete();
        }
        // if we have some right words
        else if (rightAnswerCounter > 0)
        {
            CurrentExpression = Expression.HUH;
        }
        // if we're all wrong
        else if (rightAnswerCounter == -phrase.Length)
        {
            CurrentExpression = Expression.What;
        }
        // if we don't have any symbols on the board
        else
        {
            CurrentExpression = Expression.Neutral;
        }

        DisplayResponse(response);
    }

    public void ClearResponse()
    {
        foreach (SpriteRenderer r in symbolRenderers)
        {
            r.gameObject.SetActive(false);
        }

        symbolRenderers[0].gameObject.SetActive(true);

        symbolRenderers[0].sprite = dotsSprite;
    }

    /// <summary>
    /// Stops with an error once the response has more entries than there are renderers. Slots
    /// beyond the response length keep their earlier state.
    /// </summary>
    private void DisplayResponse(Symbol[] response)
    {
        for (int i = 0; i < response.Length; i++)
        {
            if (i >= symbolRenderers.Count)
            {
                Debug.LogError($"Not enough symbols for the response!");
                return;
            }

            symbolRenderers[i].gameObject.SetActive(true);

            if (response[i].subjectId == -1)
            {
                symbolRenderers[i].sprite = SymbolManager.Instance.GetConfusion();
            }
            else
            {
                symbolRenderers[i].sprite = SymbolManager.Instance.GetSpriteForSymbol(response[i]);
            }
        }
    }
}
