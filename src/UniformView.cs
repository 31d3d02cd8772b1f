/*
 * Colors the jersey, undershirt, number and cap sprites of one uniform preview from a UniformData.
 * Set first disables all four trim sprites and then calls SetTrim for each of the four trim slots,
 * so only trims named in the data come back on with their colors. Because of that reset, a view
 * reused for another uniform does not keep the previous uniform's trims. Sprite references left
 * unassigned are skipped.
 */
using System;
using UnityEngine;

public class UniformView : MonoBehaviour
{

    public UISprite JerseyGeneral;
    public UISprite JerseySleeves;
    public UISprite JerseyPinstripesTrim;
    public UISprite JerseyButtonDownTrim;
    public UISprite JerseySleevesTrim;
    public UISprite JerseyNeckTrim;
    public UISprite UndershirtSleeves;
    public UISprite NumberBase;
    public UISprite NumberOutline;

    public UISprite CapGeneral;
    public UISprite CapBrim;
    public UISprite CapLogo;

    public void Set(UniformData uniform)
    {
        if (JerseyGeneral != null)
        {
            JerseyGeneral.color = uniform.JerseyGeneralColor32;
        }

        if (JerseySleeves != null)
        {
            JerseySleeves.color = uniform.JerseySleevesColor32;
        }

        if (JerseyPinstripesTrim != null)
        {
            // The trims are disabled here so that only the SetTrim calls at the end can turn them
            // back on.
            JerseyPinstripesTrim.enabled = false;
        }

        if (JerseyButtonDownTrim != null)
        {
            JerseyButtonDownTrim.enabled = false;
        }

        if (JerseySleevesTrim != null)
        {
            JerseySleevesTrim.enabled = false;
        }

        if (JerseyNeckTrim != null)
        {
            JerseyNeckTrim.enabled = false;
        }

        if (UndershirtSleeves != null)
        {
            UndershirtSleeves.color = uniform.UndershirtSleevesColor32;
        }

        if (NumberBase != null)
        {
            NumberBase.color = uniform.JerseyNumberColor32;
        }

        if (NumberOutline != null)
        {
            NumberOutline.color = uniform.JerseyNumberOutlineColor32;
        }

        if (CapGeneral != null)
        {
            CapGeneral.color = uniform.CapGeneralColor32;
        }

        if (CapBrim != null)
        {
            CapBrim.color = uniform.CapBrimColor32;
        }

        if (CapLogo != null)
        {
            CapLogo.color = uniform.CapLogoColor32;
        }

        // Slots are applied in order, so if two slots name the same style the later one wins; for
        // example, Trim1 "neck" in red and Trim3 "neck" in blue leave the neck trim blue.
        SetTrim(uniform.JerseyTrim1, uniform.JerseyTrim1Color32);
        SetTrim(uniform.JerseyTrim2, uniform.JerseyTrim2Color32);
        SetTrim(uniform.JerseyTrim3, uniform.JerseyTrim3Color32);
        SetTrim(uniform.JerseyTrim4, uniform.JerseyTrim4Color32);
    }

    /// <summary>
    /// Style names are compared after ToLower, so "Pinstripes" and "PINSTRIPES" both match. Null,
    /// empty or unknown names change nothing and leave that trim as Set reset it.
    /// </summary>
    private void SetTrim(string style, Color32 color)
    {
        if (!string.IsNullOrEmpty(style))
        {
            if (style.ToLower().Equals("pinstripes"))
            {
                if (JerseyPinstripesTrim != null)
                {
                    JerseyPinstripesTrim.enabled = true;
                    JerseyPinstripesTrim.color = color;
                }
            }
            else if (style.ToLower().Equals("buttondown"))
            {
                if (JerseyButtonDownTrim != null)
                {
                    JerseyButtonDownTrim.enabled = true;
                    JerseyButtonDownTrim.color = color;
                }
            }
            else if (style.ToLower().Equals("neck"))
            {
                if (JerseyNeckTrim != null)
                {
                    JerseyNeckTrim.enabled = true;
                    JerseyNeckTrim.color = color;
                }
            }
            else if (style.ToLower().Equals("sleeves"))
            {
                if (JerseySleevesTrim != null)
                {
                    JerseySleevesTrim.enabled = true;
                    JerseySleevesTrim.color = color;
                }
            }
        }
    }
}
