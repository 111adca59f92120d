/*
 * Maps symbols to sprites. A Symbol pairs a subject index with an index into that subject's sprite
 * list. GetSubject chooses the list, and the other methods draw from it: sprites, random
 * specifics, confusion sprites or whole random phrases. The manager is found once by tag and then
 * shared.
 */
using System.Collections.Generic;
using UnityEngine;

public class Symbol
{
    public int subjectId;
    public int specificId;

    public Symbol(int subject, int specific)
    {
        subjectId = subject;
        specificId = specific;
    }
}

public class SymbolManager : MonoBehaviour
{
    [SerializeField] private List<Sprite> abstractSprites;
    [SerializeField] private List<Sprite> foodSprites;
    [SerializeField] private List<Sprite> natureSprites;
    [SerializeField] private List<Sprite> weatherSprites;
    [SerializeField] private List<Sprite> generalSprites;
    [SerializeField] private List<Sprite> whatSprites;

    private static SymbolManager instance;

    public static SymbolManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = GameObject.FindGameObjectWithTag("SymbolManager").GetComponent<SymbolManager>();
            }

            return instance;
        }
    }

    /// <summary>
    /// Subjects 0 to 3 map to their own lists; any other id, including -1, returns the confusion
    /// list.
    /// </summary>
    public List<Sprite> GetSubject(int subjectId)
    {
        List<Sprite> returnList;

        switch(subjectId)
        {
            case 0:
                returnList = abstractSprites;
                break;
            case 1:
                returnList = foodSprites;
                break;
            case 2:
                returnList = natureSprites;
                break;
            case 3:
                returnList = weatherSprites;
                break;
            default:
                returnList = whatSprites;
                break;
        }

        return returnList;
    }

    public Sprite GetSpriteForSymbol(Symbol symbol)
    {
        List<Sprite> list = GetSubject(symbol.subjectId);
        return list[symbol.specificId];
    }

    /// <summary>
    /// The result is in 0..Count-1 for the chosen subject.
    /// </summary>
    public int GetRandomSymbolForSubject(int subjectId)
    {
        List<Sprite> list = GetSubject(subjectId);
        return Random.Range(0, list.Count);
    }

    /// <summary>
    /// A draw equal to the avoided index steps up by one, or drops to one below the avoided index
    /// if stepping up passes the end. With 4 sprites and 3 to avoid, a draw of 3 becomes 2.
    /// </summary>
    public int GetRandomSymbolForSubject(int subjectId, int specificToAvoid)
    {
        List<Sprite> list = GetSubject(subjectId);
        int result = Random.Range(0, list.Count);
        if (result == specificToAvoid)
        {
            result++;
            if (result >= list.Count)
            {
                result = specificToAvoid - 1;
            }
        }
        return result;
    }

    public Sprite GetConfusion()
    {
        return whatSprites[Random.Range(0, whatSprites.Count)];
    }

    // Utility
    public List<Symbol> GeneratePhrase(int length)
    {
        List<Symbol> returnList = new List<Symbol>();

        // Because subjects stay within 0..3, phrases never use the confusion list, and each
        // specific is a valid index for its subject.
        for (int i = 0; i < length; i++)
        {
            int subjectId = Random.Range(0, 4); // 4 (exclusive) is the current number of subjects
            int specificId = Random.Range(0, GetSubject(subjectId).Count);
            returnList.Add(new Symbol(subjectId, specificId));
        }

        return returnList;
    }
}
