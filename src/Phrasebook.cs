/*
 * Collects the player's guess: the player chooses an input slot, presses symbol buttons to fill
 * it, then sends the whole array to Maskbird with the ask button. Slots that have not been filled
 * stay null, and Maskbird scores them as missing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Phrasebook : MonoBehaviour
{
    [SerializeField] private List<Image> inputImages;
    [SerializeField] private Maskbird birb;
    [SerializeField] private GameObject seletionSymbol;

    private Symbol[] currentPhrase;
    private int inputId;

    // Start is called before the first frame update
    void Start()
    {
        currentPhrase = new Symbol[inputImages.Count];
        seletionSymbol.gameObject.transform.position = inputImages[inputId].gameObject.transform.position;
    }

    /// <summary>
    /// The button id packs two digits, with the tens digit as the subject and the units digit as
    /// the specific, so 23 gives subject 2 and specific 3.
    /// </summary>
    public void OnSymbolButtonPush(int id)
    {
        int subjectId = id / 10;
        int specificId = id % 10;
        currentPhrase[inputId] = new Symbol(subjectId, specificId);
        UpdateDisplay();
    }

    public void OnInputButtonPush(int id)
    {
        inputId = id;
        seletionSymbol.gameObject.transform.position = inputImages[inputId].gameObject.transform.position;
    }

    public void OnAskPush()
    {
        birb.OnPhrase(currentPhrase);
    }

    private void UpdateDisplay()
    {
        inputImages[inputId].sprite = SymbolManager.Instance.GetSpriteForSymbol(currentPhrase[inputId]);
    }
}
