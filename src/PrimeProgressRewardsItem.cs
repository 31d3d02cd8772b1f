/*
 * Draws a reward progress bar for either a prime event, measured in points, or a tiered spender
 * event, measured in currency spent. It fills the bar, places one labelled notch per tier, picks a
 * header and decides whether the collect control shows. Each public Set calls one private Set,
 * which runs InternalInit, BuildProgressBar, BuildHeader and BuildCollectRewardUI in that order.
 * InternalInit stores the data, looks up the matching config and picks the descriptors from the
 * creation source. The bar builders may raise shouldCollectBeEnabled, and the collect step reads
 * it last so it can hide the header that was just built. The creation source also chooses the
 * prime or tiered-spender branch and the colors throughout.
 */
using System.Collections.Generic;
using UnityEngine;

using Zenmetor.Localization;



public class PrimeProgressRewardsItem : MonoBehaviour 
{
	/// <summary>
	/// The prime sources, CompetePrimeMenu and DialogPrimeProgressDialog, read the prime data and
	/// config, and DialogTieredSpenderInfo reads the tiered spender ones; Self has no case in any
	/// switch below.
	/// </summary>
	public enum CreationSource
	{
		Self,
	
		CompetePrimeMenu,	
		DialogPrimeProgressDialog, 
		DialogTieredSpenderInfo, 
	}
	
	private enum ProgressBarDescriptor
	{
		HighestUncollectedTier,
		AllTiers,
	}

	private enum ProgressBarNotchDescriptor
	{
		IncludeNotches,
		ExcludeNotches,
	}

	private enum HeaderDescriptor
	{
		InfoButton,
		PointsLabel,
	}

	public GameObject ProgressBarRoot;
	public GameObject CollectRoot;
	public GameObject InfoButtonRoot;
	public GameObject UserPointsRoot;
	
	public UISprite ProgressSprite;
	public UILabel HeaderPointsLabel;

	public Transform ProgressBarLeft;
	public Transform ProgressBarRight;
	public GameObject ProgressNotchPrefab;

	public Color ProgressBarColorPrimeUI;
	public Color ProgressBarColorTieredSpenderUI;
	public Color PointsLabelColorPrimeUI;
	public Color PointsLabelColorTieredSpenderUI;
	
	private UserPrimeEventData primeEventData;
	private UserTieredSpendingEventData utseData;
	private PrimeEventConfig primeEventConfig;
	private TieredSpenderEvent utseConfig;
	/// <summary>
	/// Notch instances created by AddNotch are kept here so RemoveOldNotches can destroy them
	/// before a new set is built.
	/// </summary>
	private List<GameObject> notches = new List<GameObject>();

	private CreationSource creator;
	private ProgressBarDescriptor progressBarDescriptor;
	private ProgressBarNotchDescriptor progressBarNotchDescriptor;
	private HeaderDescriptor headerDescriptor;

	/// <summary>
	/// Reset to false on each Set; only the bar builders set it to true, and BuildCollectRewardUI
	/// reads it.
	/// </summary>
	private bool shouldCollectBeEnabled;

	/// <summary>
	/// The distance in local units between the two end markers, which both the notch offsets and
	/// the fill scale are multiples of; a left marker at -100 and a right one at 100 give 200.
	/// </summary>
	private float ProgressBarWidth
	{
		get { return (ProgressBarRight.localPosition.x - ProgressBarLeft.localPosition.x); }
	}
	
	public void Set(UserTieredSpendingEventData utseData, CreationSource source)
	{
		Set(null, utseData, source);
	}

	public void Set(UserPrimeEventData primeEventData, CreationSource source)
	{
		Set(primeEventData, null, source);
	}

	/// <summary>
	/// Order matters: the builders read the config and descriptors that InternalInit stores, and
	/// BuildCollectRewardUI must run after BuildHeader so its header toggle has the final say.
	/// </summary>
	private void Set(UserPrimeEventData primeEventData, UserTieredSpendingEventData utseData, CreationSource source)
	{
		InternalInit(primeEventData, utseData, source);
		BuildProgressBar();
		BuildHeader();
		BuildCollectRewardUI();
	}

	private void InternalInit(UserPrimeEventData primeEventData, UserTieredSpendingEventData utseData, CreationSource source)
	{
		creator = source;
		shouldCollectBeEnabled = false;
		
		this.primeEventData = primeEventData;
		// Each config is looked up only when its data is non-null, so the other config field keeps
		// whatever it held before.
		if (this.primeEventData != null)
		{
			primeEventConfig = AppManager.Instance.StorageManager.Configuration.PrimeEventsList.GetByID(primeEventData.PrimeEventID);
		}
		
		this.utseData = utseData;
		if (this.utseData != null)
		{
			utseConfig = AppManager.Instance.StorageManager.Configuration.TieredSpenderEvents.GetByID(utseData.EventID);
		}

		// Every listed source gets the all-tiers bar with notches, and only the header differs.
		// Self matches no case, so the three descriptors keep their previous values, which on a
		// fresh component are the first enum members.
		switch (source)
		{				
		case CreationSource.CompetePrimeMenu:	
			progressBarDescriptor = ProgressBarDescriptor.AllTiers;
			progressBarNotchDescriptor = ProgressBarNotchDescriptor.IncludeNotches;
			headerDescriptor = HeaderDescriptor.InfoButton;
			break;

		case CreationSource.DialogPrimeProgressDialog: 
		case CreationSource.DialogTieredSpenderInfo:
			progressBarDescriptor = ProgressBarDescriptor.AllTiers;
			progressBarNotchDescriptor = ProgressBarNotchDescriptor.IncludeNotches;
			headerDescriptor = HeaderDescriptor.PointsLabel;
			break;
		}
	}

	private void BuildProgressBar()
	{
		switch (progressBarDescriptor)
		{
		case ProgressBarDescriptor.HighestUncollectedTier:
			BuildHighestUncollectedTierProgressBar();
			break;

		case ProgressBarDescriptor.AllTiers:
			BuildAllTiersProgressBar();
			break;
		}

		// The root is shown even when a builder returned early because there were no tiers.
		if (ProgressBarRoot != null) 
		{
			ProgressBarRoot.SetActive(true);
		}

		BuildNotches();
	}

	private void BuildNotches()
	{
		switch (progressBarNotchDescriptor)
		{
		// A zero count still goes through SetNotches, which clears the existing notches without
		// adding any.
		case ProgressBarNotchDescriptor.ExcludeNotches:
			SetNotches(0);
			break;
			
		case ProgressBarNotchDescriptor.IncludeNotches:
			SetNotches(GetNumberOfNotchesToBuild());
			break;
		}
	}

	private void BuildHighestUncollectedTierProgressBar()
	{
		switch (creator)
		{
		case CreationSource.CompetePrimeMenu:	
		case CreationSource.DialogPrimeProgressDialog:
	
			BuildHighestUncollectedTierProgressBarPrime();
		break;
	
		case CreationSource.DialogTieredSpenderInfo:
			BuildHighestUncollectedTierProgressBarTieredSpender();
			break;
		}
	}

	private void BuildHighestUncollectedTierProgressBarPrime()
	{
		// Targets the tier after the last collected one, capped at the last tier; with 3 tiers and
		// index 2 already collected, 3 is clamped to 2, so the bar measures the final tier.
		int index = primeEventData.LastCollectedPointThresholdRewardIndex + 1;
		int maxIndex = primeEventConfig.PointThresholdsAndRewards.Thresholds.Count - 1;
		if (index >= maxIndex)
		{
			index = maxIndex;
		}

		int score = primeEventData.Score;
		float currentPercent = primeEventConfig.PointThresholdsAndRewards.GetNormalizedPercentForThreshold(index, score);
		currentPercent = Mathf.Clamp01(currentPercent);
		SetProgressBarGraphic(currentPercent);
		
		int thresholdIndex = primeEventConfig.PointThresholdsAndRewards.GetThresholdIndex(score);
		// Collect is offered only when the score has reached a tier beyond the last collected one
		// and the targeted tier reads as full after clamping.
		if (thresholdIndex > primeEventData.LastCollectedPointThresholdRewardIndex && currentPercent >= 1.0f)
		{
			shouldCollectBeEnabled = true;
		}
	}
	
	private void BuildHighestUncollectedTierProgressBarTieredSpender()
	{
		// Same steps as the prime version, using currency spent and the highest collected tier.
		int index = utseData.iHighestThresholdCollected + 1;
		int maxIndex = utseConfig.GetTotalTiers() - 1;
		if (index >= maxIndex)
		{
			index = maxIndex;
		}
		
		int score = utseData.CurrencySpent;
		float currentPercent = utseConfig.GetNormalizedPercentForTier(index, score);
		currentPercent = Mathf.Clamp01(currentPercent);
		SetProgressBarGraphic(currentPercent);
		
		int thresholdIndex = utseConfig.GetTierIndexBasedOnSpentCurrency(score);
		if (thresholdIndex > utseData.iHighestThresholdCollected && currentPercent >= 1.0f)
		{
			shouldCollectBeEnabled = true;
		}
	}
	
	private void SetProgressBarGraphic(float currentPercent)
	{
		// Without a sprite, the color and scale updates are skipped as well.
		if (ProgressSprite == null) return;

		// Hides the fill at zero or below and shows it again once progress is positive; the scale
		// is written in either case.
		if (!ProgressSprite.gameObject.activeSelf && currentPercent > 0.0f)
		{
			ProgressSprite.gameObject.SetActive(true);
		}
		else if (ProgressSprite.gameObject.activeSelf && currentPercent <= 0.0f)
		{
			ProgressSprite.gameObject.SetActive(false);
		}
		
		Vector3 localScale = ProgressSprite.transform.localScale;
		// Fill scale grows linearly with the bar: a 200-unit bar at 0.625 gets an x scale of 125.
		localScale.x = ProgressBarWidth * currentPercent;
		ProgressSprite.transform.localScale = localScale;
		
		switch (creator)
		{
		case CreationSource.CompetePrimeMenu:	
		case CreationSource.DialogPrimeProgressDialog:
			ProgressSprite.color = ProgressBarColorPrimeUI;
			break;
		
		case CreationSource.DialogTieredSpenderInfo:
			ProgressSprite.color = ProgressBarColorTieredSpenderUI;
			break;
		}
	}

	private void BuildAllTiersProgressBar()
	{
		switch (creator)
		{
		case CreationSource.CompetePrimeMenu:	
		case CreationSource.DialogPrimeProgressDialog:	
	
			BuildAllTiersProgressBarPrime();
			break;
		
		case CreationSource.DialogTieredSpenderInfo:
			BuildAllTiersProgressBarTieredSpender();
			break;
		}
	}
	
	private void BuildAllTiersProgressBarPrime()
	{
		int score = primeEventData.Score;
		
		int numThresholds = primeEventConfig.PointThresholdsAndRewards.Thresholds.Count;
		if (numThresholds <= 0)
		{
			return;
		}
		
		// Capping the score at the last tier's requirement keeps the final tier from reading past
		// its own range and bounds the tier lookup below.
		int maxPoints = primeEventConfig.PointThresholdsAndRewards.GetThresholdForIndex(numThresholds - 1).Points;
		if (score > maxPoints)
		{
			score = maxPoints;
		}
		
		int thresholdIndex = primeEventConfig.PointThresholdsAndRewards.GetThresholdIndex(score);
		float totalPercent = 0.0f;
		float percent = 0.0f;
		// Adds one share per tier up to the score's tier: earlier tiers use GetPercentProgress,
		// and the current tier uses its normalized percent.
		for (int i = 0; i <= thresholdIndex; ++i)
		{				
			if (i == thresholdIndex)
			{
				percent = primeEventConfig.PointThresholdsAndRewards.GetNormalizedPercentForThreshold(i, score);
			}
			else
			{
				percent = primeEventConfig.PointThresholdsAndRewards.GetPercentProgress(i, score);
			}
			
			totalPercent += percent;
		}
		
		// The net effect is totalPercent divided by the tier count. With 4 tiers on a 200-unit bar
		// and a totalPercent of 2.5, each tier spans 50, the fill is 125 units and currentPercent
		// is 0.625.
		float progressBarPercentWidth = (ProgressBarWidth / numThresholds);
		float totalPercentInPixels = (progressBarPercentWidth * totalPercent);
		float currentPercent = totalPercentInPixels / ProgressBarWidth;
		SetProgressBarGraphic(currentPercent);
		
		// Finds the highest tier whose requirement the capped score meets, or -1 if none is met;
		// tiers at 100, 250 and 500 with a score of 300 give 1, which enables collect when the
		// last collected index is 0.
		int maxIndex = -1;
		for (int i = 0; i < numThresholds; ++i)
		{
			PrimeEventThreshold threshold = primeEventConfig.PointThresholdsAndRewards.GetThresholdForIndex(i);
			if (score >= threshold.Points)
			{
				maxIndex = i;
			}
		}
		
		if (maxIndex > primeEventData.LastCollectedPointThresholdRewardIndex)
		{
			shouldCollectBeEnabled = true;
		}
	}
		
	private void BuildAllTiersProgressBarTieredSpender()
	{
		// Mirrors BuildAllTiersProgressBarPrime, using currency spent against each tier's gold
		// requirement.
		int score = utseData.CurrencySpent;
		
		int numThresholds = utseConfig.GetTotalTiers();
		if (numThresholds <= 0)
		{
			return;
		}
		
		int maxPoints = utseConfig.GetTierByIndex(numThresholds - 1).GoldNeededForReward;
		if (score > maxPoints)
		{
			score = maxPoints;
		}
		
		int thresholdIndex = utseConfig.GetTierIndexBasedOnSpentCurrency(score);
		float totalPercent = 0.0f;
		float percent = 0.0f;
		for (int i = 0; i <= thresholdIndex; ++i)
		{				
			if (i == thresholdIndex)
			{
				percent = utseConfig.GetNormalizedPercentForTier(i, score);
			}
			else
			{
				percent = utseConfig.GetPercentProgressForTier(i, score);
			}
			
			totalPercent += percent;
		}
		
		float progressBarPercentWidth = (ProgressBarWidth / numThresholds);
		float totalPercentInPixels = (progressBarPercentWidth * totalPercent);
		float currentPercent = totalPercentInPixels / ProgressBarWidth;
		SetProgressBarGraphic(currentPercent);
		
		int maxIndex = -1;
		for (int i = 0; i < numThresholds; ++i)
		{
			TieredSpenderTier threshold = utseConfig.GetTierByIndex(i);
			if (score >= threshold.GoldNeededForReward)
			{
				maxIndex = i;
			}
		}
		
		if (maxIndex > utseData.iHighestThresholdCollected)
		{
			shouldCollectBeEnabled = true;
		}
	}

	private void SetNotches(int notchCount)
	{
		switch (creator)
		{
		case CreationSource.CompetePrimeMenu:	
		case CreationSource.DialogPrimeProgressDialog:	
			
			SetNotchesPrime(notchCount);
			break;
			
		case CreationSource.DialogTieredSpenderInfo:
			SetNotchesTieredSpender(notchCount);
			break;
		}
	}

	private void SetNotchesPrime(int notchCount)
	{
		RemoveOldNotches();

		for (int i = 0; i < notchCount; ++i)
		{
			PrimeEventThreshold threshold = primeEventConfig.PointThresholdsAndRewards.GetThresholdForIndex(i);
			// Notch i sits (i+1)/notchCount of the bar width from the left end, converted from the
			// bar's parent space to world space. With 4 notches on a 200-unit bar the offsets are
			// 50, 100, 150 and 200, so the last notch lands on the right end.
			Vector3 pos = ProgressBarLeft.parent.TransformPoint(ProgressBarLeft.localPosition + Vector3.right * (ProgressBarWidth * (i+1)) / notchCount);
			// Labels are the one-based tier number and that tier's point requirement.
			AddNotch(pos, (i+1).ToString(), threshold.Points.ToString());
		}
	}

	private void SetNotchesTieredSpender(int notchCount)
	{
		RemoveOldNotches();

		for (int i = 0; i < notchCount; ++i)
		{
			TieredSpenderTier threshold = utseConfig.GetTierByIndex(i);
			Vector3 pos = ProgressBarLeft.parent.TransformPoint(ProgressBarLeft.localPosition + Vector3.right * (ProgressBarWidth * (i+1)) / notchCount);
			AddNotch(pos, (i+1).ToString(), threshold.GoldNeededForReward.ToString());
		}
	}

	private void BuildHeader()
	{
		switch (headerDescriptor)
		{
		case HeaderDescriptor.InfoButton:
	
			if (InfoButtonRoot != null) 
			{
				InfoButtonRoot.SetActive(true);
			}
			if (UserPointsRoot != null) 
			{
				UserPointsRoot.SetActive(false);
			}
		break;
	
		case HeaderDescriptor.PointsLabel:
		switch (creator)
		{
		case CreationSource.CompetePrimeMenu:	
		case CreationSource.DialogPrimeProgressDialog:
			
			HeaderPointsLabel.color = PointsLabelColorPrimeUI;
			// The prime header shows the score and the tiered header shows the currency spent,
			// each through a localized format string.
			HeaderPointsLabel.text = string.Format(Strings.GetString("YOU HAVE {0} POINTS"), primeEventData.Score);
			break;
			
		case CreationSource.DialogTieredSpenderInfo:
			HeaderPointsLabel.color = PointsLabelColorTieredSpenderUI;
			HeaderPointsLabel.text = string.Format(Strings.GetString("{0} GOLD SPENT"), utseData.CurrencySpent);
			break;
		}
	
		if (UserPointsRoot != null) 
		{
			UserPointsRoot.SetActive(true);
		}
		if (InfoButtonRoot != null) 
		{
			InfoButtonRoot.SetActive(false);
		}
		break;
		}
	}
	
	private void BuildCollectRewardUI()
	{
		// Collect and header never show together: showing the collect root hides whichever header
		// BuildHeader activated.
		if (shouldCollectBeEnabled)
		{
			if (CollectRoot != null) 
			{
				CollectRoot.SetActive(true);
			}
			EnableHeader(false);
		}
		else
		{
			if (CollectRoot != null) 
			{
				CollectRoot.SetActive(false);
			}
			EnableHeader(true);
		}
	}
		
	private void EnableHeader(bool enable)
	{
		// Toggles only the root that matches the current header descriptor and leaves the other as
		// BuildHeader set it.
		switch (headerDescriptor)
		{
		case HeaderDescriptor.InfoButton:
			if (InfoButtonRoot != null) 
			{
				InfoButtonRoot.SetActive(enable);
			}
		break;
	
		case HeaderDescriptor.PointsLabel:
		if (UserPointsRoot != null) 
		{
			UserPointsRoot.SetActive(enable);
		}
		break;
		}
	}

	private void AddNotch(Vector3 position, string tierNumber, string pointValue)
	{
		if (ProgressNotchPrefab != null)
		{
			GameObject go = (GameObject)GameObject.Instantiate(ProgressNotchPrefab);
			if (go != null)
			{
				notches.Add(go);
				// Parented under ProgressBarRoot, then placed at the world position computed in
				// SetNotchesPrime or SetNotchesTieredSpender.
				go.transform.parent = ProgressBarRoot.transform;
				go.transform.position = position;

				DoubleLabelItem dli = go.GetComponent<DoubleLabelItem>();
				if (dli != null)
				{
					// Both colors are passed as default, and only Label2, the point value, then
					// receives the source color.
					dli.Set(tierNumber, pointValue, default(Color), default(Color));

					switch (creator)
					{
					case CreationSource.CompetePrimeMenu:	
					case CreationSource.DialogPrimeProgressDialog:

						dli.Label2.color = PointsLabelColorPrimeUI;
						break;
		
					case CreationSource.DialogTieredSpenderInfo:
						dli.Label2.color = PointsLabelColorTieredSpenderUI;
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// One notch per tier for the all-tiers bar and none for the single-tier bar.
	/// </summary>
	private int GetNumberOfNotchesToBuild()
	{
		int notchCount = 0;

		switch (progressBarDescriptor)
		{
		case ProgressBarDescriptor.AllTiers:
			switch (creator)
			{
			case CreationSource.CompetePrimeMenu:	
			case CreationSource.DialogPrimeProgressDialog:	
					
				notchCount = primeEventConfig.PointThresholdsAndRewards.Thresholds.Count;
				break;
						
			case CreationSource.DialogTieredSpenderInfo:
				notchCount = utseConfig.GetTotalTiers();
				break;
			}
			break;
		
		case ProgressBarDescriptor.HighestUncollectedTier:
			notchCount = 0;
			break;
		}

		return notchCount;
	}
	
	private void RemoveOldNotches()
	{
		// Destroys every tracked notch and empties the list so repeated Set calls don't stack
		// notches.
		for (int i = 0; i < notches.Count; ++i)
		{
			GameObject.Destroy(notches[i]);
		}

		notches.Clear();
	}
}
