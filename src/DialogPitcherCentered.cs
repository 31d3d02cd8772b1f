/*
 * Shows the current pitcher's card during play with ratings adjusted for fatigue. Setup stores the
 * player and fills the names, handedness and localized rating headers. It then asks the simulation
 * for each fatigue-modified rating, clamps it to at least 1 and colours it by how far it fell from
 * the base rating. It also sets the fatigue alert, the localized pitch list and a prime or legend
 * badge, and registers the close callback. The player picture loads once in OnEnable from the
 * stored player, and OkAction closes only when the HUD accepts the click or force is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class DialogPitcherCentered : UIDialog 
{
	public UILabel FirstName;
	public UILabel LastName;
	public UILabel Nickname;
	public UILabel Handedness;
	public UILabel Arm;
	public UILabel Control;
	public UILabel Stuff;
    public UILabel ArmLabel;
    public UILabel ControlLabel;
    public UILabel StuffLabel;
	public UILabel PitchTypes;
	public GameObject Alert;
	public UILabel AlertLabel;

	public GameObject OkButton;

    public GameObject PlayerSpecialIcon;
    public UISprite PlayerSpecialIconSprite;

    public UITexture PictureTexture;
    /// <summary>
    /// Set once the picture load has started, so re-enabling the dialog does not start another
    /// load.
    /// </summary>
    private bool pictureLoaded = false;

    /// <summary>
    /// Stored by Setup for OnEnable's picture load.
    /// </summary>
    private PlayerData _playerData;

    public UISlider ArmProgressBar;
    public UISlider ControlProgressBar;
    public UISlider StuffProgressBar;

    public void Setup(PlayerData player, TeamData teamData, System.Action okAction)
    {
        // The OK button is made visible on every Setup.
        OkButton.SetActive(true);

        // Added to OnClose, so each Setup call adds the callback once more.
        OnClose += okAction;

        _playerData = player;

        if (FirstName != null)
        {
            FirstName.text = player.Firstname + " " + player.Lastname;
        }
        if (LastName != null)
        {
            LastName.text = player.Lastname;
        }
        if (Nickname != null)
        {
            if (player.Nickname != string.Empty)
            {
                Nickname.text = "\"" + player.Nickname + "\"";
            }
            else
            {
                Nickname.text = string.Empty;
            }
        }

        if (Handedness != null)
        {
            Handedness.text = player.Handedness.ToString().Substring(0, 1);
        }

        if (ArmLabel != null)
        {
            ArmLabel.text = Zenmetor.Localization.Strings.GetString("ARM");
        }

        int original;
        int current;
        int diff;

        if (Arm != null)
        {
            original = player.ArmRating;

            // The simulation maps the base rating to its fatigue-reduced value; a result below 1
            // is raised to 1 before display.
            current = GameplayManager.Instance.baseballSim.GetModifiedArmRatingDueToCurrentPitcherFatigue(original);
            if (current < 1)
            {
                current = 1;
            }

            Arm.text = current.ToString();
            diff = original - current;
            // The colour follows the drop: none is white, 1 or 2 is yellow, 3 or more is red.
            // Example: base 7 shown as 5 is yellow, and shown as 3 is red. Base 2 modified to -1
            // is clamped to 1, a drop of 1, so yellow. A modified value above the base gives a
            // negative drop, which also lands on yellow.
            if (diff == 0)
            {
                Arm.color = Color.white;
            }
            else if (diff < 3)
            {
                Arm.color = Color.yellow;
            }
            else
            {
                Arm.color = Color.red;
            }
        }

        if (ControlLabel != null)
        {
            ControlLabel.text = Zenmetor.Localization.Strings.GetString("CONTROL");
        }
        if (Control != null)
        {
            original = player.ControlRating;

            // Control uses the same clamp and colour thresholds as arm, with its own fatigue
            // modifier.
            current = GameplayManager.Instance.baseballSim.GetModifiedControlRatingDueToCurrentPitcherFatigue(original);
            if (current < 1)
            {
                current = 1;
            }

            Control.text = current.ToString();
            diff = original - current;
            if (diff == 0)
            {
                Control.color = Color.white;
            }
            else if (diff < 3)
            {
                Control.color = Color.yellow;
            }
            else
            {
                Control.color = Color.red;
            }
        }

        if (StuffLabel != null)
        {
            StuffLabel.text = Zenmetor.Localization.Strings.GetString("STUFF");
        }
        if (Stuff != null)
        {
            original = player.StuffRating;

            // Stuff follows the same clamp and colour thresholds, with its own fatigue modifier.
            current = GameplayManager.Instance.baseballSim.GetModifiedStuffRatingDueToCurrentPitcherFatigue(original);
            if (current < 1)
            {
                current = 1;
            }

            Stuff.text = current.ToString();
            diff = original - current;
            if (diff == 0)
            {
                Stuff.color = Color.white;
            }
            else if (diff < 3)
            {
                Stuff.color = Color.yellow;
            }
            else
            {
                Stuff.color = Color.red;
            }
        }

        BaseballSim.EPitcherFatigue fatigue = GameplayManager.Instance.baseballSim.GetPitcherFatigueForTeamsCurrentPitcher(teamData);

        // Strong or unlisted levels hide the alert; every other level shows its localized name.
        switch (fatigue)
        {
            case (BaseballSim.EPitcherFatigue.Strong):
            default:

                Alert.SetActive(false);

                break;

            case (BaseballSim.EPitcherFatigue.Tiring):

                AlertLabel.text = Zenmetor.Localization.Strings.GetString("Tiring");
                Alert.SetActive(true);

                break;

            case (BaseballSim.EPitcherFatigue.Fading):

                AlertLabel.text = Zenmetor.Localization.Strings.GetString("Fading");
                Alert.SetActive(true);

                break;

            case (BaseballSim.EPitcherFatigue.Drained):

                AlertLabel.text = Zenmetor.Localization.Strings.GetString("Drained");
                Alert.SetActive(true);

                break;

            case (BaseballSim.EPitcherFatigue.Exhausted):

                AlertLabel.text = Zenmetor.Localization.Strings.GetString("Exhausted");
                Alert.SetActive(true);

                break;

            case (BaseballSim.EPitcherFatigue.Dying):

                AlertLabel.text = Zenmetor.Localization.Strings.GetString("Dying");
                Alert.SetActive(true);

                break;
        }

        if (PitchTypes != null)
        {
            List<string> stringValues = new List<string>();

            foreach (EPitchType type in player.PitchTypes)
            {
                stringValues.Add(Zenmetor.Localization.Strings.GetString(type.ToString()));
            }

            string result = string.Join(Zenmetor.Localization.Strings.GetString(", "), stringValues.ToArray());
            PitchTypes.text = result;
        }

        if(PlayerSpecialIcon != null)
        {
            // Prime takes precedence over legend when both flags are set; with neither, the badge
            // is hidden.
            if(player.PrimePlayer)
            {
                PlayerSpecialIcon.SetActive(true);
                if(PlayerSpecialIconSprite != null)
                {
                    PlayerSpecialIconSprite.spriteName = "PrimePlayerIcon";
                }
            }
            else if (player.LegendPlayer)
            {
                PlayerSpecialIcon.SetActive(true);
                if (PlayerSpecialIconSprite != null)
                {
                    PlayerSpecialIconSprite.spriteName = "LegendsPlayerIcon";
                }
            }
            else
            {
                PlayerSpecialIcon.SetActive(false);
            }
        }

    }

    /// <summary>
    /// Runs whenever the object is enabled. Setup must store the player before the first enable,
    /// because the flag stops any later attempt even if the first one ran with no player.
    /// </summary>
    public void OnEnable()
    {
        if (PictureTexture != null && !pictureLoaded)
        {
            StartCoroutine(ImageLoader.LoadPlayerImage(_playerData, PictureTexture));
            pictureLoaded = true;
        }
    }
    
    public void OkAction()
	{
        // Unless force is set, the click is offered to the HUD controller with this object's
        // collider; if it is refused, the dialog stays open.
        if (!force && !HUDController.Instance.ProposeClick(base.gameObject.collider))
        {
            return;
        }

        this.Close();
	}
}
