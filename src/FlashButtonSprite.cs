/*
 * Pulses the alpha of one shared colour between fadeInAlpha and fadeOutAlpha across a set of tk2d
 * sprites while flashFlag is set. Once the flag is cleared, it eases the alpha back to
 * fadeOutAlpha. BeginFlash sets the flag, and nothing in this class clears it. currentOutColor is
 * written to every sprite on every frame, so it replaces any colour the sprites had.
 */
using UnityEngine;

public class FlashButtonSprite : MonoBehaviour {
    public OutLineFlash outLineFlash;
    public bool flashFlag;
    public tk2dSprite[] buttonSprites;
    public Color currentOutColor;
    public float fadeOutAlpha;
    public bool fadeOut;
    public bool fadeIn;
    public float alphaFadeSpeed = 2;
    public float fadeInAlpha = 1;

    void Reset()
    {
    }

    void Start()
    {
    }

    public void BeginFlash()
    {
        flashFlag = true;
    }

    void Update()
    {
        if (flashFlag)
        {
            if (fadeIn)
            {
                // Exact equality works here because MoveTowards returns the target value itself
                // once it is within one step.
                currentOutColor.a = Mathf.MoveTowards(currentOutColor.a, fadeInAlpha, alphaFadeSpeed * Time.deltaTime);
                if (currentOutColor.a == fadeInAlpha)
                {
                    fadeOut = true;
                    fadeIn = false;
                }
            }
            else if (fadeOut)
            {
                currentOutColor.a = Mathf.MoveTowards(currentOutColor.a, fadeOutAlpha, alphaFadeSpeed * Time.deltaTime);
                if (currentOutColor.a == fadeOutAlpha)
                {
                    fadeOut = false;
                    fadeIn = true;
                }
            }
            else
            {
                // When neither phase is set, as on the first frame after BeginFlash or after
                // settling, a fade-in starts on the next frame.
                fadeIn = true;
                fadeOut = false;
            }
        }
        else
        {
            // After settling at fadeOutAlpha, both phases are cleared so that the next flash
            // begins with a fade-in.
            if (currentOutColor.a == fadeOutAlpha)
            {
                fadeIn = false;
                fadeOut = false;
            }
            else
            {
                currentOutColor.a = Mathf.MoveTowards(currentOutColor.a, fadeOutAlpha, alphaFadeSpeed * Time.deltaTime);
            }
        }

        SetSpriteColor(currentOutColor);
    }


    public void SetSpriteColor(Color targetColor)
    {
        for (int i = 0; i < buttonSprites.Length; i++)
        {
            buttonSprites[i].color = targetColor;
        }
    }

}
