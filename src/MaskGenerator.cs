/*
 * Builds and shows layered masks. A Mask holds one index per layer, and GenerateMask draws each
 * index from the matching sprite list. DisplayMask applies all four feature layers at once, while
 * the single-layer methods reveal layers one at a time so a caller can build a mask up gradually.
 * HideFeatures turns off every layer, including the base.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Indices into the four sprite lists of MaskGenerator; DisplayMask reads -1 as an absent layer.
/// </summary>
public class Mask
{
    public int overId;
    public int underId;
    public int edgeId;
    public int beakId;
}

public class MaskGenerator : MonoBehaviour
{
    [SerializeField] private List<Sprite> beakSprites;
    [SerializeField] private List<Sprite> edgeSprites;
    [SerializeField] private List<Sprite> overSprites;
    [SerializeField] private List<Sprite> underSprites;

    [SerializeField] private SpriteRenderer baseRenderer;
    [SerializeField] private SpriteRenderer beakRenderer;
    [SerializeField] private SpriteRenderer edgeRenderer;
    [SerializeField] private SpriteRenderer overRenderer;
    [SerializeField] private SpriteRenderer underRenderer;

    /// <summary>
    /// Random.Range with int arguments excludes the maximum, so each index falls in 0..Count-1; a
    /// list of 3 sprites gives 0, 1 or 2. No index is -1, so a generated mask shows every layer.
    /// </summary>
    public Mask GenerateMask()
    {
        Mask mask = new Mask();

        mask.beakId = Random.Range(0, beakSprites.Count);
        mask.edgeId = Random.Range(0, edgeSprites.Count);
        mask.overId = Random.Range(0, overSprites.Count);
        mask.underId = Random.Range(0, underSprites.Count);

        return mask;
    }

    public void HideFeatures()
    {
        baseRenderer.gameObject.SetActive(false);
        beakRenderer.gameObject.SetActive(false);
        edgeRenderer.gameObject.SetActive(false);
        overRenderer.gameObject.SetActive(false);
        underRenderer.gameObject.SetActive(false);
    }

    /// <summary>
    /// Only activates the base object; its sprite is whatever the renderer already holds.
    /// </summary>
    public void DisplayMaskBase()
    {
        baseRenderer.gameObject.SetActive(true);
    }

    /// <summary>
    /// Turns one layer on without touching the others, so earlier reveals stay visible; the id must
    /// be a valid index into the beak list.
    /// </summary>
    public void DisplayMaskBeak(int beakId)
    {
        beakRenderer.gameObject.SetActive(true);
        beakRenderer.sprite = beakSprites[beakId];
    }

    public void DisplayMaskEdge(int edgeId)
    {
        edgeRenderer.gameObject.SetActive(true);
        edgeRenderer.sprite = edgeSprites[edgeId];
    }

    public void DisplayMaskOver(int overId)
    {
        overRenderer.gameObject.SetActive(true);
        overRenderer.sprite = overSprites[overId];
    }

    public void DisplayMaskUnder(int underId)
    {
        underRenderer.gameObject.SetActive(true);
        underRenderer.sprite = underSprites[underId];
    }

    /// <summary>
    /// Unlike the single-layer methods, this turns every feature layer on or off on each call, but
    /// it leaves the base renderer as it is.
    /// </summary>
    public void DisplayMask(Mask mask)
    {
        if (mask.beakId == -1)
        {
            beakRenderer.gameObject.SetActive(false);
        }
        else
        {
            beakRenderer.gameObject.SetActive(true);
            beakRenderer.sprite = beakSprites[mask.beakId];
        }

        if (mask.edgeId == -1)
        {
            edgeRenderer.gameObject.SetActive(false);
        }
        else
        {
            edgeRenderer.gameObject.SetActive(true);
            edgeRenderer.sprite = edgeSprites[mask.edgeId];
        }

        if (mask.overId == -1)
        {
            overRenderer.gameObject.SetActive(false);
        }
        else
        {
            overRenderer.gameObject.SetActive(true);
            overRenderer.sprite = overSprites[mask.overId];
        }

        if (mask.underId == -1)
        {
            underRenderer.gameObject.SetActive(false);
        }
        else
        {
            underRenderer.gameObject.SetActive(true);
            underRenderer.sprite = underSprites[mask.underId];
        }
    }
}
