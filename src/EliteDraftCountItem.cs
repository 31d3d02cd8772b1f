/*
 * Shows how many green, blue and purple rings the user owns, and sends each ring's button to a
 * ShellManager compete action: green to tournaments, blue to leagues, purple to daily.
 */
using UnityEngine;

public class EliteDraftCountItem : MonoBehaviour
{
    #region Public Properties
    public UILabel GreenRingsLabel;
    public UILabel BlueRingsLabel;
    public UILabel PurpleRingsLabel;

    #endregion Public Properties

    /// <summary>
    /// Counts are read from UserData only when Set is called, so Set must run again to show new
    /// totals.
    /// </summary>
    public void Set()
    {
        if (GreenRingsLabel != null)
        {
            GreenRingsLabel.text = AppManager.Instance.StorageManager.UserData.ConsumablesOwned.HowManyOwned(ConsumableType.GREEN_RING).ToString();
        }

        if (BlueRingsLabel != null)
        {
            BlueRingsLabel.text = AppManager.Instance.StorageManager.UserData.ConsumablesOwned.HowManyOwned(ConsumableType.BLUE_RING).ToString();
        }

        if (PurpleRingsLabel != null)
        {
            PurpleRingsLabel.text = AppManager.Instance.StorageManager.UserData.ConsumablesOwned.HowManyOwned(ConsumableType.PURPLE_RING).ToString();
        }
    }

    #region Handling Button Callbacks

    private void GetGreenRingsPressed()
    {
        ShellManager.Instance.CompeteTournamentsPressed();
    }

    private void GetBlueRingsPressed()
    {
        ShellManager.Instance.CompeteLeaguesPressed();
    }

    private void GetPurpleRingsPressed()
    {
        ShellManager.Instance.CompeteDailyPressed();
    }
    #endregion Handling Button callbacks
}
