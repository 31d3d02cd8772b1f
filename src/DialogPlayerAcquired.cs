/*
 * Fills a pop-up that presents one newly acquired player. Set looks the player up by ID and writes
 * the name, roster slot and four rating pairs, choosing batting or pitching ratings by the
 * player's type. It then rebuilds the star rating and lights a matching flame tier. The callback
 * passed to Set is kept until OKAction, which calls it with true, plays a sound and closes the
 * dialog. Most labels and flame objects are optional and are skipped when unassigned.
 */
using UnityEngine;
using System;

using Zenmetor.Localization;



public class DialogPlayerAcquired : UIDialog
{
    public UILabel SlotLabel;
    public UILabel NameLabel;
    public UILabel PitchTypes;
    public UILabel Info1Title;
    public UILabel Info1Value;
    public UILabel Info2Title;
    public UILabel Info2Value;
    public UILabel Info3Title;
    public UILabel Info3Value;
    public UILabel Info4Title;
    public UILabel Info4Value;

    public GameObject StarRatingPrefab;
    public Transform StarRatings;

    public GameObject Tier1BlueFlames;
    public GameObject Tier2BlueFlames;
    public GameObject Tier3BlueFlames;
    public GameObject Tier4BlueFlames;
    public GameObject Tier5BlueFlames;

    public GameObject PlacementInfo;
    public UILabel StarRatingLabel;
    public UILabel TitleLabel;
    public UILabel PlacementInfoLabel;

    public GameObject DismissButton;
    public UILabel DismissLabel;

    /// <summary>
    /// Callback stored by Set and invoked with true when the player dismisses the dialog; when it
    /// is null, nothing is called.
    /// </summary>
    private Action<bool> _okAction;
    /// <summary>
    /// Star widget created by the latest ShowStarRating call; an earlier one is only deactivated,
    /// not destroyed, when a new one replaces it.
    /// </summary>
    private GameObject starRatingInstance;

    public UITexture PictureTexture;
    /// <summary>
    /// Gates the image coroutine in Set; while it stays false, every Set call starts a new load
    /// into PictureTexture.
    /// </summary>
    private bool pictureLoaded = false;
    private PlayerData _playerData;

    /// <summary>
    /// Both the player record and the roster position come from storage by playerID. The position
    /// sets the slot abbreviation and decides whether placement info is shown.
    /// </summary>
    public void Set( string playerID, Action<bool> okAction )
    {
        _okAction = okAction;
        PlayerData pd = AppManager.Instance.StorageManager.PlayerDataList.getByID( playerID );
        _playerData = pd;
        ERosterPositionType rpt = AppManager.Instance.StorageManager.UserData.RosterData.GetPosition( playerID );

        if ( PictureTexture != null && !pictureLoaded )
        {
            StartCoroutine( ImageLoader.LoadPlayerImage( _playerData, PictureTexture ) );
        }

        ERosterPositionType position = rpt;

        if ( SlotLabel != null )
        {
            // The slot label takes a localization ID rather than text, so the abbreviation is
            // resolved through the label's localizer.
            SlotLabel.localizedText.Id = RosterData.GetRosterPositionAbbreviation( position );
        }

        if ( NameLabel != null )
        {
            // The format string goes through localization, so a language can reorder first name,
            // last name and position.
            string formattedName = Strings.GetString("{0} {1} ({2})");
            NameLabel.text = string.Format( formattedName, pd.Firstname.ToUpper(), pd.Lastname.ToUpper(), PlayerPositions.Abbr( pd.PlayerPosition ) );
        }

        // Batters show handedness plus hitting, power and speed; pitchers show throwing hand plus
        // arm, control and stuff, along with their pitch list.
        if (pd.IsBatter())
        {
            if(Info1Title != null && Info1Value != null)
            {
                Info1Title.text = Strings.GetString("BAT");
                // Only the first character of the handedness value's name is shown.
                Info1Value.text = pd.Handedness.ToString().Substring(0, 1);
            }

            if (Info2Title != null && Info2Value != null)
            {
                Info2Title.text = Strings.GetString("HIT");
                Info2Value.text = pd.HittingRating.ToString();
            }

            if (Info3Title != null && Info3Value != null)
            {
                Info3Title.text = Strings.GetString("PWR");
                Info3Value.text = pd.PowerRating.ToString();
            }

            if (Info4Title != null && Info4Value != null)
            {
                Info4Title.text = Strings.GetString("SPD");
                Info4Value.text = pd.SpeedRating.ToString();
            }

            // Cleared for batters so that a pitch list from an earlier Set call does not stay
            // visible.
            SetField(PitchTypes, string.Empty);
        }
        else
        {
            if (Info1Title != null && Info1Value != null)
            {
                Info1Title.text = Strings.GetString("THR");
                Info1Value.text = pd.Handedness.ToString().Substring(0, 1);
            }

            if (Info2Title != null && Info2Value != null)
            {
                Info2Title.text = Strings.GetString("ARM");
                Info2Value.text = pd.ArmRating.ToString();
            }

            if (Info3Title != null && Info3Value != null)
            {
                Info3Title.text = Strings.GetString("CTL");
                Info3Value.text = pd.ControlRating.ToString();
            }

            if (Info4Title != null && Info4Value != null)
            {
                Info4Title.text = Strings.GetString("STF");
                Info4Value.text = pd.StuffRating.ToString();
            }

            if(PitchTypes != null)
            {
                SetField(PitchTypes, StringUtils.GetPitchTypes(pd.PitchTypes));
            }
        }

        ShowStarRating(pd.OverallRating);

        if (DismissButton != null)
        {
            DismissButton.SetActive(true);
        }

        if (DismissLabel != null)
        {
            DismissLabel.text = Strings.GetString("OK");
        }

        if (TitleLabel != null)
        {
            TitleLabel.text = Strings.GetString("YOUR NEW PLAYER");
        }

        if (PlacementInfoLabel != null)
        {
            // A player in the Inactive position has no roster slot to report, so the whole
            // placement block is hidden. Any other position shows its abbreviation in upper case.
            if (rpt != ERosterPositionType.Inactive)
            {
                PlacementInfoLabel.text = string.Format(Strings.GetString("{0}"), RosterData.GetRosterPositionAbbreviation(rpt).ToUpper());
            }
            else
            {
                PlacementInfo.SetActive(false);
                PlacementInfoLabel.text = string.Empty;
            }            
        }
    }

    private void SetField(UILabel field, string value)
    {
        if (field != null)
        {
            field.text = value;
        }
    }

    /// <summary>
    /// Replaces the current star widget with a fresh prefab instance under StarRatings. Its local
    /// transform is reset so it sits at the container's origin at unit scale. Then one flame tier
    /// is chosen by rating.
    /// </summary>
    private void ShowStarRating(float rating)
    {
        if (starRatingInstance != null)
        {
            starRatingInstance.SetActive(false);
        }

        starRatingInstance = (GameObject)GameObject.Instantiate(StarRatingPrefab);

        starRatingInstance.transform.parent = StarRatings;
        starRatingInstance.transform.localPosition = Vector3.zero;
        starRatingInstance.transform.localScale = Vector3.one;
        starRatingInstance.transform.localRotation = Quaternion.identity;

        if (starRatingInstance != null)
        {
            StarRating starRating = starRatingInstance.GetComponent<StarRating>();
            starRating.Set(rating);

            // Each tier is tested on its own against fixed bounds. A rating of 4.5 lights tier 1,
            // while exactly 4.0 fails the tier-1 test and lights tier 2. A rating of 2.0 lights
            // tier 4, and 1.0 lights tier 5.
            if (Tier1BlueFlames != null)
            {
                Tier1BlueFlames.SetActive(rating > 4f);
            }

            if (Tier2BlueFlames != null)
            {
                Tier2BlueFlames.SetActive(rating >= 3.5f && rating <= 4f);
            }

            if (Tier3BlueFlames != null)
            {
                Tier3BlueFlames.SetActive(rating >= 2.5f && rating <= 3f);
            }

            if (Tier4BlueFlames != null)
            {
                Tier4BlueFlames.SetActive(rating == 2f);
            }

            if (Tier5BlueFlames != null)
            {
                Tier5BlueFlames.SetActive(rating <= 1.5f);
            }
        }
    }

    /// <summary>
    /// The callback runs before Close, so a caller can open its next dialog while this one is still
    /// up.
    /// </summary>
    public void OKAction()
    {
        if (_okAction != null)
        {
            _okAction(true);
        }

        AppManager.Instance.GameSoundManager.PlayUISlide();

        Close();
    }
}
