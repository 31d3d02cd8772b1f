/*
 * Shows a rating as stars: the nth half star is active once the rating reaches n - 0.5, and the
 * nth full star once it reaches n.
 */
using UnityEngine;

public class StarRating : MonoBehaviour
{
	public GameObject[] HalfStars;
	public GameObject[] FullStars;

	public void Set(float rating)
	{
		int index = 1;
		foreach (GameObject go in HalfStars)
		{
			// For a rating of 2.5, half stars 1 to 3 and full stars 1 and 2 are active.
			if ((index - 0.5f) <= rating)
			{
				go.SetActive(true);
			}
			else
			{
				go.SetActive(false);
			}
			index += 1;
		}
		index = 1;
		foreach (GameObject go in FullStars)
		{
			if (index <= rating)
			{
				go.SetActive(true);
			}
			else
			{
				go.SetActive(false);
			}
			index += 1;
		}
	}
}
