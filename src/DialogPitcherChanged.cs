/*
 * Announces a pitching change: Set shows the given text and, when the pitcher ID resolves to a
 * player and a picture slot exists, loads that player's picture.
 */
using UnityEngine;

public class DialogPitcherChanged : UIDialog
{
    public UILabel textLabel;

    public UITexture PicturePitcher;

    public void Set(string text, string pitcherID)
    {
        if (textLabel != null)
        {
            textLabel.text = text;
        }

        // An ID that resolves to no player leaves the picture as it was.
        PlayerData player = AppManager.Instance.StorageManager.PlayerDataList.getByID(pitcherID);
        if (PicturePitcher != null && player != null)
        {
            StartCoroutine(ImageLoader.LoadPlayerImage(player, PicturePitcher));
        }
    }
}
