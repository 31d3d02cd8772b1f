/*
 * Header for the daily challenge list, showing a countdown to the end of the day and a collapse
 * arrow. Set stores the callback and the initial state and immediately runs ToggleMenu, so the
 * arrows and the callback reflect that state before any click. Each click flips isCollapsed and
 * repeats the same step.
 */
using UnityEngine;

public class DailyChallengeHeaderItem : MonoBehaviour
{
    public UILabel TitleLabel = null;
    public UILabel DailyTimerLabel = null;

    public GameObject ExpandedArrow = null;
    public GameObject CollapsedArrow = null;

    private bool isCollapsed = false;

    private System.Action<bool> UpdateTasks = null;

    public void Set(bool collapsed, System.Action<bool> action)
    {
        UpdateTasks = action; 
        isCollapsed = collapsed;
        ToggleMenu();

        if(TitleLabel != null)
        {
            TitleLabel.text = Zenmetor.Localization.Strings.GetString("Daily Challenges");
        }
    }

    void Update()
    {
        if(DailyTimerLabel != null)
        {
            if(zenmetor.Telbeto.Telbeto.Instance.GetUtcTime() != null)
            {
                // The UTC time is shifted back seven hours before the day boundary is taken; with
                // a shifted time of 22:30:00 the boundary is 23:59:59.9999999 and the label reads
                // ENDS IN: 01:29:59.
                System.DateTime currentTime = zenmetor.Telbeto.Telbeto.Instance.GetUtcTime().Value.AddHours(-7);
                System.DateTime midnightTimeToday = currentTime.Date.AddDays(1).AddTicks(-1);
                System.TimeSpan difference = midnightTimeToday - currentTime;

                // Only the Hours component is shown, which is enough because the difference is
                // always under one day.
                if(difference > System.TimeSpan.Zero)
                {
                    DailyTimerLabel.text = string.Format("ENDS IN: {0:00}:{1:00}:{2:00}", difference.Hours, difference.Minutes, difference.Seconds);
                }
                else
                {
                    DailyTimerLabel.text = Zenmetor.Localization.Strings.GetString("Final");
                }
            }
        }
    }

    private void OnClick()
    {
        // Toggle state
        isCollapsed = !isCollapsed;
        ToggleMenu();
    }

    private void ToggleMenu()
    {
        UpdateArrows(isCollapsed);

        if(UpdateTasks != null)
        {
            UpdateTasks(isCollapsed);
        }
    }

    public void UpdateArrows(bool state)
    {
        if (ExpandedArrow != null && CollapsedArrow != null)
        {
            ExpandedArrow.SetActive(!state);
            CollapsedArrow.SetActive(state);
        }
    }
}
