/*
 * Shows one user's prime event row and keeps it current. Set stores the event data and refreshes
 * the row at once; Update then repeats the refresh every frame from the stored event, the user's
 * energy and the event configuration. Labels, timers, streak text and energy divisions are
 * rewritten on every refresh. The spring-training, started and finished object groups are switched
 * only when the event state differs from the last one seen. Button handlers resume an unfinished
 * game or start a new round, loading opponent data first when needed. Other handlers collect
 * rewards, open the energy dialog and play a reward video.
 */
using System;
using UnityEngine;

public class PrimeEventItem : MonoBehaviour
{
	public UILabel						EnergyTimerLabel;
	public GameObject					EnergyTimerRoot;
	public GameObject					TimerRoot;
	public GameObject[]					EnergyBarDivisions;

	public TimeLeftItem					TimeLeftToStart;
	public TimeLeftItem					TimeLeftToFinish;
	public UILabel						TimeLeftToFinishLabel;

	public UILabel						EventEndsInLabel;
	public UILabel 						EventStartsIn1Label;
	public UILabel 						EventStartsIn2Label;

	public UILabel  					NextWinPoints1Label;
	public UILabel 	 					NextWinPoints2Label;
	public UILabel 	 					StreakCountLabel;
	public UILabel 	 					StreakExpireTimeLabel;
	public GameObject					NoWinStreakRoot;
	public GameObject 					WinStreakRoot;
	public GameObject 					StartGameRoot;
	public GameObject 					CVAButton;
	public GameObject 					EnergyBar;
	public GameObject 					ContinueGameRoot;
	public GameInProgressItem			GameInProgress;

	public UILabel 	 					NameLabel;
	public UILabel 	 					RankLabel;
	public UILabel 	 					ScoreLabel;

	public GameObject[]					SpringTrainingRoots;
	public GameObject[]					StartedRoots;
	public GameObject[]					FinishedRoots;

	public GameObject[]					EventEndInfo;

	private UserPrimeEventData 			primeEvent = null;

	/// <summary>
	/// Starts at the enum's default value, so if the event's first state equals it, the object
	/// groups keep their scene setup until the state changes.
	/// </summary>
	private PrimeEventState				prevState;

	/// <summary>
	/// Until Set is called, primeEvent is null and the per-frame refresh does nothing.
	/// </summary>
	public void Set(UserPrimeEventData primeEvent)
	{
		this.primeEvent = primeEvent;
		UpdateTimesLeft();
	}

	void Update()
	{
		UpdateTimesLeft();
	}

	private void UpdateTimesLeft()
	{
		if (primeEvent != null)
		{
			UserData 								userData 			= 	AppManager.Instance.StorageManager.UserData;
			UserEnergyData 							userEnergyData 		= 	userData.EnergyData;
			PrimeEventsList 						primeEvents 		= 	AppManager.Instance.StorageManager.Configuration.PrimeEventsList;
			
			PrimeEventConfig config = primeEvents.GetByID(primeEvent.PrimeEventID);

			if (NameLabel != null && config != null)
			{
				// The config is null when the event ID is not in PrimeEventsList.
				NameLabel.text = config.Name;
			}
			if (RankLabel != null)
			{
				RankLabel.text = primeEvent.MostRecentRank.ToString();
			}
			if (ScoreLabel != null)
			{
				ScoreLabel.text = primeEvent.Score.ToString();
			}

			// make sure proper event button is enabled
			GameMetaData gameMetaData	=	primeEvent.GetCurrentGameMetaData();
			// A game in progress shows the continue controls. Otherwise the start controls appear,
			// and the video button replaces the energy bar only when an energy video is available
			// and energy is empty.
			if (gameMetaData != null)
			{
				if (ContinueGameRoot != null)
				{
					ContinueGameRoot.SetActive(true);
				}
				if (StartGameRoot != null) 
				{
					StartGameRoot.SetActive (false);
				}
				if (GameInProgress != null)
	            {
	                GameInProgress.Set(false, null, null, GameInProgressItem.EActionButtonType.Blue, gameMetaData, null, false, false);
				}
			}
			else
			{
				if (ContinueGameRoot != null)
				{
					ContinueGameRoot.SetActive(false);
				}
				if (StartGameRoot != null) 
				{
					StartGameRoot.SetActive (true);
				}
				if (CVAButton != null)
				{
					if(AppManager.Instance.IsVideoForItemAvailable(VideoRewardType.Energy) && userEnergyData.IsEmpty())
					{
						CVAButton.SetActive(true);
						EnergyBar.SetActive(false);
					}
					else
					{
						CVAButton.SetActive(false);
						EnergyBar.SetActive(true);
					}
				}
			}


			PrimeEventState state = primeEvent.State;
			// Each branch hides the other two groups before showing its own; end-of-event info
			// stays visible except once the event is finished.
			if (state != prevState)
			{
				if (state == PrimeEventState.SpringTraining)
				{
					SetObjectsActive(StartedRoots, false);
					SetObjectsActive(FinishedRoots, false);
					SetObjectsActive(SpringTrainingRoots, true);
					
					SetObjectsActive(EventEndInfo, true);
				}
				else if (state == PrimeEventState.Started)
				{
					SetObjectsActive(SpringTrainingRoots, false);
					SetObjectsActive(FinishedRoots, false);
					SetObjectsActive(StartedRoots, true);
					
					SetObjectsActive(EventEndInfo, true);
				}
				else if (state == PrimeEventState.Finished)
				{
					SetObjectsActive(SpringTrainingRoots, false);
					SetObjectsActive(StartedRoots, false);
					SetObjectsActive(FinishedRoots, true);

					SetObjectsActive(EventEndInfo, false);
				}
				prevState = state;
			}
			
			// In spring training the remaining time feeds the starts-in labels; once started it
			// feeds the ends-in labels; a finished event updates neither.
			if (primeEvent.State == PrimeEventState.SpringTraining)
			{
				TimeSpan timeLeft = primeEvent.GetTimeLeft();
				if (TimeLeftToStart != null)
					TimeLeftToStart.Set(timeLeft);
				if (EventStartsIn1Label != null)
					EventStartsIn1Label.text = string.Format(Zenmetor.Localization.Strings.GetString("EVENT STARTS IN {0}"), StringUtils.GetTimeRemainingLabel(timeLeft));
				if (EventStartsIn2Label != null)
					EventStartsIn2Label.text = string.Format(Zenmetor.Localization.Strings.GetString("EVENT STARTS IN {0}"), StringUtils.GetTimeRemainingLabel(timeLeft));
			}
			else if (primeEvent.State == PrimeEventState.Started)
			{
				TimeSpan timeLeft = primeEvent.GetTimeLeft();
				if (TimeLeftToFinish != null)
				{
					TimeLeftToFinish.Set(timeLeft);
				}
				if (TimeLeftToFinishLabel != null)
				{
					TimeLeftToFinishLabel.text = StringUtils.GetTimeRemainingLabel(timeLeft);
				}
				if (EventEndsInLabel != null)
				{
					EventEndsInLabel.text = string.Format(Zenmetor.Localization.Strings.GetString("EVENT ENDS IN {0}"), StringUtils.GetTimeRemainingLabel(timeLeft));
				}
			}
			
			if (StreakExpireTimeLabel != null)
			{
				System.TimeSpan									remainingTime					=	primeEvent.GetTimeLeftForWinningStreak();
				
				// Minutes are the whole total and are not wrapped at 60: 1 h 5 min 7 s gives 65,
				// with seconds padded to 07.
				StreakExpireTimeLabel.text = string.Format(Zenmetor.Localization.Strings.GetString("EXPIRES IN {0}:{1:00}"), (int)remainingTime.TotalMinutes, remainingTime.Seconds);
			}
			
			if (EnergyBarDivisions != null)
			{
				// The first N divisions are lit, N being current energy: with 5 divisions and
				// energy 3, indices 0–2 are on and 3–4 are off; energy above the count lights all
				// of them.
				for(int iDivIndex = 0; iDivIndex < EnergyBarDivisions.Length; ++iDivIndex)
				{
					if (iDivIndex < userEnergyData.GetCurrentEnergy())
					{
						EnergyBarDivisions[iDivIndex].SetActive(true);
					}
					else
					{
						EnergyBarDivisions[iDivIndex].SetActive(false);
					}
				}
			}
			
			// Refill timers are hidden at full energy, and the countdown text is written only when
			// energy is below full.
			if (userEnergyData.IsFull())
			{
				if (EnergyTimerRoot != null)
				{
					EnergyTimerRoot.SetActive(false);
				}
				if (TimerRoot != null)
				{
					TimerRoot.SetActive(false);
				}
			}
			else
			{
				if (EnergyTimerRoot != null)
				{
					EnergyTimerRoot.SetActive(true);
				}
				if (TimerRoot != null)
				{
					TimerRoot.SetActive(true);
				}
				if (EnergyTimerLabel != null)
				{
					EnergyTimerLabel.text = string.Format(Zenmetor.Localization.Strings.GetString("MORE IN {0}"), userEnergyData.GetCurrentTimeLeftString());
				}
			}
			
			// The streak is updated before OverallWinStreakIndex is read for the roots and labels
			// below.
			primeEvent.UpdateWinningStreak();

			if (primeEvent.OverallWinStreakIndex > 0)
			{
				if (WinStreakRoot != null)
				{
					WinStreakRoot.SetActive(true);
				}
				if (NoWinStreakRoot != null)
				{
					NoWinStreakRoot.SetActive(false);
				}
			}
			else
			{
				if (WinStreakRoot != null)
				{
					WinStreakRoot.SetActive(false);
				}
				if (NoWinStreakRoot != null)
				{
					NoWinStreakRoot.SetActive(true);
				}
			}

			if (NextWinPoints1Label != null)
			{
				// Shows the score the next win would earn: with a streak of 2 it looks up the
				// score for length 3.
				NextWinPoints1Label.text = "+" +  primeEvents.GetScoreForWinningStreakLen(primeEvent.OverallWinStreakIndex + 1).ToString();
			}
			if (NextWinPoints2Label != null)
			{
				NextWinPoints2Label.text = "+" +  primeEvents.GetScoreForWinningStreakLen(primeEvent.OverallWinStreakIndex + 1).ToString();
			}

			if (StreakCountLabel != null)
			{
				// Exactly 1 uses the singular string; 0 and larger counts use the plural format.
				if (primeEvent.OverallWinStreakIndex == 1)
				{
					StreakCountLabel.text = string.Format(Zenmetor.Localization.Strings.GetString("1 WIN STREAK"));
				}
				else
				{
					StreakCountLabel.text = string.Format(Zenmetor.Localization.Strings.GetString("{0} WINS STREAK"), primeEvent.OverallWinStreakIndex.ToString());
				}
			}			
		}
	}

	private void SetObjectsActive(GameObject[] objs, bool active)
	{
		if (objs != null)
		{
			for (int i = 0; i < objs.Length; i++)
			{
				if (objs[i] != null)
					objs[i].SetActive(active);
			}
		}
	}

	/// <summary>
	/// Resumes the stored game when the next round has round data and a game in progress. In every
	/// other case it starts a round, which needs at least one energy, or shows the
	/// not-enough-energy dialog. Opponent data is loaded first when needed, and the start then
	/// continues in OnOpponentDataLoaded; otherwise the game starts straight away with the event's
	/// end date.
	/// </summary>
	private void StartGamePressed()
	{
		UserPrimeEventRoundData roundData		=	primeEvent.GetRoundDataFromIndex(primeEvent.RoundIndexForNextGame);
		bool bDoStartOfRoundLogic = false;
		if (roundData != null)
		{
			GameMetaData gameMetaData = primeEvent.GetCurrentGameMetaData();
			if (gameMetaData != null)
			{
				ShellManager.Instance.LoadGameForGameplay(gameMetaData);
			}
			else
			{
				bDoStartOfRoundLogic = true;
			}
		}
		else
		{
			bDoStartOfRoundLogic = true;
		}

		if (bDoStartOfRoundLogic)
		{
			if (AppManager.Instance.StorageManager.UserData.EnergyData.GetCurrentEnergy() > 0)
			{
				NetworkPopupsManager.Instance.ShowNetworkProgress();
				
				if (primeEvent.IsNewOpponentDataNeededNow())
				{
					primeEvent.LoadOpponentDataForNextRounds(OnOpponentDataLoaded);
				}
				else
				{
					PrimeEventConfig config = AppManager.Instance.StorageManager.Configuration.PrimeEventsList.GetByID(primeEvent.PrimeEventID);
					if (config != null)
					{
						ShellManager.Instance.StartPrimeEventGame(roundData, config.EventEndDate, ShellManager.Instance.OnStartPrimeEventGame);
					}
				}
			}
			else
			{
				ShellManager.Instance.ShowNotEnoughEnergyDialog();
			}
		}
	}

	/// <summary>
	/// After a successful load, the round data is looked up again, and the game starts only when
	/// both it and the event config are found; a failed load ends here.
	/// </summary>
	public void OnOpponentDataLoaded(bool bSuccess)
	{
		if (bSuccess)
		{
			UserPrimeEventRoundData roundData = primeEvent.GetRoundDataFromIndex(primeEvent.RoundIndexForNextGame);
			if (roundData != null)
			{
				PrimeEventConfig config = AppManager.Instance.StorageManager.Configuration.PrimeEventsList.GetByID(primeEvent.PrimeEventID);
				if (config != null)
				{
					ShellManager.Instance.StartPrimeEventGame(roundData, config.EventEndDate, ShellManager.Instance.OnStartPrimeEventGame);
				}
			}
		}
	}



	private void AddEnergyPressed()
	{
		ShellManager.Instance.ShowAddEnergyDialog();
	}
	/// <summary>
	/// The threshold reward is tried first; the regular reward is collected only when that call
	/// returns false.
	/// </summary>
	private void CollectPressed()
	{
		if (!ShellManager.Instance.CollectPrimeEventThresholdRewardIfEarned(primeEvent))
		{
			ShellManager.Instance.CollectPrimeEventRewardIfEarned(primeEvent);
		}
	}
	
	public void CompeteNowPressed()
	{
		ShellManager.Instance.CompetePrimePressed();
	}

	public void CVAButtonAction()
	{
		AppManager.Instance.PlayVideoForItem( VideoRewardType.Energy, ShowCVAdsConfirm);
	}

	/// <summary>
	/// After a watched video, the confirm dialog is given RefillOneEnergy as its action.
	/// </summary>
	private void ShowCVAdsConfirm(bool bSuccess)
	{
		if (bSuccess)
			ShellManager.Instance.ShowCVAdsConfirm("Unit of Prime Event Energy", AppManager.Instance.StorageManager.UserData.EnergyData.RefillOneEnergy);
	}
}
