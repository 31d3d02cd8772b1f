using System;
using System.Xml.Serialization;

/// <summary>
/// One daily challenge of the list. Three are picked a day, one per Slot (0 to 2); the first
/// objective's first requirement is the task, the first reward of the first group its prize.
/// </summary>
[Serializable]
[XmlType("DailyChallengeData")]
public class DailyChallengeData
{
    [XmlAttribute("ID")]
    public string ID { get; set; }

    [XmlAttribute("Slot")]
    public int Slot { get; set; }

    [XmlElement("Objective")]
    public Objective[] Objective;

    [XmlElement("Rewards")]
    public Rewards[] Rewards;

    public Objective.ObjectiveType GetObjectiveType()
    {
        return Objective[0].Type;
    }

    public Requirement.TargetType GetTargetType()
    {
        return Objective[0].Requirements[0].Target;
    }

    /// <summary>
    /// The count the challenge needs for that target: the Amount of its first requirement with the
    /// target; 0 when none has it.
    /// </summary>
    public int GetMaxAmount(Requirement.TargetType target)
    {
        if (Objective != null)
        {
            foreach (Objective objective in Objective)
            {
                if (objective.Requirements == null)
                {
                    continue;
                }
                foreach (Requirement requirement in objective.Requirements)
                {
                    if (requirement.Target == target)
                    {
                        return requirement.Amount;
                    }
                }
            }
        }
        return 0;
    }
}
