/*
 * Fills a trade-offer card for a draft pick and keeps the pick and the callback, so that a click
 * hands that pick back to the caller. Set must run first for ClickAction to do anything, and
 * labels left unassigned are skipped.
 */
using System;
using UnityEngine;
using Zenmetor.Localization;

public class TradeNewItem : MonoBehaviour
{
    public UILabel abbreviation;
    public UILabel name;
    public UILabel description;
    public UILabel price;
    public UILabel title;

    public GameObject BuyButton;

    private DraftPick _dp;
    private Action<DraftPick> _tradeAction;

    public void Set(DraftPick dp, Action<DraftPick> tradeAction, int iNumberInactivePlayers)
    {
        _dp = dp;
        _tradeAction = tradeAction;

        if (title != null)
        {
            title.text = Strings.GetString("Trade For:");
        }
        
        if (name != null)
        {
            // The pick's name goes through the string lookup and is then upper-cased.
            name.text = Strings.GetString(dp.Name).ToUpper();
        }

        if (abbreviation != null)
        {
            abbreviation.text = dp.Abbreviation;
        }

        if (description != null)
        {
            // The caller's count of inactive players is placed into the offer sentence.
            description.text = string.Format(Strings.GetString("Trade All {0} of Your Inactives for this Pick"), iNumberInactivePlayers);
        }

        if (price != null)
        {
            price.text = Strings.GetString("Trade");   
        }
    
    }

    /// <summary>
    /// Does nothing before Set or when the callback was null.
    /// </summary>
    public void ClickAction()
    {
        if (_tradeAction != null)
        {
            _tradeAction.Invoke(_dp);
        }
    }
}
