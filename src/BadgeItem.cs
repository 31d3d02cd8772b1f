/*
 * Shows or hides a badge with a label: a null or empty string, or the number zero, hides the root
 * object, and any other value shows it and writes that value as the label text.
 */
using UnityEngine;

public class BadgeItem : MonoBehaviour 
{
	public GameObject badgeRoot;
	public UILabel badgeLabel;
	
	public void Set(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			if (badgeRoot != null)
			{
				badgeRoot.SetActive(false);
			}
		}
		else
		{
			if (badgeRoot != null)
			{
				badgeRoot.SetActive(true);
			}
			if (badgeLabel != null)
			{
				badgeLabel.text = text;
			}
		}
	}
	
	public void Set(int number)
	{
		if (number == 0)
		{
			if (badgeRoot != null)
			{
				badgeRoot.SetActive(false);
			}
		}
		else
		{
			if (badgeRoot != null)
			{
				badgeRoot.SetActive(true);
			}
			if (badgeLabel != null)
			{
				badgeLabel.text = number.ToString();
			}
		}
	}
}
