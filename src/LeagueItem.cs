/*
 * Renders one league row, either as an offer for a league type or as the live state of a league
 * the user belongs to. Set(string) reads only the league config and whether the user is waiting
 * for that type to start, while Set(LeagueData) and SetLeagueChatMainItem also store the league so
 * that Update keeps its countdown current. All three call SetCommonInfo first, then toggle the
 * status roots and one of the four highlight roots. Most inspector references are null-checked, so
 * a prefab may omit labels or roots it does not use.
 */
using UnityEngine;
using Zenmetor.Localization;

public class LeagueItem : MonoBehaviour {
	public UILabel TitleLabel;
	public UILabel PriceSoftLabel;
	public UILabel PriceHardLabel;
	public GameObject PriceHardRoot;
	public GameObject PriceSoftRoot;
	public UILabel Info1Label;
	public UILabel Info2Label;
	public UILabel Info3Label;
	public RewardItem[] RewardItems;
	public UILabel[] RewardLabels;
	
	public GameLeagueItem GameItem;
	public UILabel PlacedLabel;
	public UILabel TiebreakerLabel;
	public LeagueStandingItem StandingItem;
	public GameObject JoinRoot;
	public GameObject WaitingRoot;
	public UILabel WaitingLabel;
	public GameObject NextGameRoot;
	public GameObject WaitingForResultsRoot;
	public GameObject CollectRoot;
	public GameObject CompletedRoot;
	public GameObject WithdrawRoot;
	public UILabel StatusLabel;
	public GameObject RedHighlightRoot;
	public GameObject BlueHightlightRoot;
	public GameObject GreenHightlightRoot;
	public GameObject GreyHightlightRoot;
	
	/// <summary>
	/// Set by Set(LeagueData) and SetLeagueChatMainItem and cleared by Set(string); Update
	/// refreshes the countdown only while this is non-null.
	/// </summary>
	private LeagueData leagueData = null;
	
	/// <summary>
	/// Runs every frame for a league in progress or waiting for remaining results, so the countdown
	/// text and the blue or red highlight move as expiry nears without another Set call.
	/// </summary>
	public void Update() {
		if (leagueData != null) {
			if (leagueData.GetStatus() == ELeagueStatus.InProgress || leagueData.GetStatus() == ELeagueStatus.WaitingForRemainingResults) {
				UpdateTimeLeft(leagueData);
			}
		}
	}
		
	/// <summary>
	/// Shows a league type rather than a joined league. Clearing leagueData first stops Update from
	/// writing a countdown from a league shown earlier on this reused row into StatusLabel. Nothing
	/// changes when the id has no config.
	/// </summary>
	public void Set(string leagueTypeId) {
		leagueData = null;
		
		LeagueConfig leagueConfig = AppManager.Instance.StorageManager.Configuration.LeagueConfigs.GetByID(leagueTypeId);
		LeagueList leagueList = AppManager.Instance.StorageManager.UserData.LeagueList;
		
		if (leagueConfig != null) {
			SetCommonInfo(leagueConfig);
			SetGreyHighlight();
			
			// A price root is shown only for a fee above zero, so a free currency hides its row
			// even though its label still receives the text.
			if (PriceSoftRoot != null) {
				if (leagueConfig.EntryFeeSoftCurrency > 0) {
					PriceSoftRoot.SetActive(true);
				} else {
					PriceSoftRoot.SetActive(false);	
				}
			}
			if (PriceHardRoot != null) {
				if (leagueConfig.EntryFeeHardCurrency > 0) {
					PriceHardRoot.SetActive(true);
				} else {
					PriceHardRoot.SetActive(false);
				}
			}	
			if (PriceSoftLabel != null) {
				PriceSoftLabel.text = leagueConfig.EntryFeeSoftCurrency.ToString();
			}
			if (PriceHardLabel != null) {
				PriceHardLabel.text = leagueConfig.EntryFeeHardCurrency.ToString();
			}
			if (StatusLabel != null) {
				// Whole days come from the hour limit, and TimeLimitInDays is used only when the
				// hour limit is zero. For example, 72 hours gives 3 DAYS, 12 hours gives 0 days
				// and so reads 12 HOURS, and 0 hours with 5 days gives 5 DAYS.
				int days = (leagueConfig.TimeLimitInHours/24);
				if (leagueConfig.TimeLimitInHours == 0 && leagueConfig.TimeLimitInDays > 0) {
					days = leagueConfig.TimeLimitInDays;	
				}
				if (days > 0) {
					StatusLabel.text = string.Format(@Strings.GetString("TIME LIMIT: {0} DAYS"), days );
				} else {
					StatusLabel.text = string.Format(@Strings.GetString("TIME LIMIT: {0} HOURS"), leagueConfig.TimeLimitInHours );	
				}
			}
			
			// Show rewards
			if (RewardItems != null && RewardLabels != null) {
				// Each reward slot is paired by index with a label. A slot with no matching config
				// reward, or with an empty one, hides both, so a config may list fewer rewards
				// than the prefab has slots.
				for (int i=0; i < RewardItems.Length; i++) {
					if (leagueConfig.Rewards != null && leagueConfig.Rewards.Length > i && !RewardData.IsNullOrEmpty(leagueConfig.Rewards[i])) {
						RewardItems[i].gameObject.SetActive(true);
						RewardItems[i].Set(leagueConfig.Rewards[i]);
						RewardLabels[i].gameObject.SetActive(true);
					} else {
						RewardItems[i].gameObject.SetActive(false);
						RewardLabels[i].gameObject.SetActive(false);
					}
				}
			}
			
			// The progress roots describe joined leagues, so they are hidden for a row built from
			// a config alone.
			if (NextGameRoot != null) {
				NextGameRoot.SetActive(false);
			}
			if (WaitingForResultsRoot != null) {
				WaitingForResultsRoot.SetActive(false);
			}
			if (CompletedRoot != null) {
				CompletedRoot.SetActive(false);
			}
			if (CollectRoot != null) {
				CollectRoot.SetActive(false);
			}			
			
			// The join and waiting panels are exclusive: a pending league of this type swaps the
			// join button for the waiting message.
			if (leagueList.IsWaitingForLeagueWithTypeToStart(leagueTypeId)) {
				if (JoinRoot != null) {
					JoinRoot.SetActive(false);
				}
				if (WaitingRoot != null) {
					WaitingRoot.SetActive(true);
				}
				if (WaitingLabel != null) {
					WaitingLabel.text = SetWaitingForOthersText();
				}
			} else {
				if (JoinRoot != null) {
					JoinRoot.SetActive(true);
				}
				if (WaitingRoot != null) {
					WaitingRoot.SetActive(false);
				}
			}
		}
	}
	/// <summary>
	/// Shows a league the user belongs to, chosen by its status. The league is stored first so that
	/// Update can keep the countdown current. Each listed status turns on its own root among
	/// waiting, next game, waiting for results, collect and completed, and turns the others off. A
	/// status outside the switch changes only the common info and JoinRoot.
	/// </summary>
	public void Set(LeagueData leagueData) {
		this.leagueData = leagueData;
		
		if (leagueData != null) {
			
			LeagueConfig leagueConfig = AppManager.Instance.StorageManager.Configuration.LeagueConfigs.GetByID(leagueData.LeagueTypeId);
			
			if (leagueConfig != null) {
				SetCommonInfo(leagueConfig);
					
				if (JoinRoot != null) {
					JoinRoot.SetActive(false);
				}
					
				switch(leagueData.GetStatus()) {
					case ELeagueStatus.WaitingForOthersToJoin:
						SetGreyHighlight();
						if (WaitingRoot != null) {
							WaitingRoot.SetActive(true);
						}
						if (WaitingLabel != null) {
							WaitingLabel.text = SetWaitingForOthersText();
						}						
						if (NextGameRoot != null) {
							NextGameRoot.SetActive(false);
						}
						if (WaitingForResultsRoot != null) {
							WaitingForResultsRoot.SetActive(false);
						}
						if (CompletedRoot != null) {
							CompletedRoot.SetActive(false);
						}
						if (CollectRoot != null) {
							CollectRoot.SetActive(false);
						}
						if (WithdrawRoot != null) {
							// WithdrawRoot is set only in this state, and it is shown when the
							// league allows withdrawal.
							if (leagueData.IsWithdrawAllowed()) {
								WithdrawRoot.SetActive(true);
							} else {
								WithdrawRoot.SetActive(false);
							}
						}
						if (StatusLabel != null) {
							StatusLabel.text = Strings.GetString("PENDING...");
						}
						break;
					// The in-progress and waiting-for-results cases set no highlight themselves;
					// UpdateTimeLeft picks blue or red from the time remaining.
					case ELeagueStatus.InProgress:
						if (WaitingRoot != null) {
							WaitingRoot.SetActive(false);
						}
						if (NextGameRoot != null) {
							NextGameRoot.SetActive(true);
						}
						if (WaitingForResultsRoot != null) {
							WaitingForResultsRoot.SetActive(false);
						}
						if (CompletedRoot != null) {
							CompletedRoot.SetActive(false);
						}
						if (CollectRoot != null) {
							CollectRoot.SetActive(false);
						}
						if (GameItem != null) {
							GameItem.Set(leagueData.LeagueId, false);
						}
						UpdateTimeLeft(leagueData);
						break;
					case ELeagueStatus.WaitingForRemainingResults:
						if (WaitingRoot != null) {
							WaitingRoot.SetActive(false);
						}
						if (NextGameRoot != null) {
							NextGameRoot.SetActive(false);
						}
						if (WaitingForResultsRoot != null) {
							WaitingForResultsRoot.SetActive(true);
						}
						if (CompletedRoot != null) {
							CompletedRoot.SetActive(false);
						}
						if (CollectRoot != null) {
							CollectRoot.SetActive(false);
						}
						UpdateTimeLeft(leagueData);
						break;
					case ELeagueStatus.WaitingToCollectReward:
						SetGreenHighlight();
						if (WaitingRoot != null) {
							WaitingRoot.SetActive(false);
						}
						if (NextGameRoot != null) {
							NextGameRoot.SetActive(false);
						}
						if (WaitingForResultsRoot != null) {
							WaitingForResultsRoot.SetActive(false);
						}
						if (CompletedRoot != null) {
							CompletedRoot.SetActive(false);
						}
						if (CollectRoot != null) {
							CollectRoot.SetActive(true);
						}						 
						if (StatusLabel != null) {
							StatusLabel.text = Strings.GetString("COMPLETE");
						}
						break;
					case ELeagueStatus.Done:
						SetBlueHighlight();
						if (WaitingRoot != null) {
							WaitingRoot.SetActive(false);
						}
						if (NextGameRoot != null) {
							NextGameRoot.SetActive(false);
						}
						if (WaitingForResultsRoot != null) {
							WaitingForResultsRoot.SetActive(false);
						}
						if (CompletedRoot != null) {
							CompletedRoot.SetActive(true);
						}
						if (CollectRoot != null) {
							CollectRoot.SetActive(false);
						}				
						if (PlacedLabel != null) {
							// The standing is shown plus one, so a standing of 0 reads as #1 of
							// the player count.
							PlacedLabel.text = string.Format(Strings.GetString("YOU PLACED #{0} OF {1}"), (leagueData.GetUserStanding() + 1), leagueData.GetUsersInStartedLeague());
						}
						if (TiebreakerLabel != null) {
							if (leagueData.ShouldShowTiebreakerMessage()) {
								TiebreakerLabel.text = Strings.GetString("(TIEBREAKER: RUN DIFFERENTIAL)");
							} else {
								TiebreakerLabel.text = string.Empty;
							}
						}
						if (StandingItem != null) {
							StandingItem.Set(leagueData.GetScoreboardForCurrentUser(), false);
						}
						if (StatusLabel != null) {
							StatusLabel.text = Strings.GetString("COMPLETE");
						}
						break;
				}
			}
		}
	}
	
	/// <summary>
	/// Fills the header row of the league chat view. Unlike Set(LeagueData), it toggles no status
	/// roots or highlight directly and fills the standing row for every status. Only the
	/// in-progress and done statuses change the placement and status text.
	/// </summary>
	public void SetLeagueChatMainItem(LeagueData leagueData) {
		this.leagueData = leagueData;
		
		if (leagueData != null) {
			
			LeagueConfig leagueConfig = AppManager.Instance.StorageManager.Configuration.LeagueConfigs.GetByID(leagueData.LeagueTypeId);
			
			if (leagueConfig != null) {
				SetCommonInfo(leagueConfig);
					
				if (JoinRoot != null) {
					JoinRoot.SetActive(false);
				}
					
				switch(leagueData.GetStatus()) {
					case ELeagueStatus.InProgress:
						if (PlacedLabel != null) {
							PlacedLabel.text = string.Format(Strings.GetString("YOU ARE IN #{0} PLACE"), (leagueData.GetUserStanding() + 1));
						}
						UpdateTimeLeft(leagueData);
						break;
					case ELeagueStatus.Done:
						if (PlacedLabel != null) {
							PlacedLabel.text = string.Format(Strings.GetString("YOU PLACED #{0} OF {1}"), (leagueData.GetUserStanding() + 1), leagueData.GetUsersInStartedLeague());
						}
						if (TiebreakerLabel != null) {
							if (leagueData.ShouldShowTiebreakerMessage()) {
								TiebreakerLabel.text = Strings.GetString("(TIEBREAKER: POINT DIFFERENTIAL)");
							} else {
								TiebreakerLabel.text = string.Empty;
							}
						}
						if (StatusLabel != null) {
							StatusLabel.text = Strings.GetString("COMPLETE");
						}
						break;
				}
				
				if (StandingItem != null) {
					StandingItem.Set(leagueData.GetScoreboardForCurrentUser(), false);
				}
			}
		}
	}
	
	/// <summary>
	/// Fills the title and size labels that every mode shares, using the config name as a
	/// localisation key. With TotalUsers 6, the labels read 6 Player League, 10 Games (twice the
	/// five opponents) and 5 Home Games.
	/// </summary>
	private void SetCommonInfo(LeagueConfig leagueConfig) {
		if (TitleLabel != null) {
			TitleLabel.text = Zenmetor.Localization.Strings.GetString(leagueConfig.Name);
		}
		
		if (Info1Label != null) {
			Info1Label.text = string.Format(Strings.GetString("{0} Player League"), leagueConfig.TotalUsers);
		}
		
		if (Info2Label != null) {
			Info2Label.text = string.Format(Strings.GetString("{0} Games"), ((leagueConfig.TotalUsers - 1) * 2));
		}		
		
		if (Info3Label != null) {
			Info3Label.text = string.Format(Strings.GetString("{0} Home Games"), (leagueConfig.TotalUsers - 1));
		}		
	}
	
	/// <summary>
	/// The time remaining is the expiry minus the storage manager's current time. At zero or below,
	/// the status text is emptied instead of showing a negative span, and because Days is then
	/// below one the row turns red. A span of 1 day 2 hours stays blue, while 23 hours turns red.
	/// </summary>
	private void UpdateTimeLeft(LeagueData leagueData) {
		string timeLeftStr = string.Empty;
		
		System.TimeSpan diff = leagueData.ExpirationDateTime.Subtract(AppManager.Instance.StorageManager.CurrentDateTime());
		if (diff > System.TimeSpan.Zero) {
			timeLeftStr = string.Format(Strings.GetString("LEAGUE ENDS IN: {0}"), (StringUtils.GetTimeRemainingLabel(diff)));
		}
		
		if (StatusLabel != null) {
			StatusLabel.text = timeLeftStr;
		}
		
		if (diff.Days >= 1) {
			SetBlueHighlight();
		} else {
			SetRedHighlight();
		}
	}
	
	/// <summary>
	/// Each highlight method turns on its own root and turns off the other three, so at most one
	/// colour shows at a time.
	/// </summary>
	private void SetGreenHighlight() {
		if (RedHighlightRoot != null) {
			RedHighlightRoot.SetActive(false);
		}
		if (BlueHightlightRoot != null) {
			BlueHightlightRoot.SetActive(false);
		}
		if (GreenHightlightRoot != null) {
			GreenHightlightRoot.SetActive(true);
		}
		if (GreyHightlightRoot != null) {
			GreyHightlightRoot.SetActive(false);
		}
	}
	
	private void SetGreyHighlight() {
		if (RedHighlightRoot != null) {
			RedHighlightRoot.SetActive(false);
		}
		if (BlueHightlightRoot != null) {
			BlueHightlightRoot.SetActive(false);
		}
		if (GreenHightlightRoot != null) {
			GreenHightlightRoot.SetActive(false);
		}
		if (GreyHightlightRoot != null) {
			GreyHightlightRoot.SetActive(true);
		}		
	}
	
	private void SetRedHighlight() {
		if (RedHighlightRoot != null) {
			RedHighlightRoot.SetActive(true);
		}
		if (BlueHightlightRoot != null) {
			BlueHightlightRoot.SetActive(false);
		}
		if (GreenHightlightRoot != null) {
			GreenHightlightRoot.SetActive(false);
		}
		if (GreyHightlightRoot != null) {
			GreyHightlightRoot.SetActive(false);
		}		
	}
	
	private void SetBlueHighlight() {
		if (RedHighlightRoot != null) {
			RedHighlightRoot.SetActive(false);
		}
		if (BlueHightlightRoot != null) {
			BlueHightlightRoot.SetActive(true);
		}
		if (GreenHightlightRoot != null) {
			GreenHightlightRoot.SetActive(false);
		}
		if (GreyHightlightRoot != null) {
			GreyHightlightRoot.SetActive(false);
		}		
	}
	
	/// <summary>
	/// Builds the waiting message with the config withdraw window in the largest unit that fits.
	/// Each unit is a full truncated conversion of the seconds, not a remainder. So 172800 seconds
	/// gives 2 Days, 86400 gives 1 Day, 7200 gives 2 Hours and 3600 gives 1 Hour. 5400 has only one
	/// whole hour and falls through to 90 Minutes, and anything under 120 seconds gives 1 Minute.
	/// </summary>
	private string SetWaitingForOthersText() {
		string defaultString;
		int leagueWithdrawTimeSec = AppManager.Instance.StorageManager.Configuration.LeagueConfigs.WithdrawTimeSec;
		int days = leagueWithdrawTimeSec/(24*3600);
		int hours = leagueWithdrawTimeSec/3600;
		int minutes = leagueWithdrawTimeSec/60;
		if (days > 1) {
			defaultString = string.Format(Strings.GetString("{0} Days"), days);
		} else if (days == 1) {
			defaultString = Strings.GetString("1 Day");
		}  else if (hours > 1) {
			defaultString = string.Format(Strings.GetString("{0} Hours"), hours);
		} else if (minutes == 60) {
			defaultString = Strings.GetString("1 Hour");
		} else if (minutes > 1) {
			defaultString = string.Format(Strings.GetString("{0} Minutes"), minutes);
		} else {
			defaultString = Strings.GetString("1 Minute");
		}
		string str = string.Format(Strings.GetString("Waiting for opponents to join your league.  This could take up to {0}.  A push notification will be sent once the league is full and your first game is ready to play."), defaultString);
		return str;
	}
}
