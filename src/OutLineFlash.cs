/*
 * Pulses the alpha of a UI Image's Outline between 0 and 1 while the image fill is full, and fades
 * it back to 0 otherwise. The colour is written to the Outline on every frame. RequireComponent
 * makes sure both components exist. Reset runs when the component is added or reset in the editor;
 * it caches both components and takes currentOutColor from the outline.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image), typeof(Outline))]
public class OutLineFlash : MonoBehaviour
{
    public Outline outlineEffect;
    public Image targetImage;

    public Color currentOutColor;

    public bool fadeOut;
    public bool fadeIn;
    public float alphaFadeSpeed = 2;

    void Reset()
    {
        targetImage = gameObject.GetComponent<Image>();
        outlineEffect = gameObject.GetComponent<Outline>();
        currentOutColor = outlineEffect.effectColor;

        if (targetImage == null ||
            outlineEffect == null)
        {
            enabled = false;
        }
    }

    void Start()
    {

    }


    #region Logic
    public bool FillFull()
    {
        return GameData.FloatEqule(targetImage.fillAmount, 1);
    }

    void Update()
    {
        if (FillFull())
        {
            if (fadeIn)
            {
                // With alphaFadeSpeed at 2, each half of the pulse takes 0.5 seconds, so a full
                // pulse lasts about one second. The exact comparison works because MoveTowards
                // lands exactly on its target.
                currentOutColor.a = Mathf.MoveTowards(currentOutColor.a, 1, alphaFadeSpeed * Time.deltaTime);
                if (currentOutColor.a == 1)
                {
                    fadeOut = true;
                    fadeIn = false;
                }
            }
            else if (fadeOut)
            {
                currentOutColor.a = Mathf.MoveTowards(currentOutColor.a, 0, alphaFadeSpeed * Time.deltaTime);
                if (currentOutColor.a == 0)
                {
                    fadeOut = false;
                    fadeIn = true;
                }
            }
            else
            {
                fadeIn = true;
                fadeOut = false;
            }
        }
        else
        {
            // Once the alpha reaches 0, both phases are cleared so that the next full fill starts
            // with a fade-in.
            if (currentOutColor.a == 0)
            {
                fadeIn = false;
                fadeOut = false;
            }
            else
            {
                currentOutColor.a = Mathf.MoveTowards(currentOutColor.a, 0, alphaFadeSpeed * Time.deltaTime);
            }
        }

        outlineEffect.effectColor = currentOutColor;
    }
    #endregion
}
