/*
 * Holds the multi-draft list that XmlSerializer fills from the MultiDraft elements, and looks
 * entries up by linear scan, by ID or by sort index, returning the first match or null. The
 * display check walks sort indexes through the lookup and stops at the first eligible entry.
 */
using System;
using System.Xml.Serialization;

[Serializable]
[XmlTypeAttribute("MultiDrafts")]
public class MultiDrafts : Serializable<MultiDrafts>
{
    /// <summary>
    /// Values set directly by XmlSerializer
    /// </summary>
    [XmlElement("MultiDraft")]
    public MultiDraft[] Items;

    public MultiDraft FindByID(string strID)
    {
        foreach (MultiDraft obj in this.Items)
        {
            // With duplicate IDs, the earliest array entry wins.
            if (obj.ID == strID)
            {
                return obj;
            }
        }
        return null;
    }

    public MultiDraft GetBySortIndex(int iSortIndex)
    {
        foreach (MultiDraft obj in this.Items)
        {
            if (obj.SortIndex == iSortIndex)
            {
                return obj;
            }
        }
        return null;
    }

    public bool AtLeastOneMultiDraftCanDisplay()
    {
        bool bResult = false;
        MultiDraft objMultiDraft = null;
        // Only sort indexes 1 through Items.Length are tried, so with three items indexed 1, 2 and
        // 5 the third is never checked.
        for (int i = 1; i <= this.Items.Length; i++)
        {
            objMultiDraft = this.GetBySortIndex(i);
            if (objMultiDraft != null)
            {
                if (objMultiDraft.EligibleToDisplay)
                {
                    bResult = true;
                    break;
                }
            }
        }
        return bResult;
    }
}
