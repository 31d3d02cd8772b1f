/*
 * Offers two follow-up choices; each notifies the shell manager that draft picks were pressed,
 * opens its own dialog and then closes this one.
 */
using UnityEngine;

public class DialogPlayerPacksUnlocked : UIDialog
{  
    public void PositionDraftPicksPressed()
    {
        ShellManager.Instance.DraftPicksPressed();
        ShellManager.Instance.ShowPositionDraftPicksDialog();
        Close ();
    }

    public void PlayerPacksPressed()
    {
        ShellManager.Instance.DraftPicksPressed();
        ShellManager.Instance.ShowThreePlayerPacksDialog();
        Close ();
    }
}
