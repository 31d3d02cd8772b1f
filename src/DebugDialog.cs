/*
 * A debug panel that shows build, player, server and A/B-test details on labels and lets a tester
 * change the user's division rank, quality tier, A/B groups and draft picks, or wipe stats and
 * progression. Init fills the popups and labels from AppManager's storage configuration and user
 * data, and it must run before ApplyAction, which reads the division popup. Button handlers write
 * straight into the shared UserData and then save through StorageManager. The reset flow chains
 * two saves through callbacks while a network progress popup is up, and _iCtr keeps the A/B group
 * cycle across presses of APressed.
 */
using UnityEngine;
using System.Collections.Generic;
using zenmetor.Telbeto.Packets;

public class DebugDialog : UIDialog
{
	public GameObject	UserPrefab			= null;

	public UIPopupList	DivisionRanks		= null;
	public UIVTable		UsersTable			= null;
	
	public UILabel BuildTag = null;
	public UILabel PlayerID = null;
	public UILabel TelbetoEnv = null;
	public UILabel CGSID = null;
    public UILabel ABLabel = null;
    public UILabel IDFALabel = null;
	public UILabel UserTeamAvgRating = null;
	
	public UIPopupList QualitySetting = null;
    /// <summary>
    /// Position in the A/B group cycle used by APressed; it starts at 0 so the first press lands on
    /// 1, the plain Test group.
    /// </summary>
    private int _iCtr = 0;

	public void Init()
	{
        List<string> divisionList = new List<string>();
		// Popup entries follow the order of the configured divisions, and the division names are
		// also the keys ApplyAction looks up by name.
		foreach( ProgressionDivision division in AppManager.Instance.StorageManager.Configuration.ProgressionDivisions.Items )
		{
			divisionList.Add( division.Name );
		}
		DivisionRanks.items = divisionList;
		ProgressionDivision selectedDivision = AppManager.Instance.StorageManager.Configuration.ProgressionDivisions.getByRank( AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank );
		// The user's current rank must map to a configured division, since its Name is read
		// without a null check.
		DivisionRanks.selection = selectedDivision.Name;
		
		// Each label is optional and is only filled when it is wired in the scene.
		if(BuildTag != null)
        	BuildTag.text = Zenmetor.UnityBuildSystem.BuildInfo.buildTag;
		if(PlayerID != null)
           	PlayerID.text = AppManager.Instance.StorageManager.UserData.ID;
		if(TelbetoEnv != null)
            TelbetoEnv.text = AppManager.Instance.TelbetoStatus.Endpoint.ToString();
		if(CGSID != null)
            CGSID.text = "NONE";
        if(ABLabel != null)
        {
            // Cleared first so the comma check below can tell whether an entry is the first one.
            ABLabel.text = "";
            if (AppManager.Instance.StorageManager.Configuration.ABTests != null && AppManager.Instance.StorageManager.Configuration.ABTests.Items != null)
            {
                for (int i = 0; i < AppManager.Instance.StorageManager.Configuration.ABTests.Items.Length; ++i)
                {
                    ABTest test = AppManager.Instance.StorageManager.Configuration.ABTests.Items[i];
                    if (test.Active)
                    {
                        if (ABLabel.text != "")
                        {
                            ABLabel.text += ",";
                        }
                        // Each active test adds the first letter of the user's group name, plus
                        // the digit for Test2 to Test8, so two active tests in groups Control and
                        // Test3 give "C,T3".
                        ABLabel.text += AppManager.Instance.StorageManager.UserData.UserABTestGroups.Get(test.TestID).ToString()[0];
                        if (AppManager.Instance.StorageManager.UserData.UserABTestGroups.Get(test.TestID) == EABTestGroup.Test2) ABLabel.text += "2";
                        else if (AppManager.Instance.StorageManager.UserData.UserABTestGroups.Get(test.TestID) == EABTestGroup.Test3) ABLabel.text += "3";
                        else if (AppManager.Instance.StorageManager.UserData.UserABTestGroups.Get(test.TestID) == EABTestGroup.Test4) ABLabel.text += "4";
                        else if (AppManager.Instance.StorageManager.UserData.UserABTestGroups.Get(test.TestID) == EABTestGroup.Test5) ABLabel.text += "5";
                        else if (AppManager.Instance.StorageManager.UserData.UserABTestGroups.Get(test.TestID) == EABTestGroup.Test6) ABLabel.text += "6";
                        else if (AppManager.Instance.StorageManager.UserData.UserABTestGroups.Get(test.TestID) == EABTestGroup.Test7) ABLabel.text += "7";
                        else if (AppManager.Instance.StorageManager.UserData.UserABTestGroups.Get(test.TestID) == EABTestGroup.Test8) ABLabel.text += "8";
                    }
                }
            }
        }
        if (IDFALabel != null)
        {
            IDFALabel.text = Zenmetor.Unity.Plugins.iOS.IDFA.GetIDFA();
        }
		if(UserTeamAvgRating != null)
		{
			// Formatted to three decimals, so an average of 3.5 shows as 3.500.
			UserTeamAvgRating.text = AppManager.Instance.StorageManager.UserData.RosterData.GetAverageStarRatingForStartingLineup().ToString("0.000");
		}
	}
	
	void Update()
	{
	}

	void AddUserItem( UserData user )
	{
		// Builds one row for the users table; the prefab must carry a UIButtonMessageWithParam,
		// which is used without a null check.
		GameObject item = (GameObject)Instantiate( UserPrefab );
		if( item != null )
		{
			DebugUserItem userItem = item.GetComponent<DebugUserItem>();
			UIButtonMessageWithParam buttonMessage = item.GetComponent<UIButtonMessageWithParam>();
			// The row's button sends the user's ID to this dialog, and the table keys the row by
			// that same ID.
			buttonMessage.userParam = user.ID;
			buttonMessage.target = gameObject;
			
			if( userItem != null )
			{
				userItem.Set( user.Name );
			}

			UsersTable.AddItem( item, user.ID );
			SetForwardEventsTarget( item, UsersTable.gameObject );
		}
	}

	public void CloseAction()
	{
		Close();
		// After closing, shell events are turned back on and every shell screen is refreshed so
		// they show changes made here.
		ShellManager.Instance.SetActiveEvents();
		ShellManager.Instance.RefreshAll();
	}

	public void ApplyAction()
	{
		string lClubName = DivisionRanks.selection;
		Debug.Log( "Changing user division rank to " + lClubName );
		// Maps the popup text back to a division by name, so the selection has to be one of the
		// names Init put in the list.
		ProgressionDivision lNewDivision = AppManager.Instance.StorageManager.Configuration.ProgressionDivisions.getByName( lClubName );
		AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank = lNewDivision.RankID;
		// The save has no callback, so the dialog closes without waiting for the save result.
		AppManager.Instance.StorageManager.SaveUserProgressionData(null);

		// Close this dialog
		Close();
		ShellManager.Instance.SetActiveEvents();
		ShellManager.Instance.RefreshAll();
	}
	
	public void ApplyQualitySettingAction()
	{
		AppManager.Instance.GameSoundManager.PlayUIClick();
		// The popup text is parsed as an AndroidQuality member name, and Enum.Parse throws if it
		// matches none.
		AndroidQualitySettings.OverrideQualitySetting(((AndroidQuality)System.Enum.Parse(typeof(AndroidQuality),QualitySetting.selection)).Tier);
		Debug.Log("QRT - QualitySetting changed to "+AndroidQualitySettings.Quality.ToString());
		
	}
	

	private void OnSaveUserProgressionData( bool success )
	{
		Close();
	}

	public void SelectUser( object param )
	{
		Debug.Log( "select user param: " + param );
	}

	public void AddSecondRoundDraftPressed()
	{
		// Each draft button adds the configured pick with this ID to the user's owned picks, with
		// no completion callback.
		AppManager.Instance.StorageManager.AddDraftPickToOwned( AppManager.Instance.StorageManager.Configuration.DraftPicks.FindByID( "SecondRoundDraftPick" ), null );
	}

	public void AddFirstRoundDraftPressed()
	{
		AppManager.Instance.StorageManager.AddDraftPickToOwned( AppManager.Instance.StorageManager.Configuration.DraftPicks.FindByID( "FirstRoundDraftPick" ), null );
	}

	public void AddNumberOneDraftPressed()
	{
		AppManager.Instance.StorageManager.AddDraftPickToOwned( AppManager.Instance.StorageManager.Configuration.DraftPicks.FindByID( "NumberOneDraftPick" ), null );
	}

	public void AddLateRoundDraftPressed()
	{
		AppManager.Instance.StorageManager.AddDraftPickToOwned( AppManager.Instance.StorageManager.Configuration.DraftPicks.FindByID( "LateRoundDraftPick" ), null );
	}

	public void ResetPressed()
	{
        // Starts a two-step reset: stats are replaced and saved first, and progression is reset
        // only after that save succeeds.
        NetworkPopupsManager.Instance.ShowNetworkProgress();

        AppManager.Instance.StorageManager.UserData.UserStatData = new UserStatData();
		AppManager.Instance.StorageManager.SaveUserStatsData( ResetStatsCompleted );
	}

    private void ResetStatsCompleted(bool success)
    {
        if ( success )
        {
            AppManager.Instance.StorageManager.UserData.UserProgressionData = new UserProgressionData();
            AppManager.Instance.StorageManager.SaveUserProgressionData(ResetProgressionCompleted);
        }
        else
        {
            NetworkPopupsManager.Instance.HideNetworkProgress();
            // A failed stats save offers a retry that reruns ResetPressed from the start, which
            // replaces the stats again.
            NetworkPopupsManager.Instance.ShowNetworkRetry(ResetPressed);
        }
    }

    private void ResetProgressionCompleted( bool success )
    {
        // Runs whether or not the progression save succeeded; it hides the progress popup and
        // flags storage for a refresh.
        NetworkPopupsManager.Instance.HideNetworkProgress();
        AppManager.Instance.StorageManager.RefreshNeeded = true;
    }

    /// <summary>
    /// Moves every active test to the next group in a cycle of eight presses: 1 is Test, 2 to 8 are
    /// Test2 to Test8, then it goes back to 1.
    /// </summary>
    public void APressed()
    {
        string sABString = null;
        if (AppManager.Instance.StorageManager.Configuration.ABTests != null && AppManager.Instance.StorageManager.Configuration.ABTests.Items != null)
        {
            _iCtr++;
            // Wraps after 8, so the ninth press returns to the plain Test group.
            if (_iCtr > 8) _iCtr = 1;
            EABTestGroup newGroup;
            switch (_iCtr)
            {
                case 2: newGroup = EABTestGroup.Test2; sABString = "T2 All"; break;
                case 3: newGroup = EABTestGroup.Test3; sABString = "T3 All"; break;
                case 4: newGroup = EABTestGroup.Test4; sABString = "T4 All"; break;
                case 5: newGroup = EABTestGroup.Test5; sABString = "T5 All"; break;
                case 6: newGroup = EABTestGroup.Test6; sABString = "T6 All"; break;
                case 7: newGroup = EABTestGroup.Test7; sABString = "T7 All"; break;
                case 8: newGroup = EABTestGroup.Test8; sABString = "T8 All"; break;
                default: newGroup = EABTestGroup.Test; sABString = "T All"; break;
            }

            for (int i = 0; i < AppManager.Instance.StorageManager.Configuration.ABTests.Items.Length; ++i)
            {
                ABTest test = AppManager.Instance.StorageManager.Configuration.ABTests.Items[i];
                if (test.Active)
                {
                    AppManager.Instance.StorageManager.UserData.UserABTestGroups.Set(test.TestID, newGroup);
                }
            }
        }

        if (ABLabel != null)
        {
            if (sABString != null)
            {
                ABLabel.text = sABString;
            }
            else
            {
                // Reached when there is no A/B configuration; the label reads "T All" and neither
                // any group nor the counter changes.
                ABLabel.text = EABTestGroup.Test.ToString()[0] + " All";
            }
        }
    }

    /// <summary>
    /// Puts every active test back in the Control group and shows "C All", without touching the
    /// APressed counter.
    /// </summary>
    public void BPressed()
    {
        if (AppManager.Instance.StorageManager.Configuration.ABTests != null && AppManager.Instance.StorageManager.Configuration.ABTests.Items != null)
        {
            for (int i = 0; i < AppManager.Instance.StorageManager.Configuration.ABTests.Items.Length; ++i)
            {
                ABTest test = AppManager.Instance.StorageManager.Configuration.ABTests.Items[i];
                if (test.Active)
                {
                    AppManager.Instance.StorageManager.UserData.UserABTestGroups.Set(test.TestID, EABTestGroup.Control);
                }
            }
        }
        if (ABLabel != null)
        {
            ABLabel.text = EABTestGroup.Control.ToString()[0] + " All";
        }
    }
}
