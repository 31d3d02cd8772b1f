/*
 * Shows a feature announcement whose header, three text lines, image name and link all come from
 * the app's MiscAppConfig. Init fills the labels and stores the link. It then either starts an
 * async image load, whose result arrives in ImageLoadCallback, or falls straight back to the
 * default visual; in both paths the spinner ends up hidden. The button handlers either open the
 * stored link or hand off to a ShellManager screen and then close the dialog.
 */
using UnityEngine;

public class DialogNewFeatures : UIDialog
{

    public UILabel HeaderLabel;
    public UILabel Text1Label;
    public UILabel Text2Label;
    public UILabel Text3Label;

    public UITexture InfoTexture;

    private string updateUrl;

    public GameObject ImageRoot;
    public GameObject DefaultRoot;
    public GameObject SpinnerRoot;

    public void Init()
    {
        // With no config, Init returns without touching any label or root, so the link stays unset
        // and the link button does nothing.
        MiscAppConfig mac = AppManager.Instance.StorageManager.Configuration.MiscAppConfig;
        if (mac != null)
        {
            if (HeaderLabel != null)
            {
                HeaderLabel.text = mac.TSB16Header;
            }

            if (Text1Label != null)
            {
                Text1Label.text = mac.TSB16Text1;
            }

            if (Text2Label != null)
            {
                Text2Label.text = mac.TSB16Text2;
            }

            if (Text3Label != null)
            {
                Text3Label.text = mac.TSB16Text3;
            }

            this.updateUrl = mac.TSB16URL;

            // An image is fetched only when a name is configured and there is a texture to put it
            // on; otherwise the default visual is shown at once.
            if (!string.IsNullOrEmpty(mac.TSB16ImageName))
            {
                if (InfoTexture != null)
                {
                    StartCoroutine(ImageLoader.Load(mac.TSB16ImageName, ImageLoadCallback));
                }
                else
                {
                    //use default image
                    if (DefaultRoot != null)
                    {
                        DefaultRoot.SetActive(true);
                    }
                    if (SpinnerRoot != null)
                    {
                        SpinnerRoot.SetActive(false);
                    }
                }
            }
            else
            {
                //use default image
                if (DefaultRoot != null)
                {
                    DefaultRoot.SetActive(true);
                }
                if (SpinnerRoot != null)
                {
                    SpinnerRoot.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// A null texture means the load failed, so the default root is shown instead of the image
    /// root; the spinner is hidden in both cases.
    /// </summary>
    void ImageLoadCallback(Texture2D tex, string imageName)
    {
        if (tex == null)
        {
            if (DefaultRoot != null)
            {
                DefaultRoot.SetActive(true);
            }
        }
        else
        {
            if (ImageRoot != null)
            {
                ImageRoot.SetActive(true);
            }
            if (InfoTexture != null)
            {
                InfoTexture.mainTexture = tex;
            }
        }

        if (SpinnerRoot != null)
        {
            SpinnerRoot.SetActive(false);
        }
    }

    /// <summary>
    /// Uses the link stored by Init; before Init, or with an empty configured link, pressing does
    /// nothing.
    /// </summary>
    private void GetTSB15Pressed()
    {
        if (!string.IsNullOrEmpty(updateUrl))
        {
            Application.OpenURL(this.updateUrl);
        }
    }

    private void ClaimFranchisePlayerAction()
    {
        // Each navigation handler asks ShellManager to open its screen first and only then closes
        // this dialog.
        ShellManager.Instance.FranchisePressed();
        Close();
    }

    private void TournamentsPressed()
    {
        ShellManager.Instance.CompeteTournamentsPressed();
        Close();
    }

    private void ViewTeamRosterAction()
    {
        ShellManager.Instance.TeamBattersPressed();
        Close();
    }

    private void ViewLeaguesPressed()
    {
        ShellManager.Instance.CompeteLeaguesPressed();
        Close();
    }

    private void ClosePressed()
    {
        Close();
    }
}
