/*
 * Shows a batter's ratings and the runner on base, then offers the at-bat choices (hit away,
 * steal, bunt, pinch hit, pinch run) as buttons. Setup fills the labels, adds any configured
 * batting boost to the shown ratings, stores the five callbacks and switches the option buttons on
 * or off. Each button handler asks the HUD controller to accept the click, runs its stored
 * callback and closes the dialog. OnEnable starts a one-time load of the player's picture from the
 * data that Setup stored, so Setup must run before the dialog is first enabled.
 */
using UnityEngine;
using System;
using Zenmetor.Localization;

public class DialogBatterChoices : UIDialog
{
    public UILabel batterLabel;
    public UILabel batterHittingLabel;
    public UILabel batterPowerLabel;
    public UILabel batterSpeedLabel;
    public UILabel batterBuntLabel;
    public UILabel batterName;
    public UILabel batterHitting;
    public UILabel batterPower;
    public UILabel batterSpeed;
    public UILabel batterBunt;
    public UILabel batterBattingOrderSlot;
    public UILabel manOnLabel;
    public UILabel manOnSpeedLabel;
    public UILabel manOnName;
    public UILabel manOnSpeed;
    public UILabel runnerOnBaseBG;
    public GameObject FranchisePlayerIcon;
    public GameObject stealOption;
    public GameObject buntOption;
    public GameObject pinchHitOption;
    public GameObject pinchRunOption;

    public GameObject ManOnBottomBG;
    public GameObject ButtonSection;

    private Action buntAction;
    private Action stealAction;
    private Action pinchHitAction;
    private Action hitAwayAction;
    private Action pinchRunAction;
    /// <summary>
    /// Tint applied to both the label and the number of each rating a boost raises; the float Color
    /// converts implicitly to Color32 when assigned.
    /// </summary>
    private Color32 colorBoostedRating = new Color(0.976f, 0.710f, 0.071f, 1f);
    public UITexture PictureTexture;
    /// <summary>
    /// Set as soon as the picture load starts and never cleared here, so enabling the dialog again
    /// does not start a second load.
    /// </summary>
    private bool pictureLoaded = false;
    /// <summary>
    /// Player whose picture OnEnable loads; filled by Setup.
    /// </summary>
    private PlayerData _playerData;
    // Methods


    public void Setup(PlayerData playerData, string strBatterName, int iBattingOrderSlot,
                      int iBatterHitRating, int iBatterPowerRating, int iBatterSpeedRating,
                      bool bShowBatterBuntInformation, int iBatterBuntRating,
                      string runnerHeaderText, bool bShowRunnerInformation, string runnerName,
                      int iRunnerSpeedRating, bool bFranchisePlayer, string strBattingBoostID,
                      string hitAwayTitle, Action HitAwayAction,
                      string stealTitle, Action StealAction,
                      string buntTitle, Action BuntAction,
                      string pinchHitTitle, Action PinchHitAction, Action PinchRunAction,
                      bool showSteal, bool showBunt, bool showPinchHit, bool showPinchRun)
    {
        // Stored so that OnEnable can pass it to the image loader when the dialog is first
        // enabled.
        _playerData = playerData;
        // Setup hides the picture.
        PictureTexture.gameObject.SetActive(false);
        
        // A boost applies only when an ID is given and the configuration finds a boost for it. An
        // unknown or empty ID leaves bUsingBoost false, and every rating is then shown exactly as
        // passed.
        bool bUsingBoost = false;
        BattingBoost battingBoost = null;
        int iCounter;
        if (!string.IsNullOrEmpty(strBattingBoostID))
        {
            battingBoost = AppManager.Instance.StorageManager.Configuration.BattingBoosts.GetByID(strBattingBoostID);
            if (battingBoost != null)
            {
                bUsingBoost = true;
            }
        }

        if (batterName != null)
        {
			batterName.text = strBatterName;
        }
        
        if (batterBattingOrderSlot != null)
        {
            batterBattingOrderSlot.text = iBattingOrderSlot.ToString() + ".";
        }

        if (batterHittingLabel != null)
        {
            batterHittingLabel.text = Strings.GetString("HITTING");
            if (bUsingBoost)
            {
                if (battingBoost.HittingImprovement > 0)
                {
                    batterHittingLabel.color = colorBoostedRating;
                }
            }
        }
        if (batterHitting != null)
        {
            // Example: a hit rating of 70 with a HittingImprovement of 5 shows 75 in the boosted
            // tint. An improvement of 0 or less leaves 70 and does not touch the color.
            iCounter = iBatterHitRating;
            if (bUsingBoost)
            {
                if (battingBoost.HittingImprovement > 0)
                {
                    iCounter = iCounter + battingBoost.HittingImprovement;
                    batterHitting.color = colorBoostedRating;
                }
            }
            batterHitting.text = iCounter.ToString();
        }

        if (batterPowerLabel != null)
        {
            batterPowerLabel.text = Strings.GetString("POWER");
            if (bUsingBoost)
            {
                if (battingBoost.PowerImprovement > 0)
                {
                    batterPowerLabel.color = colorBoostedRating;
                }
            }
        }
        if (batterPower != null)
        {
            // Power follows the same rule as hitting, but uses PowerImprovement.
            iCounter = iBatterPowerRating;
            if (bUsingBoost)
            {
                if (battingBoost.PowerImprovement > 0)
                {
                    iCounter = iCounter + battingBoost.PowerImprovement;
                    batterPower.color = colorBoostedRating;
                }
            }
            batterPower.text = iCounter.ToString();
        }

        if (batterSpeedLabel != null)
        {
            if (bUsingBoost)
            {
                if (battingBoost.SpeedImprovement > 0)
                {
                    batterSpeedLabel.color = colorBoostedRating;
                }
            }
            batterSpeedLabel.text = Strings.GetString("SPEED");
        }
        if (batterSpeed != null)
        {
            // Speed follows the same rule as hitting, but uses SpeedImprovement.
            iCounter = iBatterSpeedRating;
            if (bUsingBoost)
            {
                if (battingBoost.SpeedImprovement > 0)
                {
                    iCounter = iCounter + battingBoost.SpeedImprovement;
                    batterSpeed.color = colorBoostedRating;
                }
            }
            batterSpeed.text = iCounter.ToString();
        }

       
        // When bunt details are hidden, the label and the value are blanked rather than
        // deactivated.
        if (bShowBatterBuntInformation == true)
        {
            if (batterBuntLabel != null)
            {
                batterBuntLabel.text = "BUNT";
            }
            if (batterBunt != null)
			{
                batterBunt.text = iBatterBuntRating.ToString();
            }
        }
        else
        {
            if (batterBuntLabel != null)
            {
                batterBuntLabel.text = string.Empty;
            }
            if (batterBunt != null)
            {
                batterBunt.text = string.Empty;
            }
        }

        if (manOnLabel != null)
        {
            manOnLabel.text = runnerHeaderText;
        }

        // Runner fields are blanked when hidden. The bottom background is switched off only inside
        // the manOnName check, so it keeps its state if that label is unassigned.
        if (bShowRunnerInformation == true)
        {
            if (manOnName != null)
            {
                manOnName.text = runnerName;
            }
            if (manOnSpeedLabel != null)
            {
                manOnSpeedLabel.text = Strings.GetString("SPEED");
            }
            if (manOnSpeed != null)
            {
                manOnSpeed.text = iRunnerSpeedRating.ToString();
            }
        }
        else
        {
            if (manOnName != null)
            {
                manOnName.text = string.Empty;
                ManOnBottomBG.SetActive(false);
            }
            if (manOnSpeedLabel != null)
            {
                manOnSpeedLabel.text = string.Empty;
            }
            if (manOnSpeed != null)
            {
                manOnSpeed.text = string.Empty;
            }
        }

        // Any of these callbacks may be null; the matching button then only closes the dialog.
        buntAction = BuntAction;
        stealAction = StealAction;
        pinchHitAction = PinchHitAction;
        hitAwayAction = HitAwayAction;
        pinchRunAction = PinchRunAction;
        // The steal, bunt and pinch-hit objects are used without null checks, so they must be
        // assigned. The pinch-run object and the franchise icon are optional.
        if (showSteal)
        {
            stealOption.SetActive(true);
        }
        else
        {
            stealOption.SetActive(false);
        }
        if (showBunt)
        {
            buntOption.SetActive(true);
        }
        else
        {
            buntOption.SetActive(false);
        }
        if (showPinchHit)
        {
            pinchHitOption.SetActive(true);
        }
        else
        {
            pinchHitOption.SetActive(false);
        }
        if (pinchRunOption != null)
        {
            pinchRunOption.SetActive(showPinchRun);
        }
       
        if (FranchisePlayerIcon != null)
        {
            FranchisePlayerIcon.SetActive(bFranchisePlayer);
        }
        
    }

    /// <summary>
    /// Each handler first asks the HUD controller to accept a click on this dialog's collider. If
    /// that returns false, nothing runs and the dialog stays open; otherwise the callback runs
    /// before Close.
    /// </summary>
    public void BuntAction()
    {
        if (!HUDController.Instance.ProposeClick(gameObject.collider)) return;

        if (buntAction != null)
        {
            buntAction();
        }
        Close();
    }
    public void StealAction()
    {
        if (!HUDController.Instance.ProposeClick(gameObject.collider)) return;

        if (stealAction != null)
        {
            stealAction();
        }
        Close();
    }
    public void PinchHitAction()
    {
        if (!HUDController.Instance.ProposeClick(gameObject.collider)) return;

        if (pinchHitAction != null)
        {
            pinchHitAction();
        }
        Close();
    }
    
    public void PinchRunAction()
    {
        if (!HUDController.Instance.ProposeClick(gameObject.collider)) return;

        if (pinchRunAction != null)
        {
            pinchRunAction();
        }
        Close();
    }
    
    /// <summary>
    /// The OK button carries the hit-away choice.
    /// </summary>
    public void OKAction()
    {
        if (!HUDController.Instance.ProposeClick(gameObject.collider)) return;

        if (hitAwayAction != null)
        {
            hitAwayAction();
        }
        Close();
    }
   

    /// <summary>
    /// Runs on every enable, but starts the picture coroutine only the first time and only when a
    /// texture is assigned. It uses whatever _playerData holds at that moment.
    /// </summary>
    public void OnEnable()
    {
        if (PictureTexture != null && pictureLoaded == false)
        {
			StartCoroutine(ImageLoader.LoadPlayerImage(_playerData, PictureTexture));
            pictureLoaded = true;
        }
    }

}
