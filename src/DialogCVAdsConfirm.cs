using System;
using Zenmetor.Localization;

//The dialog is used when users get items from CV Ads
public class DialogCVAdsConfirm : UIDialog
{
	private Action _buttonPressedAction;
	public UILabel TextLabel;
	
	/// <summary>
	/// The prefix text is fixed and only the item name varies. The action runs when the user
	/// confirms, not at Init.
	/// </summary>
	public void Init(string text, Action onAction)
	{
		_buttonPressedAction = onAction;
		if (TextLabel != null)
		{
			TextLabel.text = "Congratulations! You just earned a " + text;
		}		
	}
	
	public void OnButtonAction()
	{
		if (_buttonPressedAction != null)
		{
			_buttonPressedAction();
		}
		Close();
	}
}
