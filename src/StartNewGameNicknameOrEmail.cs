/*
 * Switches a start-game prompt from a button to a text field and reports the chosen value through
 * a callback. Setup must run first: it stores the callback and bypass flag, fills the labels,
 * shows either the email or the nickname icon, and restyles the button when the description
 * mentions Google. OnButtonClick plays a sound, then either calls the callback at once with an
 * empty string or reveals the input field. CancelInputAction puts the button back, and OnSubmit
 * passes the typed text to the callback.
 */
using UnityEngine;
using System;

/// <summary>
/// A simple controller that switches between a button & a text field when the user presses on the button.
/// </summary>
public class StartNewGameNicknameOrEmail : MonoBehaviour
{
	public GameObject InputObject;
	public UIInput InputField;
	public GameObject LabelObject;
	public UILabel LabelField;
	public GameObject Icons;
	public GameObject EmailIcon;
	public GameObject NicknameIcon;
	public GameObject StartButton;
	public UILabel LabelDescription;
	
	private Action<string> _callback;

	private bool _bBypassNormalFunctionalityForEmailLogin = false;
	
	public void Setup( string labelText, string descriptionText, bool bNickname, bool bBypassNormalFunctionalityForEmailLogin, Action<string> callback )
	{
		_callback = callback;
		
		_bBypassNormalFunctionalityForEmailLogin = bBypassNormalFunctionalityForEmailLogin;
		
		if( LabelField != null )
		{
			LabelField.text = labelText;
		}
		
		if( LabelDescription != null )
		{
			LabelDescription.text = descriptionText;
		}

		if( EmailIcon != null )
		{
			EmailIcon.SetActive( !bNickname );
		}

		if( NicknameIcon != null )
		{
			NicknameIcon.SetActive( bNickname );
		}

		// The choice rests on the description text, not the label: any description containing
		// "Google" turns the button into a direct callback, and only children named exactly
		// ButtonBlue or AreaFadeBG are restyled.
		if(descriptionText.Contains("Google")){	
      isGoogleButton = true;
			for( int i = 0; i < StartButton.transform.childCount; i++ )
			{
				if( StartButton.transform.GetChild(i).name == "ButtonBlue")
				{
					StartButton.transform.GetChild(i).GetComponent<UISprite>().spriteName = "v1_button_base_red_new_001";
				}
				if(StartButton.transform.GetChild(i).name == "AreaFadeBG"){
					StartButton.transform.GetChild(i).GetComponent<UISprite>().color = new Color32(255,34,66,225);
				}
			}
		}else{
			isGoogleButton = false;
		}
	}
	
	private bool isGoogleButton;

	public void OnButtonClick()
	{
		AppManager.Instance.GameSoundManager.PlayHitBall( Vector3.zero, true, false );


		// Both the Google path and the bypass path send an empty string, so the callback must
		// accept empty input as well as typed text.
		if(isGoogleButton){
			_callback( string.Empty );
		}else{
			if( _bBypassNormalFunctionalityForEmailLogin == false )
			{
				InputObject.SetActive( true );
				InputField.selected = true;
				
				LabelObject.SetActive( false );
				LabelDescription.gameObject.SetActive( false );
				StartButton.SetActive( false );
			}
			else
			{
				_callback( string.Empty );
			}
		}
		
		
	}
	
	/// <summary>
	/// Undoes what OnButtonClick revealed and clears the field, so the next time the field opens it
	/// starts empty.
	/// </summary>
	public void CancelInputAction()
	{
		InputObject.SetActive( false );
		LabelObject.SetActive( true );
		LabelDescription.gameObject.SetActive( true );
		
		InputField.text = string.Empty;
		StartButton.SetActive( true );
	}
	
	public void OnSubmit()
	{
		_callback( InputField.text );
	}
}
