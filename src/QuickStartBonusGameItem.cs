/*
 * Configures a fixed bonus-game entry in a game list. Set shows only the blue button and blanks
 * the inning text and indicators. It then writes the "Go", status and title texts, colors the
 * helmet and the initial from hex strings, and stores the callback that ButtonAction runs when
 * pressed.
 */
using UnityEngine;


public class QuickStartBonusGameItem : MonoBehaviour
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

    private System.Action _action;

    public void Set(System.Action action)
    {
        SetButton();

        if (Inning != null)
        {
			// Passes an empty key through localization. Both inning indicators below are also
			// hidden, so no inning is shown.
			Inning.text = Zenmetor.Localization.Strings.GetString(string.Empty);

        }
        TopInningIndicator.SetActive(false);
        BottomInningIndicator.SetActive(false);

        if (ActionLabel != null)
        {
            ActionLabel.text = Zenmetor.Localization.Strings.GetString("Go");
        }
        if (StatusLabel != null)
        {
            StatusLabel.text = Zenmetor.Localization.Strings.GetString("Play Now with No Waiting!");
        }

		
		if (OpponentTeam != null)
		{
			OpponentTeam.text = Zenmetor.Localization.Strings.GetString("Start Bonus Game");
		}
		
		if (OpponentInitial != null)
		{
			OpponentInitial.text = "?";
		}
		
						
		// The three helmet sprites share one color and are colored only when all three are
		// assigned.
		if (HelmetBase != null && HelmetBill != null && HelmetTop != null)
    {
            Color32 c;

			string hex = "0x108010";		
			c = UniformData.StringToColor(hex);
			
			HelmetBase.color = c;
			HelmetBill.color = c;
			HelmetTop.color = c;
        }
		
		if (OpponentInitial != null)
		{
			Color32 c;

			string hex = "0xffb010";		
			// Parsed by UniformData.StringToColor in the same way as the helmet color above, but
			// applied to the "?" initial.
			c = UniformData.StringToColor(hex);
			
			OpponentInitial.color = c;
		}
		
        _action = action;
    }

    private void SetButton()
    {
        // Every button is switched off first so that only BlueButton is visible after the call
        // below.
        if (BlueButton != null && GreenButton != null && NavyButton != null && GreyButton != null && RedButton != null)
        {
            BlueButton.SetActive(false);
            GreenButton.SetActive(false);
            NavyButton.SetActive(false);
            GreyButton.SetActive(false);
            RedButton.SetActive(false);
        }

        BlueButton.SetActive(true);
    }

    public void ButtonAction()
    {
        Debug.Log("Bonus Game Button Pressed...");
        if (_action != null)
        {
            _action();
        }
    }
}
