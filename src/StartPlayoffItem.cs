/*
 * Fills one playoff-start list row and keeps a callback for its button. Set picks the opponent by
 * passing the user's stored DivisionRank to the playoff rosters' getByRank. It then writes that
 * opponent's name, first initial and uniform colors into whichever labels and sprites are
 * assigned. ButtonAction later runs the callback saved by the most recent Set, so Set must be
 * called first for the button to do anything.
 */
using UnityEngine;

public class StartPlayoffItem : MonoBehaviour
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
	public GameObject BonusIcon;
	public GameObject PlayoffIcon;

	private System.Action _action;

	public void Set( System.Action action )
	{
		// All five button variants are hidden first, then only the blue one is shown, whatever
		// state the row was in before.
		SetButton();
		
		if( (Inning != null) )
		{
			Inning.text = Zenmetor.Localization.Strings.GetString( "" );
		}
		
		// Neither inning half is marked on this row.
		TopInningIndicator.SetActive( false );
		BottomInningIndicator.SetActive( false );
		
		if( (ActionLabel != null) )
		{
			ActionLabel.text = Zenmetor.Localization.Strings.GetString( "Go" );
		}
		
		// The opponent depends on the rank at the moment Set runs, so a different DivisionRank on
		// a later call shows a different opponent.
		UserData userToFaceData = AppManager.Instance.StorageManager.Configuration.PlayoffRosters.getByRank( AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank );	
		
		string pitcherText = string.Format( Zenmetor.Localization.Strings.GetString( "vs. {0}" ), userToFaceData.Name );	
		
		if( StatusLabel != null )
		{
			StatusLabel.text = pitcherText;
		}
		
		if( (OpponentTeam != null) )
		{
			OpponentTeam.text = Zenmetor.Localization.Strings.GetString( "Start Playoff Game" );
		}
		if( (OpponentInitial != null) )
		{		
			// Only the first character is kept and uppercased, so a name "rivals" shows "R". A
			// null name leaves the initial blank.
			if( userToFaceData.Name != null )
			{
				OpponentInitial.text = "" + userToFaceData.Name.Substring( 0, 1 ).ToUpper();
			}
			else
			{
				OpponentInitial.text = "";
			}
		}
		
		// All three helmet parts take the same dark primary uniform color. They are updated only
		// when every one of the three sprites is assigned.
		if( (HelmetBase != null) && (HelmetBill != null) && (HelmetTop != null)  )
		{
			Color32 uniformPrimaryDarkColor;
			{			
				string text = userToFaceData.ActiveUniform.PrimaryDarkColor;
				uniformPrimaryDarkColor = UniformData.StringToColor( text );
			}
			
			HelmetBase.color = uniformPrimaryDarkColor;
			HelmetBill.color = uniformPrimaryDarkColor;
			HelmetTop.color = uniformPrimaryDarkColor;
		}
		
		// The initial uses the uniform's light primary color rather than the dark one used for the
		// helmet.
		if( (OpponentInitial != null) )
		{
			Color32 uniformPrimaryDarkColor;
			{
				string text = userToFaceData.ActiveUniform.PrimaryLightColor;
				uniformPrimaryDarkColor = UniformData.StringToColor( text );
			}
			
			OpponentInitial.color = uniformPrimaryDarkColor;
		}
		
		if( BonusIcon != null )
		{
			BonusIcon.SetActive( false );
		}
		
		if( PlayoffIcon != null )
		{
			PlayoffIcon.SetActive( true );
		}

		// The callback is saved last and is only run later by ButtonAction.
		_action = action;
	}

	// Button Action
	private void SetButton()
	{
		if( (BlueButton != null) && (GreenButton != null) && (NavyButton != null) && (GreyButton != null) && (RedButton != null) )
		{
			BlueButton.SetActive( false );
			GreenButton.SetActive( false );
			NavyButton.SetActive( false );
			GreyButton.SetActive( false );
			RedButton.SetActive( false );
		}
		BlueButton.SetActive( true );
	}

	/// <summary>
	/// Logs the press, then runs the callback from the latest Set. Nothing runs if Set was never
	/// called or was given null.
	/// </summary>
	public void ButtonAction()
	{
		Debug.Log( "Start Playoff Button Pressed..." );
		if( _action != null )
		{
			_action.Invoke();
		}
	}
}
