/*
 * Shows one roster player's card: portrait, name, four ratings chosen by role, pitch types, star
 * rating, a grid of stat cells and a special icon. Awake builds two ordered ID lists, batters and
 * pitchers, from fixed roster slots followed by inactive players. Set fills the card for a player
 * and records that player's position in the list matching their role. NextAction and
 * PreviousAction step through that list by calling Set again with the same callback, so the card
 * is rebuilt each time. SwapAction closes the dialog and passes the shown player's ID and the
 * callback to the shell manager.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogPlayerInfo : UIDialog
{
    public GameObject PlayerInfoStatPrefab;
    public UIXTable StatsTable;

    public UILabel Stat1Header;
    public UILabel Stat2Header;
    public UILabel Stat3Header;
    public UILabel Stat4Header;

    public UILabel Stat1Value;
    public UILabel Stat2Value;
    public UILabel Stat3Value;
    public UILabel Stat4Value;

    public UILabel PitchTypes;

    /// <summary>
    /// Column that the next stat cell goes into; AddStatItem cycles it 0, 1, 2, 3, 0 to match the
    /// four columns Set creates.
    /// </summary>
    int currentColumn = 0;

    public UILabel Name;
    public UITexture PictureTexture;
    public GameObject StarRatingPrefab;
    public Transform StarRatings;
    /// <summary>
    /// Star rating object made by the latest ShowStarRating call; the previous one is deactivated
    /// before a new one is made.
    /// </summary>
    private GameObject starRatingInstance;

    public GameObject SpecialIconRoot;
    public UISprite SpecialIconSprite;

    /// <summary>
    /// Ordered player IDs used for paging; they are filled in Awake and no other member of this
    /// class changes them.
    /// </summary>
    private List<string> batters = new List<string>();
    private List<string> pitchers = new List<string>();
    private PlayerData _playerData;
    /// <summary>
    /// Callback received in Set; this class never invokes it, it only passes it back into Set and
    /// on to TeamSwapPressed.
    /// </summary>
    private System.Action<string, string> _callbackAction;    
    /// <summary>
    /// Position of the shown player in batters or pitchers; FindIndex leaves it at -1 when the ID
    /// is not in the list.
    /// </summary>
    private int currentIndex = 0;

    public void Awake()
    {
        // Registers this dialog's object with the back-key stack when it is created.
        BackKeyManager.Instance.AddToStack(this.gameObject);

        RosterData roster = AppManager.Instance.StorageManager.UserData.RosterData;
        // Twelve roster slots go first, in this fixed order, which is the order Next and Previous
        // page through.
        batters.Add(roster.GetID(ERosterPositionType.Catcher));
        batters.Add(roster.GetID(ERosterPositionType.FirstBase));
        batters.Add(roster.GetID(ERosterPositionType.SecondBase));
        batters.Add(roster.GetID(ERosterPositionType.ThirdBase));
        batters.Add(roster.GetID(ERosterPositionType.Shortstop));
        batters.Add(roster.GetID(ERosterPositionType.LeftField));
        batters.Add(roster.GetID(ERosterPositionType.CenterField));
        batters.Add(roster.GetID(ERosterPositionType.RightField));
        batters.Add(roster.GetID(ERosterPositionType.DesignatedHitter));
        batters.Add(roster.GetID(ERosterPositionType.Sub1));
        batters.Add(roster.GetID(ERosterPositionType.Sub2));
        batters.Add(roster.GetID(ERosterPositionType.Sub3));
        // Inactive players are appended after the roster slots; this loop keeps batters and the
        // second loop keeps the rest, so each inactive ID lands in exactly one list.
        foreach (var inactivePlayerId in AppManager.Instance.StorageManager.UserData.InactivePlayers.PlayerIds)
        {
            PlayerData pd = AppManager.Instance.StorageManager.PlayerDataList.getByID(inactivePlayerId);
            if (pd.IsBatter())
            {
                batters.Add(inactivePlayerId);
            }
        }        
        // Ten pitching slots go first, in fixed order, ahead of inactive pitchers.
        pitchers.Add(roster.GetID(ERosterPositionType.SP1));
        pitchers.Add(roster.GetID(ERosterPositionType.SP2));
        pitchers.Add(roster.GetID(ERosterPositionType.SP3));
        pitchers.Add(roster.GetID(ERosterPositionType.SP4));
        pitchers.Add(roster.GetID(ERosterPositionType.SP5));
        pitchers.Add(roster.GetID(ERosterPositionType.LongRelief));
        pitchers.Add(roster.GetID(ERosterPositionType.RP1));
        pitchers.Add(roster.GetID(ERosterPositionType.RP2));
        pitchers.Add(roster.GetID(ERosterPositionType.SetupMan));
        pitchers.Add(roster.GetID(ERosterPositionType.Closer));        
        foreach (var inactivePlayerId in AppManager.Instance.StorageManager.UserData.InactivePlayers.PlayerIds)
        {
            PlayerData pd = AppManager.Instance.StorageManager.PlayerDataList.getByID(inactivePlayerId);
            if (!pd.IsBatter())
            {
                pitchers.Add(inactivePlayerId);
            }
        }        
    }

    /// <summary>
    /// Fills every part of the card for one player; it can be called repeatedly because the stats
    /// table is cleared and the star rating replaced on each call.
    /// </summary>
    public void Set(PlayerData playerData, System.Action<string, string> callbackAction)
    {
        _callbackAction = callbackAction;
        _playerData = playerData;

        // Role decides which list is searched, so paging never crosses from batters to pitchers.
        if(_playerData.IsBatter()){
            currentIndex = batters.FindIndex(r => r.Equals(_playerData.ID));
        }else{
            currentIndex = pitchers.FindIndex(r => r.Equals(_playerData.ID));
        }
        Debug.Log("Player Index: "+currentIndex);

        // Set Picture
        if (PictureTexture != null)
        {                     
            // The image loads in a coroutine, so the picture may appear after Set returns.
            StartCoroutine(ImageLoader.LoadPlayerImage(_playerData, PictureTexture));
        }

        // Set Name
        if (Name != null)
        {
            Name.text = playerData.Firstname.ToUpper() + " " + playerData.Lastname.ToUpper();
        }

        if (playerData.IsBatter())
        {
            SetField(Stat1Header, Zenmetor.Localization.Strings.GetString("BAT"));
            // Shows only the first character of the handedness enum's name.
            SetField(Stat1Value, "" + playerData.Handedness.ToString().Substring(0,1));

            SetField(Stat2Header, Zenmetor.Localization.Strings.GetString("HIT"));
            SetField(Stat2Value, "" + playerData.HittingRating);

            SetField(Stat3Header, Zenmetor.Localization.Strings.GetString("PWR"));
            SetField(Stat3Value, "" + playerData.PowerRating);

            SetField(Stat4Header, Zenmetor.Localization.Strings.GetString("SPD"));
            SetField(Stat4Value, "" + playerData.SpeedRating);

            // Batters have no pitch types, so the label is blanked and no text from a previously
            // shown pitcher remains.
            SetField(PitchTypes, string.Empty);
        }
        else
        {
            SetField(Stat1Header, Zenmetor.Localization.Strings.GetString("THR"));
            SetField(Stat1Value, "" + playerData.Handedness.ToString().Substring(0, 1));

            SetField(Stat2Header, Zenmetor.Localization.Strings.GetString("ARM"));
            SetField(Stat2Value, "" + playerData.ArmRating);

            SetField(Stat3Header, Zenmetor.Localization.Strings.GetString("CTL"));
            SetField(Stat3Value, "" + playerData.ControlRating);

            SetField(Stat4Header, Zenmetor.Localization.Strings.GetString("STF"));
            SetField(Stat4Value, "" + playerData.StuffRating);

            SetField(PitchTypes, GetPitchTypes(playerData.PitchTypes));
        }

        //Set the star rating
        ShowStarRating(playerData.OverallRating);

        // Table is rebuilt on each call; its four columns match the wrap in AddStatItem.
        StatsTable.Clear();
        StatsTable.AddColumn();
        StatsTable.AddColumn();
        StatsTable.AddColumn();
        StatsTable.AddColumn();

        // Headers and data are paired by index, so statData needs at least as many entries as
        // statHeaders; for example ten stats fill columns 0 to 3 twice and then columns 0 and 1.
        List<string> statHeaders = BaseballStatFormat.GetPlayerInfoScreenStatsHeadersForPlayer(playerData.ID);
        List<string> statData = BaseballStatFormat.GetPlayerInfoScreenStatsDataForPlayer(playerData.ID);
        for (int i = 0; i < statHeaders.Count; ++i)
        {
            AddStatItem(statHeaders[i], statData[i]);
        }
        // Twelve blank cells follow, three more passes through the four columns.
        for (int i = 0; i < 12; ++i)
        {
            AddStatItem(string.Empty, string.Empty);
        }

        // Resets the column so the next Set starts at column 0 even when the number of stats is
        // not a multiple of four.
        currentColumn = 0;

        // Set Special Icon
        if (SpecialIconRoot != null)
        {
            // Prime is checked first, so a player flagged both prime and legend shows the prime
            // icon.
            if (playerData.PrimePlayer)
            {
                SpecialIconRoot.SetActive(true);
                if (SpecialIconSprite != null)
                {
                    SpecialIconSprite.spriteName = "PrimePlayerIcon";
                }
            }
            else if (playerData.LegendPlayer)
            {
                SpecialIconRoot.SetActive(true);
                if (SpecialIconSprite != null)
                {
                    SpecialIconSprite.spriteName = "LegendsPlayerIcon";
                }
            }
            else
            {
                // Hiding the root clears any icon left by a previously shown player.
                SpecialIconRoot.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Loads the next ID in the role's list; at the last entry nothing happens and no click sound
    /// plays, and with currentIndex -1 it loads entry 0.
    /// </summary>
    public void NextAction()
    {
        if (_playerData.IsBatter())
        {
            if(currentIndex < (batters.Count - 1)){
                AppManager.Instance.GameSoundManager.PlayUIClick();
                PlayerData pd = AppManager.Instance.StorageManager.PlayerDataList.getByID(batters.ToArray()[currentIndex + 1]);
                Set(pd, _callbackAction);
            }
        }
        else
        {
            if(currentIndex < (pitchers.Count - 1)){
                AppManager.Instance.GameSoundManager.PlayUIClick();
                PlayerData pd = AppManager.Instance.StorageManager.PlayerDataList.getByID(pitchers.ToArray()[currentIndex + 1]);
                Set(pd, _callbackAction);
            }
        }
    }

    /// <summary>
    /// Loads the previous ID in the role's list; at index 0 or -1 nothing happens.
    /// </summary>
    public void PreviousAction()
    {
        if (_playerData.IsBatter())
        {
            if(currentIndex > 0){
                AppManager.Instance.GameSoundManager.PlayUIClick();
                PlayerData pd = AppManager.Instance.StorageManager.PlayerDataList.getByID(batters.ToArray()[currentIndex - 1]);
                Set(pd, _callbackAction);
            }
        }
        else
        {
            if(currentIndex > 0){
                AppManager.Instance.GameSoundManager.PlayUIClick();
                PlayerData pd = AppManager.Instance.StorageManager.PlayerDataList.getByID(pitchers.ToArray()[currentIndex - 1]);
                Set(pd, _callbackAction);
            }
        }
    }

    /// <summary>
    /// Uses each enum name as a localization key and joins the results with ", "; two pitch types
    /// give "first, second" in translated form, and an empty array gives an empty string.
    /// </summary>
    public string GetPitchTypes(EPitchType[] pitchTypes)
    {
        List<string> translatedPitchTypes = new List<string>();
        foreach (EPitchType pitchType in pitchTypes)
        {
            translatedPitchTypes.Add(Zenmetor.Localization.Strings.GetString(pitchType.ToString()));
        }
        return string.Join(", ", translatedPitchTypes.ToArray());
    }

    /// <summary>
    /// Unassigned labels are skipped rather than throwing.
    /// </summary>
    private void SetField(UILabel field, string value)
    {
        if (field != null)
        {
            field.text = value;            
        }         
    }        

    /// <summary>
    /// Instantiates a cell, places it in the current column and advances the column, wrapping after
    /// 3; the fifth call therefore goes back to column 0.
    /// </summary>
    protected void AddStatItem(string header, string value)
    {
        GameObject gameObject = (GameObject)Instantiate(PlayerInfoStatPrefab);
        if (gameObject != null)
        {
            PlayerInfoStatItem statItem =
                gameObject.GetComponent<PlayerInfoStatItem>();
            statItem.Set(header, value);
            StatsTable.AddItem(gameObject, currentColumn);

            currentColumn++;
            if (currentColumn == 4)
            {
                currentColumn = 0;
            }
        }
    }

    /// <summary>
    /// Replaces the star display: the old instance is only deactivated, and the new one is parented
    /// under StarRatings with zero position, unit scale and no rotation so it sits exactly at the
    /// parent's origin.
    /// </summary>
    private void ShowStarRating(float rating)
    {
        if (starRatingInstance != null)
        {
            starRatingInstance.SetActive(false);
        }
        starRatingInstance = (GameObject)Instantiate(StarRatingPrefab);
        starRatingInstance.transform.parent = StarRatings;
        starRatingInstance.transform.localPosition = Vector3.zero;
        starRatingInstance.transform.localScale = Vector3.one;
        starRatingInstance.transform.localRotation = Quaternion.identity;

        if (starRatingInstance != null)
        {
            StarRating starRating =
                starRatingInstance.GetComponent<StarRating>();
            starRating.Set(rating);
        }

        

    }

    /// <summary>
    /// Closes first, then plays the slide sound, then hands the player ID and callback to the shell
    /// manager.
    /// </summary>
    public void SwapAction()
    {        
        Close();
        AppManager.Instance.GameSoundManager.PlayUISlide();
        ShellManager.Instance.TeamSwapPressed(_playerData.ID, _callbackAction);
    }

    /// <summary>
    /// Plays the slide sound and closes without invoking the callback.
    /// </summary>
    public void CancelAction()
    {
        AppManager.Instance.GameSoundManager.PlayUISlide();
        Close();
    }

}
