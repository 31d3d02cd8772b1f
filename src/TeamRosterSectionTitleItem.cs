/*
 * Sets a section title through its label's localization id rather than raw text.
 */
using UnityEngine;

public class TeamRosterSectionTitleItem : MonoBehaviour
{
	public UILabel titleLabel;
	
	public void Set(string _title)
	{
		if (titleLabel != null)
		{
			titleLabel.localizedText.Id = _title;
		}
	}
}
