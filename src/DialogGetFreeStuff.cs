/*
 * Offers ways to earn free items: a rewarded video launched with an empty argument, or an
 * offerwall, both through the ads wrapper.
 */
using Zenmetor.Localization;
using UnityEngine;

public class DialogGetFreeStuff : UIDialog 
{
    public UnityEngine.GameObject NoVideosAvailablePrefab; 
    public ControlStateController VideosButtonController;

    private void Update()
    {
    }

    private void WatchVideoPressed()
    {
        AAds_Wrapper.Instance.LaunchVideo(string.Empty);

        // The shared header refreshes right after the launch call returns.
        ShellManager.Instance.commonHeader.Refresh();
    }

    private void OfferwallPressed()
    {
        AAds_Wrapper.Instance.LaunchOfferwall();
    }
}
