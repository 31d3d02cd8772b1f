/*
 * Fills a store entry's title and description with localized text about ad removal, skipping any
 * label left unassigned.
 */
using UnityEngine;
using Zenmetor.Localization;

public class NoAdsItem : MonoBehaviour
{
    public UILabel titleLabel;
	public UILabel descriptionLabel;

    public void Set()
    {
		if (titleLabel != null)
            titleLabel.text = Strings.GetString("NO MORE ADS");
		
        if (descriptionLabel != null)
            descriptionLabel.text = Strings.GetString("Any purchase will disable video ads! Play without interruptions!");
    }
}
