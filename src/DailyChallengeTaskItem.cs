/*
 * Renders three daily challenges, where each index from 0 to 2 addresses the same slot in every
 * widget array and in the challenge array. Set stores the challenges, the collect callback and the
 * user's stored data. SetupObjective then fills each slot from the first objective, first
 * requirement and first reward of that challenge, together with the user's progress record. For
 * each slot it picks one description label, a progress display or a check mark, and one of reward
 * preview, collect button or collected reward. The three collect handlers pass the matching
 * challenge back through the callback.
 */
using UnityEngine;
using Zenmetor.Localization;

public class DailyChallengeTaskItem : MonoBehaviour
{
    public UILabel[] DescriptionObjective = null;
    public UILabel[] DescriptionCollectedObjective = null;

    public UILabel[] TotalProgressObjective = null;
    public UILabel[] CurrentProgressObjective = null;
    public UILabel[] NeededProgressObjective = null;

    public GameObject[] CheckMarkObject = null;

    public RewardItem[] RewardObject = null;
    public RewardItem[] RewardCollectedObject = null;

    public GameObject[] CollectObject = null;

    private Objective[] Objectives = null;

    private RewardData[] RewardDatas = null;

    private UserData userData = null;

    private DailyChallengeData[] dailyChallengeData = null;

    //Action
    System.Action<DailyChallengeData> CollectReward = null;


    /// <summary>
    /// The challenges array and every widget array need at least three entries; only their elements
    /// are checked for null, not the arrays themselves.
    /// </summary>
    public void Set(DailyChallengeData[] challenges, System.Action<DailyChallengeData> collectAction)
    {
        CollectReward = collectAction;

        userData = AppManager.Instance.StorageManager.UserData;
        

        dailyChallengeData = challenges;

        SetupObjective(0);
        SetupObjective(1);
        SetupObjective(2);
    }

    void SetupObjective(int index)
    {
        Objective objective = dailyChallengeData[index].Objective[0]; // get the right objective
        RewardData reward = dailyChallengeData[index].Rewards[0].RewardData[0]; // get the right reward
        UserDailyChallengeEventData userChallengeEventData = userData.UserDailyChallengeData.GetChallengeByID(dailyChallengeData[index].ID);

        // With no progress record for this challenge, the slot's widgets keep whatever state they
        // already had.
        if(userChallengeEventData == null)
        {
            return;
        }
        bool completed = userChallengeEventData.Complete;

        // set description and toggle which you need
        if (DescriptionObjective[index] != null && DescriptionCollectedObjective[index] != null)
        {
            // Collected and uncollected descriptions use separate labels, so exactly one of them
            // is active and holds the localized requirement text.
            if (userChallengeEventData.RewardCollected)
            {
                DescriptionObjective[index].gameObject.SetActive(false);
                DescriptionCollectedObjective[index].gameObject.SetActive(true);

                DescriptionCollectedObjective[index].text = Strings.GetString(objective.Requirements[0].Description);
            }
            else
            {
                DescriptionCollectedObjective[index].gameObject.SetActive(false);
                DescriptionObjective[index].gameObject.SetActive(true);

                DescriptionObjective[index].text = Strings.GetString(objective.Requirements[0].Description);
            }
        }

        //set total progress, checkmark, and remove current progress if its complete
        if (CurrentProgressObjective[index] != null && NeededProgressObjective[index] != null && TotalProgressObjective[index] != null && CheckMarkObject[index] != null)
        {
            // A completed challenge hides both progress displays and shows the check mark instead.
            if (completed)
            {
                CurrentProgressObjective[index].transform.parent.gameObject.SetActive(false);
                TotalProgressObjective[index].transform.parent.gameObject.SetActive(false);
                CheckMarkObject[index].SetActive(true);
            }
            else
            {
                CheckMarkObject[index].SetActive(false);
                bool showingCurrentProgress = false;
                // Cumulative or Meta objectives with a target above 99 show count and target in
                // two separate labels; for example Amount 250 with Count 40 shows 40 and 250. All
                // other cases fall through to the single combined label below.
                if(objective.Requirements[0].Amount > 99)
                {
                    if(objective.Type == Objective.ObjectiveType.Cumulative || 
                       objective.Type == Objective.ObjectiveType.Meta)
                    {
                        TotalProgressObjective[index].transform.parent.gameObject.SetActive(false);
                        CurrentProgressObjective[index].transform.parent.gameObject.SetActive(true);

                        CurrentProgressObjective[index].text = userData.UserDailyChallengeData.GetChallengeByID(dailyChallengeData[index].ID).Count.ToString();
                        NeededProgressObjective[index].text = objective.Requirements[0].Amount.ToString();
                        showingCurrentProgress = true;
                    }
                }

                if (!showingCurrentProgress)
                {
                    CurrentProgressObjective[index].transform.parent.gameObject.SetActive(false);
                    TotalProgressObjective[index].transform.parent.gameObject.SetActive(true);  

                    //count out of needed
                    if(objective.Type == Objective.ObjectiveType.Cumulative ||
                       objective.Type == Objective.ObjectiveType.Meta)
                    {
                        // Cumulative and Meta objectives show the count out of Amount, so Count 2
                        // and Amount 5 give 2/5.
                        TotalProgressObjective[index].text = string.Format("{0}/{1}", userData.UserDailyChallengeData.GetChallengeByID(dailyChallengeData[index].ID).Count, objective.Requirements[0].Amount);
                    }
                    else
                    {
                        // Other objective types always show 1 as the target.
                        TotalProgressObjective[index].text = string.Format("{0}/1", userData.UserDailyChallengeData.GetChallengeByID(dailyChallengeData[index].ID).Count);
                    }
                }
            }
        }

        //set rewards and collecting of all the things
        if (CollectObject[index] != null && RewardObject[index] != null && RewardCollectedObject[index] != null)
        {
            // RewardCollected is checked before completed, so a collected reward takes priority; a
            // completed but uncollected challenge shows the collect button, and anything else
            // shows the reward preview.
            if (userChallengeEventData.RewardCollected)
            {
                CollectObject[index].gameObject.SetActive(false);
                RewardObject[index].gameObject.SetActive(false);
                RewardCollectedObject[index].gameObject.SetActive(true);

                RewardCollectedObject[index].Set(reward);
                return;
            }
            else if (completed)
            {
                RewardObject[index].gameObject.SetActive(false);
                RewardCollectedObject[index].gameObject.SetActive(false);
                CollectObject[index].gameObject.SetActive(true);
            }
            else
            {
                CollectObject[index].gameObject.SetActive(false);
                RewardCollectedObject[index].gameObject.SetActive(false);
                RewardObject[index].gameObject.SetActive(true);    

                RewardObject[index].Set(reward);
            }
        }


    }

    /// <summary>
    /// Each collect handler forwards a fixed slot (0, 1 or 2) to CollectReward and does nothing if
    /// no callback was given.
    /// </summary>
    void CollectTask1Action()
    {
        if(CollectReward != null)
        {
            CollectReward(dailyChallengeData[0]);
        }
    }

    void CollectTask2Action()
    {
        if (CollectReward != null)
        {
            CollectReward(dailyChallengeData[1]);
        }
    }

    void CollectTask3Action()
    {
        if (CollectReward != null)
        {
            CollectReward(dailyChallengeData[2]);
        }
    }
}
