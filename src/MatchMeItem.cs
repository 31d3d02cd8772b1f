/*
 * Fills a fixed "Match Me" list entry. Set localizes its labels, hides both inning indicators,
 * tints the helmet sprites and the initial label from fixed color strings, and turns on the blue
 * button. It also shows or hides a help item from stored user data. Set keeps the callback that
 * ButtonAction runs later, so the button does nothing until Set has been called.
 */
using System;
using UnityEngine;
using Zenmetor.Localization;

public class MatchMeItem : MonoBehaviour
{
    public UILabel Inning;
    public GameObject TopInningIndicator;
    public GameObject BottomInningIndicator;
    public UILabel OpponentTeam;
    public UILabel OpponentInitial;
    public UISprite HelmetBase;
    public UISprite HelmetBill;
    public UISprite HelmetTop;
    public UILabel StatusLabel;
    public UILabel ActionLabel;

    public GameObject BlueButton;
    public GameObject GreenButton;
    public GameObject NavyButton;
    public GameObject GreyButton;
    public GameObject RedButton;

    public Transform MatchMeHelpLocation;
    /// <summary>
    /// Created through ShellManager at MatchMeHelpLocation on the first Set call that finds it
    /// null; later calls reuse it instead of creating another.
    /// </summary>
    public GameObject helpItem;
    
    /// <summary>
    /// Callback stored by Set. It stays null until Set runs, and ButtonAction skips it while null.
    /// </summary>
    private System.Action _action;

    public void Set(System.Action action)
    {
        SetButton();
        
        if (Inning != null)
        {
            Inning.text = Strings.GetString("");
        }

        TopInningIndicator.SetActive(false);
        BottomInningIndicator.SetActive(false);

        if (ActionLabel != null)
        {
            ActionLabel.text = Strings.GetString("Go");
        }
        if (StatusLabel != null)
        {
            StatusLabel.text = Strings.GetString("Quickly Find A Game or Two");
        }
        if (OpponentTeam != null)
        {
            OpponentTeam.text = Strings.GetString("Match Me");
        }
        if (OpponentInitial != null)
        {
            OpponentInitial.text = "?";
        }

        // The three helmet parts are tinted together or not at all, so if any of the references is
        // missing, none is recolored.
        if (HelmetBase != null && HelmetBill != null && HelmetTop != null)
        {
            Color32 col;

            string colorString = "0x601010";
            col = UniformData.StringToColor(colorString);
            HelmetBase.color = col;
            HelmetBill.color = col;
            HelmetTop.color = col;
        }

        if (OpponentInitial != null)
        {
            Color32 col;

            string colorString = "0xffb010";
            col = UniformData.StringToColor(colorString);
            OpponentInitial.color = col;
        }

        if (helpItem == null)
        {
            helpItem = ShellManager.Instance.SetupHelpItem(MatchMeHelpLocation);
        }
        // Visibility is read from user data on every Set call, so calling Set again refreshes the
        // help item after that flag changes.
        helpItem.SetActive(AppManager.Instance.StorageManager.UserData.DoesUserNeedMatchMeHelp());

        _action = action;
    }

    private void SetButton()
    {
        // All five buttons are deactivated only when every reference is assigned; the blue button
        // is then turned on either way.
        if (BlueButton != null && GreenButton != null && NavyButton != null && GreyButton != null && RedButton != null)
        {
            BlueButton.SetActive(false);
            GreenButton.SetActive(false);
            NavyButton.SetActive(false);
            GreyButton.SetActive(false);
            RedButton.SetActive(false);
        }

        //We just want blue button for now
        BlueButton.SetActive(true);
    }

    /// <summary>
    /// Runs the callback passed to the latest Set call, which replaces any earlier one, after
    /// logging the press.
    /// </summary>
    public void ButtonAction()
    {
        Debug.Log("Match Me Button Pressed...");
        
        if (_action != null)
        {
            _action();
        }
    }
}
