/*
 * Fills every tier row with the same user event data, using each row's array position as its tier
 * index and giving it no collect callback, so row c shows tier c and its collect press does
 * nothing.
 */
using UnityEngine;

public class TieredSpendersOverallItem : MonoBehaviour {

    public TieredSpenderTierItem[] TierItems;

    public void Init(UserTieredSpendingEventData eventUserData)
    {
        if (TierItems != null)
        {
            for (int c = 0; c < TierItems.Length; ++c)
            {
                TierItems[c].Init(eventUserData, c, null);
            }
        }
    }
}
