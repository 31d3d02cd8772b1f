/*
 * Drives the competition features end to end through the shared Game helper: it opens menus, taps
 * buttons or sends messages, runs frames until the asynchronous server answer lands, then checks
 * results both locally and in what was saved. Tests that change the user's currencies, stats,
 * progression, spending data, energy or event dates capture the old values first and put them back
 * at the end, often in finally blocks. The rule tests build leagues and stat dictionaries by hand
 * and check the standings and formatting helpers directly.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The stats screens and the competitions: leagues, bracket tournaments, prime events, leaderboards, progression and playoffs, tiered-spender events.</summary>
public class CompeteTests
{
	/// <summary>A finished game's team and player stats are added to the user's and shown formatted on the stats screens.</summary>
	[Fact]
	public void StatsScreensShowTheFinishedGamesNumbers()
	{
		ShellManager shell = Game.OpenMenu();
		UserData u = Game.User;
		// The team and player stats are kept aside and nulled, so the finished game below is the
		// only source of the screens' numbers. The finally block puts the old objects back.
		Stats oldFor = u.ForTeamStats, oldAgainst = u.AgainstTeamStats;
		DictionaryOfStats oldPlayers = u.PlayerStats;
		int wins = u.UserStatData.OverallWins;
		try
		{
			u.ForTeamStats = null;
			u.AgainstTeamStats = null;
			u.PlayerStats = null;
			// A 5-3 finish against stats-rival, which the Games screen later shows as one win
			// against that rival.
			GameData game = Game.Finish(Game.NewGame(MatchType.RandomOpponent, "stats-rival"), 5, 3);
			string batter = u.RosterData.Catcher;
			TeamData mine = game.IsCurrentUserVisitingTeam() ? game.VisitingTeam : game.HomeTeam;
			// These fixed counts give known formatted values. 27 hits over 100 at-bats is .270. 14
			// outs make 4 innings and 2 outs, shown as 4.2. 2 earned runs times 27 over 14 outs is
			// 3.857, shown as 3.86. 5 strikeouts times 27 over 14 outs is 9.64, shown as 9.6. 100
			// at-bats over 3 home runs is 33.3.
			var counts = new Dictionary<EStats, int> { { EStats.AtBats, 100 }, { EStats.Hits, 27 }, { EStats.Doubles, 5 }, { EStats.Triples, 1 },
				{ EStats.HomeRuns, 3 }, { EStats.Walks, 10 }, { EStats.HitByPitches, 2 }, { EStats.SacrificeFlies, 3 }, { EStats.OutsPitched, 14 },
				{ EStats.EarnedRuns, 2 }, { EStats.PitchingStrikeouts, 5 }, { EStats.PitchingWalks, 2 }, { EStats.PitchingHitsAllowed, 4 } };
			foreach (var c in counts)
			{
				mine.TeamStats.Set(c.Key, c.Value);
			}
			// The catcher goes 2 for 4 (.500) and the first baseman 1 for 4 (.250). SP1 carries
			// the team's pitching, so his row repeats its 4.2 and 3.86.
			mine.PlayerStats.Set(batter, EStats.AtBats, 4);
			mine.PlayerStats.Set(batter, EStats.Hits, 2);
			mine.PlayerStats.Set(u.RosterData.FirstBase, EStats.AtBats, 4);
			mine.PlayerStats.Set(u.RosterData.FirstBase, EStats.Hits, 1);
			mine.PlayerStats.Set(u.RosterData.SP1, EStats.OutsPitched, 14);
			mine.PlayerStats.Set(u.RosterData.SP1, EStats.EarnedRuns, 2);

			// Merges the game's team and player stats into the user's totals, which the stats
			// screens read.
			AppManager.Instance.GameManager.UpdateAllUserTeamAndPlayerStatsForLocalUser(game);

			shell.StatsTeamPressed();
			Game.RunFrames(1);
			// Rows are keyed by their label text, keeping the first row when a label repeats, and
			// mapped to their first column's text.
			Dictionary<string, string> team = shell.statsTeamMenu.GetComponentsInChildren<StatsTeamRowItem>(true)
				.GroupBy(r => r.TextLabel.text).ToDictionary(g => g.Key, g => g.First().Col1Label.text);
			Assert.Equal(".270", team["AVG"]);
			Assert.Equal(".339", team["OBP"]);  // (27+10+2) / (100+10+2+3)
			Assert.Equal(".430", team["SLG"]);  // 43 total bases / 100
			// OPS is OBP plus SLG: .339 + .430 = .769.
			Assert.Equal(".769", team["OPS"]);
			Assert.Equal("4.2", team["IP"]);    // 14 outs
			Assert.Equal("3.86", team["ERA"]);
			Assert.Equal("1.50", team["WHIP"]); // 6 baserunners over 4 whole innings
			Assert.Equal("9.6", team["K/9"]);
			Assert.Equal("33.3", team["AB/HR"]);

			shell.StatsBattersPressed();
			// Only instantiated rows count, since Unity names copies made from a template with a
			// (Clone) suffix.
			Func<List<string>> cells = () => shell.statsBattersMenu.GetComponentsInChildren<StatsPlayersRightRowItem>()
				.Where(r => r.name.EndsWith("(Clone)")).Select(r => r.ValueLabel.text).ToList();
			Game.RunFrames(1);
			// The third cell is .500, the catcher's 2 for 4.
			Assert.Equal(new[] { "0", "4", ".500" }, cells().Take(3));
			// After the first sort the catcher's .500 leads; after the second, the first baseman's
			// .250 does.
			foreach (string firstAverage in new[] { ".500", ".250" })
			{
				shell.statsBattersMenu.gameObject.SendMessage("SetSortColumn", 2, SendMessageOptions.RequireReceiver);  // AVG, then again to turn the order
				Game.RunFrames(1);
				Assert.Equal(firstAverage, cells()[2]);
			}

			shell.StatsPitchersPressed();
			Game.RunFrames(1);
			List<string> row = shell.statsPitchersMenu.GetComponentsInChildren<StatsPlayersRightRowItem>(true).Select(r => r.ValueLabel.text).ToList();
			// row[1] and row[5] are SP1's innings pitched and ERA, the same 14 outs and 2 earned
			// runs as the team.
			Assert.Equal(new[] { "4.2", "3.86" }, new[] { row[1], row[5] });

			shell.StatsGamesPressed();
			Game.RunFrames(1);
			Dictionary<string, StatsRowItem> games = shell.statsGamesMenu.GetComponentsInChildren<StatsRowItem>(true)
				.Where(r => r.gameObject.name.EndsWith("(Clone)")).ToDictionary(r => r.TextLabel.text);
			// All-Time wins is the count from before the test plus this one game. The rival row
			// reads wins, losses, winning percentage and streak.
			Assert.Equal((wins + 1).ToString(), games["All-Time"].Col1Label.text);
			StatsRowItem rival = games["Rival stats-rival"];
			Assert.Equal(new[] { "1", "0", "1.000", "W-1" }, new[] { rival.Col1Label.text, rival.Col2Label.text, rival.Col3Label.text, rival.Col4Label.text });
		}
		finally
		{
			u.ForTeamStats = oldFor;
			u.AgainstTeamStats = oldAgainst;
			u.PlayerStats = oldPlayers;
		}
	}

	/// <summary>
	/// The user joins a league from its list (soft fee paid), three other players fill it, he plays his home games
	/// (each result saved to the league), the others post theirs, and he collects the first place reward.
	/// </summary>
	[Fact]
	public void LeagueJoinedFilledPlayedAndRewarded()
	{
		ShellManager shell = Game.OpenMenu();
		LeagueConfig config = Game.SM.Configuration.LeagueConfigs.GetByID("LEAGUE_GOLD_RUSH");
		long soft = Game.User.SoftCurrency, hard = Game.User.HardCurrency;
		// The entry fee is granted first, so once the join debits it the soft balance is back at
		// its starting value.
		Game.Answer<bool>(done => Game.SM.ApplyCurrencyDelta(ECurrencyType.SOFT, config.EntryFeeSoftCurrency, done));
		// IDs of the leagues already held, so the league() lambda can pick out the one new league
		// this join adds.
		HashSet<string> old = new HashSet<string>(Game.User.LeagueList.ToList().Select(l => l.LeagueId));

		shell.GoldLeaguesPressed();
		shell.leaguesGoldMenu.gameObject.SendMessage("JoinSoftPressed", config.ID, SendMessageOptions.RequireReceiver);
		Func<LeagueData> league = () => Game.User.LeagueList.ToList().SingleOrDefault(l => !old.Contains(l.LeagueId));
		Game.RunUntil(() => league() != null);
		Assert.Equal(soft, Game.User.SoftCurrency);
		Assert.Equal(ELeagueStatus.WaitingForOthersToJoin, league().GetStatus());

		// TotalUsers - 1 rivals, each a separate player, join the same league type and bucket
		// through requests sent as them. After the refresh the league is full and in progress.
		List<string> rivals = Enumerable.Range(1, config.TotalUsers - 1).Select(i => Game.OtherPlayer("league-rival-" + i)).ToList();
		foreach (string rival in rivals)
		{
			LeagueUserData member = new LeagueUserData { ID = rival, Name = "Rival", JoinedLeagueTime = DateTime.UtcNow.AddMinutes(1) };
			Assert.True(Game.SendAs(rival, new JoinLeagueRequest { UserId = rival, LeagueTypeId = config.ID, UserBucket = LeagueData.GetBucketForUser(),
				TotalUsers = config.TotalUsers, TimeLimitInHours = config.TimeLimitInHours, LeagueUserDataXML = member.ToXML() }));
		}
		Assert.True(Game.Answer<bool>(Game.SM.RefreshLeagues));
		Assert.Equal(ELeagueStatus.InProgress, league().GetStatus());

		List<GameData> played = new List<GameData>();
		foreach (string rival in rivals)
		{
			// Home opponents are expected in the order the rivals joined. Each created game must
			// be a league simulation tied to this league with the rival on the other team. A 4-1
			// finish updates the league info, and UpdateLeagueUserData saves it.
			Assert.Equal(rival, league().GetOpponentIDForUsersNextNewHomeGame());
			GameData game = Game.Answer<StartGameParams>(done => shell.CreateNextLeagueHomeGame(league().LeagueId, done)).GameData;
			played.Add(game);
			Assert.Equal(new[] { MatchType.LeagueSimulation.ToString(), league().LeagueId, rival },
				new[] { game.Matchup.ToString(), game.CompetitionID, game.IsCurrentUserVisitingTeam() ? game.HomeTeam.UserID : game.VisitingTeam.UserID });
			Assert.True(AppManager.Instance.GameManager.UpdateLeagueInfoAfterHomeGameCompletedByLocalUser(Game.Finish(game, 4, 1)));
			Assert.True(Game.Answer<bool>(done => Game.SM.UpdateLeagueUserData(league(), done)));
		}
		Assert.True(Game.Answer<bool>(Game.SM.RefreshLeagues));
		Assert.Equal(ELeagueStatus.WaitingForRemainingResults, league().GetStatus());
		Assert.Equal(3, league().GetHomeGamesAlreadyPlayedForLocalUser());

		foreach (string rival in rivals)
		{
			LeagueUserData member = league().GetLeagueUserDataForID(rival);
			// Each rival loses every home game 2-3, to the user and to the other rivals alike.
			// Together with his own home wins, the user wins every game and finishes first:
			// standing 0, counted from zero.
			member.LeagueGameProgressionDataList = league().LeagueUserDataDictionary.Keys.Where(id => id != rival)
				.Select(id => new LeagueGameProgressionData { GameID = rival + id, OpponentId = id, UserFinalScore = 2, OpponentFinalScore = 3 }).ToList();
			Assert.True(Game.SendAs(rival, new UpdateLeagueUserDataRequest { LeagueId = league().LeagueId, LeagueUserDataXML = member.ToXML() }));
		}
		Assert.True(Game.Answer<bool>(Game.SM.RefreshLeagues));
		Assert.Equal(ELeagueStatus.WaitingToCollectReward, league().GetStatus());
		Assert.Equal(0, league().GetUserStanding());

		// Collecting pays the first-place reward's hard currency; the wait covers both the
		// collected flag and the new balance.
		shell.CollectLeagueReward(league());
		Game.RunUntil(() => league().IsRewardCollected() && Game.User.HardCurrency == hard + config.Rewards[0].HardCurrency);
		Assert.Equal(ELeagueStatus.Done, league().GetStatus());
		Game.Leave(played);
		Game.SetCurrencies(soft, hard);
	}

	/// <summary>
	/// The user joins a bracket tournament from its menu (entry fee paid, one opponent a round), wins every round's
	/// game, and collects the tournament's rewards.
	/// </summary>
	[Fact]
	public void BracketTournamentJoinedWonAndRewarded()
	{
		ShellManager shell = Game.OpenMenu();
		BracketTournament cup = Game.SM.Configuration.BracketTournaments.GetByID("T_ROOKIE_CUP");
		long soft = Game.User.SoftCurrency, hard = Game.User.HardCurrency;
		// The fee is granted in advance, so the soft balance after joining equals the start.
		Game.Answer<bool>(done => Game.SM.ApplyCurrencyDelta(ECurrencyType.SOFT, cup.EntryFeeAmount, done));
		// A bracket left from an earlier run is marked as having had its post-tournament menu
		// dismissed, and the tournaments menu is rebuilt before the join.
		if (Game.User.BracketTournamentData != null)
		{
			Game.User.BracketTournamentData.PostTourneyMenuDismissed = true;
			shell.RefreshCompeteTournamentsMenu();
		}

		shell.CompeteTournamentsPressed();
		Game.RunFrames(1);
		// Taps the join action of the item whose label matches the cup's name; items without a
		// label are skipped.
		Game.Tap(shell.competeTournamentsMenu.GetComponentsInChildren<SinglePlayerTournamentItem>().First(i => i.TournamentLabel != null && i.TournamentLabel.text == cup.Name).JoinAction);
		Game.RunUntil(() => Game.User.SoftCurrency == soft && Game.User.BracketTournamentData.BracketTournamentId == cup.ID);
		BracketTournamentData bracket = Game.User.BracketTournamentData;
		Assert.False(bracket.Complete);

		List<GameData> played = new List<GameData>();
		// One game per round, each won 3-2 against the round's opponent, who plays as the
		// visitors. Each round must record exactly one win. The loop ends when the reward can be
		// collected, with RoundIndex one past the last round.
		while (!bracket.CanCollectRewardNow)
		{
			BracketTournamentRoundData round = bracket.GetRoundDataFromIndex(bracket.RoundIndex);
			GameData game = Game.Answer<GameData>(done => shell.StartBracketTournamentGame(round, done));
			played.Add(game);
			Assert.Equal(new[] { MatchType.TournamentSimulation.ToString(), round.OpponentId, round.GameID },
				new[] { game.Matchup.ToString(), game.VisitingTeam.UserID, game.ID });
			Assert.True(AppManager.Instance.GameManager.UpdateBracketTournamentInfoForLocalUser(Game.Finish(game, 3, 2)));
			Assert.Equal(1, round.Wins);
		}
		Assert.Equal(bracket.Rounds.Count, bracket.RoundIndex);

		// A failed collection maps to an empty array, which cannot equal the cup's rewards.
		RewardData[] rewarded = Game.Answer<RewardData[]>(done => bracket.CollectRewards((ok, rewards) => done(ok ? rewards : new RewardData[0])));
		Assert.Equal(cup.Rewards, rewarded);
		Assert.Equal(hard + cup.Rewards[0].HardCurrency, Game.User.HardCurrency);
		Assert.True(bracket.Complete);
		Game.Leave(played);
		Game.SetCurrencies(soft, hard);
	}

	/// <summary>
	/// In a running prime event the user starts a game from the event's item (one energy spent, opponents fetched),
	/// wins it (streak score), sends the score to the event leaderboard and reads his rank back, then collects the
	/// first point-threshold reward once his score reaches it.
	/// </summary>
	[Fact]
	public void PrimeEventGameWonScoredAndThresholdRewarded()
	{
		ShellManager shell = Game.OpenMenu();
		UserPrimeEventData prime = Game.User.PrimeEventData;
		// UpdateActiveEvent may replace the user's prime event data, so it is read again
		// afterwards.
		Assert.True(Game.Answer<bool>(done => prime.UpdateActiveEvent(done)));
		prime = Game.User.PrimeEventData;
		Assert.Equal(PrimeEventState.Started, prime.State);
		PrimeEventsList events = Game.SM.Configuration.PrimeEventsList;
		// One energy is refilled so a game can start; starting it must spend exactly one.
		Game.User.EnergyData.RefillOneEnergy();
		int energy = Game.User.EnergyData.GetCurrentEnergy();
		int score = prime.Score;

		shell.CompetePrimePressed();
		// StartGamePressed on the last event item loads the gameplay scene, and the shell is
		// fetched again once the game is active.
		shell.competePrimeMenu.GetComponentsInChildren<PrimeEventItem>().Last().SendMessage("StartGamePressed", SendMessageOptions.RequireReceiver);
		GameData game = null;
		Game.RunUntil(() => Application.loadedLevelName == Loading.GAMEPLAY_SCENE && (game = AppManager.Instance.ActiveGame) != null);
		shell = Game.OpenMenu();
		Assert.Equal(MatchType.PrimeEventSimulation, game.Matchup);
		Assert.Equal(energy - 1, Game.User.EnergyData.GetCurrentEnergy());
		// The game's ID is the ID of the round the next game is set to play.
		Assert.Equal(prime.GetRoundDataFromIndex(prime.RoundIndexForNextGame).GameID, game.ID);

		int streak = prime.OverallWinStreakIndex;
		// A 5-0 win extends the streak by one and adds the score for that streak length. The score
		// sent to the event board comes back as the user's own entry.
		Assert.True(AppManager.Instance.GameManager.UpdatePrimeEventInfoAfterGameCompleted(Game.Finish(game, 5, 0)));
		Game.Leave(new[] { game });
		Assert.Equal(streak + 1, prime.OverallWinStreakIndex);
		Assert.Equal(score + events.GetScoreForWinningStreakLen(streak + 1), prime.Score);
		Assert.True(Game.Answer<bool>(done => Game.SM.SetEventLeaderboardEntry(prime.PrimeEventID, prime.Score, done)));
		LeaderboardData board = Game.Answer<LeaderboardData>(done => Game.SM.GetEventLeaderboardEntries(prime, (data, entries) => done(entries)));
		Assert.Equal(prime.Score, board.me.value);

		// For the next uncollected threshold, one point short earns nothing and exactly its points
		// does. Once it is collected, the same call finds nothing more to pay.
		int next = prime.LastCollectedPointThresholdRewardIndex + 1;
		PrimeEventThreshold threshold = events.GetByID(prime.PrimeEventID).PointThresholdsAndRewards.GetThresholdForIndex(next);
		prime.Score = threshold.Points - 1;
		Assert.False(shell.CollectPrimeEventThresholdRewardIfEarned(prime));
		prime.Score = threshold.Points;
		long soft = Game.User.SoftCurrency, hard = Game.User.HardCurrency;
		Assert.True(shell.CollectPrimeEventThresholdRewardIfEarned(prime));
		Game.RunUntil(() => prime.LastCollectedPointThresholdRewardIndex == next);
		Assert.Equal(soft + threshold.Items.Sum(r => r.SoftCurrency), Game.User.SoftCurrency);
		Assert.Equal(hard + threshold.Items.Sum(r => r.HardCurrency), Game.User.HardCurrency);
		Assert.False(shell.CollectPrimeEventThresholdRewardIfEarned(prime));
		Game.SetCurrencies(soft, hard);
	}

	/// <summary>A prime event game whose start comes back once the energy is gone shows the no-energy dialog and spends nothing.</summary>
	[Fact]
	public void PrimeEventGameStartedWithNoEnergyLeftShowsTheEnergyDialog()
	{
		ShellManager shell = Game.OpenMenu();
		UserEnergyData energy = Game.User.EnergyData;
		int level = energy.EnergyLevel;
		DateTime time = energy.EnergyTime;
		GameData game = Game.NewGame(MatchType.PrimeEventSimulation, "prime-rival");
		try
		{
			// All current energy is used up, so the start fails: one more no-energy dialog is
			// shown and energy stays at 0.
			energy.UseEnergy(energy.GetCurrentEnergy());
			int dialogs = Game.Shown<DialogNotEnoughEnergy>();
			shell.OnStartPrimeEventGame(game);
			Assert.Equal(dialogs + 1, Game.Shown<DialogNotEnoughEnergy>());
			Assert.Equal(0, energy.GetCurrentEnergy());
		}
		finally
		{
			// Energy level and time are written back directly rather than refilled.
			energy.EnergyLevel = level;
			energy.EnergyTime = time;
			Game.Leave(game);
		}
	}

	/// <summary>
	/// The hits and runs of the user's half-inning go to the leaderboards and show on the daily leaders screen;
	/// the user's first place on yesterday's hits board earns its reward, collected once from the prior standings;
	/// the All-Time tab opens the overall boards.
	/// </summary>
	[Fact]
	public void LeaderboardsShowTheUsersHitsAndPayThePriorStandings()
	{
		ShellManager shell = Game.OpenMenu();
		LeadersScreen leaders = (LeadersScreen)shell.leadersScreen;
		LeaderboardData today = Game.Answer<LeaderboardData>(done => Game.SM.GetLeaderboardEntries(ELeaderboardType.Runs, ELeaderboardScope.Daily, ELeaderboardRecency.Current, done));
		// The user's daily runs so far, or 0 when he has no entry.
		int runs = today.me != null ? today.me.value : 0;

		// The private static half-inning hook is called by reflection with a 3-hit, 2-run inning
		// batted by the user. The Runs tab must then show the old total plus 2, ranked #1.
		typeof(GameplayManager).GetMethod("UpdateLeaderboardEntriesForUserRunsAndHits", BindingFlags.NonPublic | BindingFlags.Static)
			.Invoke(null, new object[] { new InningLogEntry { BattingTeamID = Game.User.ID, HitsCount = 3, RunsCount = 2 } });
		shell.CompeteDailyPressed();
		Game.Tap(leaders.ShowRuns);
		Game.RunUntil(() => leaders.Score.text == (runs + 2) + " Runs");
		Assert.Equal("#1", leaders.Rank.text);

		// Yesterday's daily hits board is named with the UTC date in M/d/yyyy format under the
		// invariant culture. 7 hits are put there for the user so that he holds first place.
		string yesterday = "Hits_DAILY_" + DateTime.UtcNow.AddDays(-1).ToString("M/d/yyyy", CultureInfo.InvariantCulture);
		Game.AddToBoard(yesterday, Game.User.ID, 7);
		long soft = Game.User.SoftCurrency, hard = Game.User.HardCurrency;
		Game.Tap(leaders.ShowHits);
		Game.Tap(leaders.ShowPriorStandings);
		DialogYourPriorLeaders prior = null;
		Game.RunUntil(() => (prior = Game.Dialog<DialogYourPriorLeaders>()) != null);
		Assert.Equal(new[] { "#1", "7 Hits" }, new[] { prior.YourRank.text, prior.YourScore.text });
		Assert.True(prior.CollectButton.activeSelf);
		Game.Tap(prior.CollectAction);
		Game.RunUntil(() => Game.User.HardCurrency > hard && Game.User.LeaderboardRewardsClaimed.RewardIsClaimed(yesterday));
		// First place on that board pays 20 hard currency, and the saved claimed-rewards attribute
		// records the claim by board name.
		Assert.Equal(hard + 20, Game.User.HardCurrency);
		Assert.Contains(yesterday, (string)Game.Saved(ETelbeToPlayerAttributeKey.LeaderboardRewardsClaimed));
		// The All-Time tab is tapped, and frames run until the global overall title shows.
		Game.Tap(shell.CompeteAllTimePressed);
		Game.RunUntil(() => leaders.StandingsTitleLabel.text.StartsWith("GLOBAL OVERALL "));
		Game.SetCurrencies(soft, hard);
	}

	/// <summary>
	/// Enough division wins put the user in the playoffs; the main menu then offers the playoff game against the
	/// division's playoff roster, and winning the playoffs promotes him a division, saved with his progression.
	/// </summary>
	[Fact]
	public void PlayoffsReachedThenWonPromoteTheUser()
	{
		ShellManager shell = Game.OpenMenu();
		UserData u = Game.User;
		// The progression data is kept as XML. The finally block restores it and saves it to the
		// server again.
		string progression = u.UserProgressionData.ToXML();
		bool tutorial = u.UserStatData.HasTriedTutorial;
		try
		{
			u.UserStatData.HasTriedTutorial = true;
			int rank = u.UserProgressionData.DivisionRank;
			ProgressionDivision division = Game.SM.Configuration.ProgressionDivisions.getByRank(rank);
			// Each 4-2 win against a season rival adds a division win; the user must not be in the
			// playoffs before the last needed win.
			for (int i = u.UserProgressionData.DivisionWins; i < division.WinsToReachPlayoffs; i++)
			{
				Assert.False(u.UserProgressionData.CurrentlyInPlayoffs);
				Assert.True(AppManager.Instance.GameManager.UpdateProgressionInfoForLocalUser(Game.Finish(Game.NewGame(MatchType.RandomOpponent, "season-rival"), 4, 2)));
			}
			Assert.True(u.UserProgressionData.CurrentlyInPlayoffs && u.UserProgressionData.JustMadePlayoffs);

			shell.RefreshMainMenu();
			StartPlayoffItem start = null;
			// The main menu is refreshed and polled until a StartPlayoffItem appears.
			Game.RunUntil(() => (start = shell.mainMenu.GetComponentsInChildren<StartPlayoffItem>().LastOrDefault()) != null);
			start.ButtonAction();
			GameData game = null;
			Game.RunUntil(() => Application.loadedLevelName == Loading.GAMEPLAY_SCENE && (game = AppManager.Instance.ActiveGame) != null);
			shell = Game.OpenMenu();
			Assert.Equal(MatchType.PlayoffSimulation, game.Matchup);
			// The playoff opponent is the playoff roster for the user's division rank, playing as
			// visitors.
			Assert.Equal(Game.SM.Configuration.PlayoffRosters.getByRank(rank).ID, game.VisitingTeam.UserID);

			// The same playoff game is finished WinsToCompletePlayoffs times, each a 6-1 win. That
			// completes the playoffs: the rank goes up one and division wins start over at 0.
			for (int i = 0; i < division.WinsToCompletePlayoffs; i++)
			{
				Assert.True(AppManager.Instance.GameManager.UpdateProgressionInfoForLocalUser(Game.Finish(game, 6, 1)));
			}
			Game.Leave(new[] { game });
			Assert.Equal(rank + 1, u.UserProgressionData.DivisionRank);
			Assert.True(u.UserProgressionData.JustWonPlayoffsAndGotPromoted && !u.UserProgressionData.CurrentlyInPlayoffs);
			Assert.Equal(0, u.UserProgressionData.DivisionWins);
			Assert.True(Game.Answer<bool>(Game.SM.SaveUserProgressionData));
			Assert.Equal(rank + 1, Game.Saved<UserProgressionData>(ETelbeToPlayerAttributeKey.UserProgressionData).DivisionRank);
		}
		finally
		{
			u.UserProgressionData = Serializable<UserProgressionData>.FromXML(progression);
			u.UserStatData.HasTriedTutorial = tutorial;
			Game.Answer<bool>(Game.SM.SaveUserProgressionData);
		}
	}

	/// <summary>
	/// Hard currency spent during the running fan-rewards event counts toward its tiers (saved with the user), the
	/// tier reached unlocks, and collecting pays the unlocked tiers' rewards one at a time.
	/// </summary>
	[Fact]
	public void HardCurrencySpentUnlocksFanRewardTiersThenCollected()
	{
		Game.OpenMenu();
		TieredSpenderEvent fanEvent = Game.SM.Configuration.TieredSpenderEvents.GetActiveForRightNow();
		UserTieredSpendingEventData fan = Game.User.UserTieredSpendingData.GetActiveForRightNow();
		int spent = fan != null ? fan.CurrencySpent : 0;
		// Picks the first tier, leaving out the last (Range stops at total - 1), whose gold needed
		// is above what is already spent. cost is the gold still missing for it.
		int next = Enumerable.Range(0, fanEvent.GetTotalTiers() - 1).First(i => fanEvent.GetTierByIndex(i).GoldNeededForReward > spent);
		int cost = fanEvent.GetTierByIndex(next).GoldNeededForReward - spent;
		long soft = Game.User.SoftCurrency, hard = Game.User.HardCurrency;

		// A positive delta adds gold and does not count as spending. The negative delta that
		// follows is the spend: it brings CurrencySpent exactly to the tier's threshold and
		// unlocks it.
		Assert.True(Game.Answer<bool>(done => Game.SM.ApplyCurrencyDelta(ECurrencyType.HARD, cost, done)));
		Assert.Equal(spent, Game.User.UserTieredSpendingData.GetActiveForRightNow()?.CurrencySpent ?? 0);
		Assert.True(Game.Answer<bool>(done => Game.SM.ApplyCurrencyDelta(ECurrencyType.HARD, -cost, done)));
		fan = Game.User.UserTieredSpendingData.GetActiveForRightNow();
		Assert.Equal(new[] { spent + cost, next }, new[] { fan.CurrencySpent, fan.iHighestThresholdUnlocked });
		// Waits until the server's saved spending data holds the new total.
		Game.RunUntil(() => Game.Saved<UserTieredSpendingData>(ETelbeToPlayerAttributeKey.SaveUserTieredSpendingData)
			.GetByID(fan.EventID).CurrencySpent == spent + cost);

		int collected = fan.iHighestThresholdCollected;
		long softPaid = 0;
		// Each CollectRewards call pays one tier, the one after the last collected, until the
		// unlocked tier is reached. The soft currency paid is summed to check the balance.
		while (fan.iHighestThresholdCollected < next)
		{
			RewardData[] paid = Game.Answer<RewardData[]>(done => fan.CollectRewards((ok, rewards) => done(ok ? rewards : new RewardData[0])));
			Assert.Equal(fanEvent.GetRewardsForTier(++collected), paid);
			softPaid += paid.Sum(r => r.SoftCurrency);
		}
		Assert.Equal(soft + softPaid, Game.User.SoftCurrency);
		RewardData[] none = null;
		// With nothing left to collect the answer is empty; a failure is mapped to empty as well.
		fan.CollectRewards((ok, rewards) => none = ok ? rewards : new RewardData[0]);
		Assert.Empty(none);
		Game.SetCurrencies(soft, hard);
	}

	/// <summary>Stats rules: the stat formats' zero and edge cases, and the milestone and games-back steps.</summary>
	[Fact]
	public void StatFormatsKeepTheirEdgeRules()
	{
		Game.Boot();
		DictionaryOfStats pitchers = new DictionaryOfStats();
		pitchers.Set("a", EStats.OutsPitched, 5);
		pitchers.Set("a", EStats.PitchingHitsAllowed, 4);
		pitchers.Set("b", EStats.OutsPitched, 2);
		pitchers.Set("b", EStats.PitchingWalks, 1);
		pitchers.Set("c", EStats.PitchingWalks, 1);
		// Worked values: 10 outs is 3 innings and 1 out, so 3.1. An ERA with runs but 0 outs is
		// capped at 99.99. WHIP counts whole innings only, so a (5 outs, 4 hits) is 4 over 1,
		// 4.00; b (2 outs) shows 0.00; c (no outs) shows 99.99. Steals 3 of 4 are 75 and saves 2
		// of 3 are 67. Games back halves the gap, 5 to 2.5 and 6 to 3, and equal values show -. A
		// streak of -3 shows L-3.
		Assert.Equal(new[] { ".000", "1.000", ".333", "3.1", "99.99", "0.00", "27.0", "0.0", "0.00", "4.00", "0.00", "99.99",
				"0", "100", "75", "67", "0.0", "-", "2.5", "3", "L-3", "-" },
			new[] { BaseballStatFormat.CalculateBattingAverage(0, 0), BaseballStatFormat.CalculateBattingAverage(3, 3), BaseballStatFormat.CalculateBattingAverage(1, 3),
				BaseballStatFormat.CalculateInningsPitched(10), BaseballStatFormat.CalculateEarnedRunAverage(1, 0), BaseballStatFormat.CalculateEarnedRunAverage(0, 0),
				BaseballStatFormat.CalculateStrikeoutsPer9InningsPitched(2, 0), BaseballStatFormat.CalculateStrikeoutsPer9InningsPitched(0, 0),
				BaseballStatFormat.CalculateStrikeoutToWalkRatio(4, 0), BaseballStatFormat.CalculateWhipForPlayer("a", pitchers),
				BaseballStatFormat.CalculateWhipForPlayer("b", pitchers), BaseballStatFormat.CalculateWhipForPlayer("c", pitchers),
				BaseballStatFormat.CalculateStolenBasePercentage(0, 0), BaseballStatFormat.CalculateStolenBasePercentage(3, 0),
				BaseballStatFormat.CalculateStolenBasePercentage(3, 1), BaseballStatFormat.CalculateSavePercentage(2, 1),
				BaseballStatFormat.GetFormattedPlayerStat("a", EStats.AtBatsPerHR, pitchers), BaseballStatFormat.GetGamesBack(2, 2),
				BaseballStatFormat.GetGamesBack(2, 7), BaseballStatFormat.GetGamesBack(2, 8), BaseballStatFormat.GetStreak(-3), BaseballStatFormat.GetStreak(0) });
		// Milestones are the next level above the season total: 4 home runs give 5, 4 hits 10, 5
		// RBIs 10, 50 hits 60, 51 hits 75, and exactly 75 hits 100.
		Assert.Equal(new[] { 5, 10, 10, 60, 75, 100 }, new[] { BaseballStatFormat.GetAppropriateMilestoneLevelForSeasonTotalInStat(4, EStats.HomeRuns),
			BaseballStatFormat.GetAppropriateMilestoneLevelForSeasonTotalInStat(4, EStats.Hits), BaseballStatFormat.GetAppropriateMilestoneLevelForSeasonTotalInStat(5, EStats.RBIs),
			BaseballStatFormat.GetAppropriateMilestoneLevelForSeasonTotalInStat(50, EStats.Hits), BaseballStatFormat.GetAppropriateMilestoneLevelForSeasonTotalInStat(51, EStats.Hits),
			BaseballStatFormat.GetAppropriateMilestoneLevelForSeasonTotalInStat(75, EStats.Hits) });
	}

	/// <summary>
	/// League rules: standings by games over .500 then run differential (a level score goes to the home team), games back,
	/// the tiebreak notice, rewards by place, status from the home games played and the expiry, and when a member may withdraw.
	/// </summary>
	[Fact]
	public void LeagueStandingsStatusAndWithdrawRules()
	{
		Game.Boot();
		string me = Game.User.ID;
		DateTime now = Game.SM.CurrentDateTime();
		// A started four-member league built by hand, expiring in an hour, with members joining a
		// minute apart in this order.
		LeagueData league = new LeagueData { LeagueId = "rules", LeagueTypeId = "LEAGUE_GOLD_RUSH", LeagueStarted = true, ExpirationDateTime = now.AddHours(1) };
		string[] members = { me, "b", "c", "d" };
		for (int i = 0; i < members.Length; i++)
		{
			league.LeagueUserDataDictionary[members[i]] = new LeagueUserData { ID = members[i], Name = members[i], JoinedLeagueTime = now.AddMinutes(i) };
		}
		// home(host, visitor, hostRuns, visitorRuns) adds a game to the host's list.
		Action<string, string, int, int> home = (host, visitor, hostRuns, visitorRuns) => league.LeagueUserDataDictionary[host].LeagueGameProgressionDataList
			.Add(new LeagueGameProgressionData { GameID = host + visitor, OpponentId = visitor, UserFinalScore = hostRuns, OpponentFinalScore = visitorRuns });
		home(me, "b", 3, 3);
		home(me, "c", 1, 2);
		home("b", me, 5, 1);
		home("c", "d", 2, 0);

		// Records: c 2-0; b 1-1; d 0-1; the user 1-2, because the 3-3 at his home counts as his
		// win. d and the user are both one game under .500. Run differential breaks the tie: d is
		// -2, and the user, 5 for and 10 against, is -5. Games back are 1 for b and 1.5 for both d
		// and the user.
		List<LeagueScoreboardUser> standings = league.GetScoreboardData();
		Assert.Equal(new[] { "c", "b", "d", me }, standings.Select(r => r.ID));
		Assert.Equal(new[] { "1.000", ".500", ".000", ".333" }, standings.Select(r => r.PctToDisplay));
		Assert.Equal(new[] { "-", "1", "1.5", "1.5" }, standings.Select(r => r.GamesBack));
		Assert.Equal(3, league.GetUserStanding());
		// The tie between d and the user is what turns on the tiebreak notice.
		Assert.True(league.ShouldShowTiebreakerMessage());
		LeagueConfig config = Game.SM.Configuration.LeagueConfigs.GetByID(league.LeagueTypeId);
		// First place, c, gets the first reward; the user, in last place, gets none.
		Assert.Same(config.Rewards[0], league.GetRewardForUser("c"));
		Assert.Null(league.GetRewardForUser(me));
		// The user has hosted b and c, so d is left.
		Assert.Equal("d", league.GetOpponentIDForUsersNextNewHomeGame());
		Assert.Equal(ELeagueStatus.InProgress, league.GetStatus());
		// Once past its expiry the league counts as complete and its status is Done.
		league.ExpirationDateTime = now.AddMinutes(-1);
		Assert.True(league.IsLeagueComplete());
		Assert.Equal(ELeagueStatus.Done, league.GetStatus());

		// An unstarted league waits for members. Withdrawal opens only once WithdrawTimeSec has
		// passed since the user joined.
		league.LeagueStarted = false;
		Assert.Equal(ELeagueStatus.WaitingForOthersToJoin, league.GetStatus());
		Assert.False(league.IsWithdrawAllowed());
		league.LeagueUserDataDictionary[me].JoinedLeagueTime = now.AddSeconds(-Game.SM.Configuration.LeagueConfigs.WithdrawTimeSec);
		Assert.True(league.IsWithdrawAllowed());
	}

	/// <summary>Withdrawing from a league still filling up (from the leagues in progress) leaves it on the server and refunds the fee, once.</summary>
	[Fact]
	public void LeagueWithdrawnWhileFillingRefundsTheFee()
	{
		ShellManager shell = Game.OpenMenu();
		LeagueConfig config = Game.SM.Configuration.LeagueConfigs.GetByID("LEAGUE_MYSTERY_BOX");
		long soft = Game.User.SoftCurrency, hard = Game.User.HardCurrency;
		Game.Answer<bool>(done => Game.SM.ApplyCurrencyDelta(ECurrencyType.SOFT, config.EntryFeeSoftCurrency, done));
		// Joined directly through the storage manager, with the fee granted in advance so the soft
		// balance ends where it began.
		Assert.True(Game.Answer<bool>(done => Game.SM.JoinLeague(config.ID, ECurrencyType.SOFT, LeagueData.GetBucketForUser(), done)));
		LeagueData league = Game.User.LeagueList.ToList().Single(l => l.LeagueTypeId == config.ID);
		Assert.Equal(soft, Game.User.SoftCurrency);

		shell.CompeteLeaguesPressed();
		// WithdrawPressed on the in-progress menu removes the league and refunds the soft entry
		// fee.
		shell.leaguesInProgressMenu.gameObject.SendMessage("WithdrawPressed", league, SendMessageOptions.RequireReceiver);
		Game.RunUntil(() => Game.User.LeagueList.Get(league.LeagueId) == null && Game.User.SoftCurrency == soft + config.EntryFeeSoftCurrency);
		// Leaving again: the server refuses, and nothing is refunded twice.
		Assert.False(Game.Answer<bool>(done => Game.SM.RemoveFromLeague(league, done)));
		// Frames run so that any late second refund would show up in the balance.
		Game.RunFrames(5);
		Assert.Equal(soft + config.EntryFeeSoftCurrency, Game.User.SoftCurrency);
		Game.SetCurrencies(soft, hard);
	}

	/// <summary>Tournament rules: a loss ends the bracket at that round, and an ended bracket without a won final has no reward to collect.</summary>
	[Fact]
	public void BracketTournamentEndsAtTheFirstLossWithoutReward()
	{
		ShellManager shell = Game.OpenMenu();
		BracketTournament cup = Game.SM.Configuration.BracketTournaments.GetByID("T_ROOKIE_CUP");
		long soft = Game.User.SoftCurrency, hard = Game.User.HardCurrency;
		Game.Answer<bool>(done => Game.SM.ApplyCurrencyDelta(ECurrencyType.SOFT, cup.EntryFeeAmount, done));
		// Entered directly; the fee granted in advance again leaves the soft balance unchanged.
		Assert.True(Game.Answer<bool>(done => Game.SM.StartSinglePlayerTournament(cup, done)));
		BracketTournamentData bracket = Game.User.BracketTournamentData;
		Assert.Equal(soft, Game.User.SoftCurrency);

		List<GameData> played = new List<GameData>();
		// Round 0 is won 2-1 and round 1 lost 0-1. The loss completes the bracket at round 1,
		// which records one loss and the 0-1 score.
		foreach (int userRuns in new[] { 2, 0 })
		{
			GameData game = Game.Answer<GameData>(done => shell.StartBracketTournamentGame(bracket.GetRoundDataFromIndex(bracket.RoundIndex), done));
			played.Add(game);
			AppManager.Instance.GameManager.UpdateBracketTournamentInfoForLocalUser(Game.Finish(game, userRuns, 1));
		}
		Game.Leave(played);
		Assert.True(bracket.Complete && !bracket.CanCollectRewardNow);
		Assert.Equal(1, bracket.RoundIndex);
		Assert.Equal(new[] { 1, 0, 1 }, new[] { bracket.GetRoundDataFromIndex(1).Losses, bracket.GetRoundDataFromIndex(1).FinalScoreUserMostRecentGame, bracket.GetRoundDataFromIndex(1).FinalScoreOpponentMostRecentGame });
		bool? collected = null;
		// The collection must report neither success nor any rewards.
		bracket.CollectRewards((ok, rewards) => collected = ok || rewards != null);
		Assert.False(collected);
		Game.SetCurrencies(soft, hard);
	}

	/// <summary>Tournament rules: an entry fee the user cannot pay answers the entry as failed and charges nothing.</summary>
	[Fact]
	public void BracketTournamentEntryTheUserCannotPayIsRefused()
	{
		Game.OpenMenu();
		BracketTournament cup = Game.SM.Configuration.BracketTournaments.GetByID("T_ROOKIE_CUP");
		long soft = Game.User.SoftCurrency, hard = Game.User.HardCurrency;
		// Soft currency is set one short of the fee: the entry fails, nothing is debited, and the
		// not-enough-currency dialog is closed.
		Game.SetCurrencies(cup.EntryFeeAmount - 1, hard);
		Assert.False(Game.Answer<bool>(done => Game.SM.StartSinglePlayerTournament(cup, done)));
		Assert.Equal(cup.EntryFeeAmount - 1, Game.User.SoftCurrency);
		Game.Close<DialogNotEnoughCurrency>();
		Game.SetCurrencies(soft, hard);
	}

	/// <summary>
	/// Prime event rules: a loss ends the win streak, a win after the streak expired starts it again at one, the event leaderboard
	/// holds the score last sent; once the event's end date passes it finishes, and the final place's reward is paid; an
	/// event not begun yet is in spring training, and starts on its start date.
	/// </summary>
	[Fact]
	public void PrimeEventStreaksFinishAndFinalStandingsReward()
	{
		ShellManager shell = Game.OpenMenu();
		UserPrimeEventData prime = Game.User.PrimeEventData;
		Game.Answer<bool>(done => prime.UpdateActiveEvent(done));
		prime = Game.User.PrimeEventData;
		PrimeEventsList events = Game.SM.Configuration.PrimeEventsList;
		PrimeEventConfig config = events.GetByID(prime.PrimeEventID);
		// The event's dates are kept and restored in finally, since the test moves them.
		DateTime start = config.EventStartDate, end = config.EventEndDate;
		long soft = Game.User.SoftCurrency, hard = Game.User.HardCurrency;
		try
		{
			// A live two-game streak followed by a 1-3 loss leaves the streak at 0, no next round
			// (-1) and the score unchanged.
			prime.OverallWinStreakIndex = 2;
			prime.TimeWinStreakExpires = events.GetStreakExpirationTimeFromNowForWinningStreakLen(2);
			int score = prime.Score;
			AppManager.Instance.GameManager.UpdatePrimeEventInfoAfterGameCompleted(Game.Finish(Game.NewGame(MatchType.PrimeEventSimulation, "prime-rival"), 1, 3));
			Assert.Equal(new[] { 0, -1, score }, new[] { prime.OverallWinStreakIndex, prime.RoundIndexForNextGame, prime.Score });
			// A three-game streak whose expiry has passed: a 3-1 win starts it over at 1 and adds
			// the one-game streak score.
			prime.OverallWinStreakIndex = 3;
			prime.TimeWinStreakExpires = Game.SM.CurrentDateTime().AddMinutes(-1);
			AppManager.Instance.GameManager.UpdatePrimeEventInfoAfterGameCompleted(Game.Finish(Game.NewGame(MatchType.PrimeEventSimulation, "prime-rival"), 3, 1));
			Assert.Equal(new[] { 1, score + events.GetScoreForWinningStreakLen(1) }, new[] { prime.OverallWinStreakIndex, prime.Score });

			// The entry is set to score + 30 and then back to score; the board keeps the last
			// value sent, at rank 1.
			foreach (int points in new[] { prime.Score + 30, prime.Score })
			{
				Assert.True(Game.Answer<bool>(done => Game.SM.SetEventLeaderboardEntry(prime.PrimeEventID, points, done)));
			}
			LeaderboardData board = Game.Answer<LeaderboardData>(done => Game.SM.GetEventLeaderboardEntries(prime, (data, entries) => done(entries)));
			Assert.Equal(new[] { 1, prime.Score }, new[] { board.me.rank, board.me.value });

			// Three other players finish above him: fourth place's reward.
			for (int i = 1; i <= 3; i++)
			{
				// Three players placed 100 points above the user put him fourth once the event
				// ends.
				Game.AddToBoard("EVENT_" + prime.PrimeEventID, Game.OtherPlayer("prime-rival-" + i), prime.Score + 100);
			}
			// With the end date in the past, the update finishes the event. Collecting pays the
			// rank-4 reward and returns the state to None.
			config.EventEndDate = Game.SM.CurrentDateTime().AddMinutes(-1);
			Assert.True(Game.Answer<bool>(done => prime.UpdateActiveEvent(done)));
			Assert.Equal(PrimeEventState.Finished, prime.State);
			shell.CollectPrimeEventRewardIfEarned(prime);
			Game.RunUntil(() => prime.State == PrimeEventState.None);
			Assert.Equal(4, prime.MostRecentRank);
			Assert.Equal(hard + config.FinalStandingsRewards.GetRewardsForUserRank(4).Sum(r => r.HardCurrency), Game.User.HardCurrency);

			// The next event, not begun yet, is in spring training until its start date.
			config.EventEndDate = end;
			// A start date 20 years ahead puts the next event in spring training.
			config.EventStartDate = start.AddYears(20);
			Game.Answer<bool>(done => Game.User.PrimeEventData.UpdateActiveEvent(done));
			Assert.Equal(PrimeEventState.SpringTraining, Game.User.PrimeEventData.State);
		}
		finally
		{
			config.EventStartDate = start;
			config.EventEndDate = end;
			Game.Answer<bool>(done => Game.User.PrimeEventData.UpdateActiveEvent(done));
			Game.SetCurrencies(soft, hard);
		}
		// With the dates restored the event is running again.
		Assert.Equal(PrimeEventState.Started, Game.User.PrimeEventData.State);
	}

	/// <summary>
	/// Progression rules: losing the playoffs drops the user back with his division wins recounted from the playoff record; a
	/// resignation against an equal division costs a division win; a win against a lower division counts nothing; a
	/// playoff win in the top division is a championship, not a promotion.
	/// </summary>
	[Fact]
	public void ProgressionPlayoffLossResignationAndTopDivisionRules()
	{
		Game.Boot();
		UserData u = Game.User;
		string saved = u.UserProgressionData.ToXML();
		GameManager games = AppManager.Instance.GameManager;
		try
		{
			UserProgressionData p = u.UserProgressionData;
			// Rank 2, one playoff win, and one loss short of elimination: a 1-4 loss ends the
			// playoffs, and division wins are recounted as WinsToReachPlayoffs + 1 -
			// WinsToCompletePlayoffs.
			ProgressionDivision rookie = Game.SM.Configuration.ProgressionDivisions.getByRank(2);
			p.DivisionRank = 2;
			p.CurrentlyInPlayoffs = true;
			p.PlayoffWins = 1;
			p.PlayoffLosses = rookie.WinsToCompletePlayoffs - 1;
			Assert.True(games.UpdateProgressionInfoForLocalUser(Game.Finish(Game.NewGame(MatchType.PlayoffSimulation, "playoff-rival"), 1, 4)));
			Assert.True(p.JustLostPlayoffs && !p.CurrentlyInPlayoffs);
			Assert.Equal(rookie.WinsToReachPlayoffs + 1 - rookie.WinsToCompletePlayoffs, p.DivisionWins);

			int wins = p.DivisionWins;
			GameData resigned = Game.NewGame(MatchType.RandomOpponent, "season-rival");
			// A game the user resigned takes one division win away, even though the score is a 3-1
			// win.
			resigned.ResignedBy = u.ID;
			games.UpdateProgressionInfoForLocalUser(Game.Finish(resigned, 3, 1));
			Assert.Equal(wins - 1, p.DivisionWins);
			GameData weaker = Game.Finish(Game.NewGame(MatchType.RandomOpponent, "season-rival"), 5, 1);
			// An opponent at rank 1, below the user's 2: the update returns false and division
			// wins stay the same.
			weaker.HomeTeamDivisionRank = 1;
			Assert.False(games.UpdateProgressionInfoForLocalUser(weaker));
			Assert.Equal(wins - 1, p.DivisionWins);

			int top = Game.SM.Configuration.ProgressionDivisions.getMaxDivisionRank();
			p.DivisionRank = top;
			p.CurrentlyInPlayoffs = true;
			// One win short of finishing the playoffs in the top division: that win adds a
			// championship while the rank stays at the top.
			p.PlayoffWins = Game.SM.Configuration.ProgressionDivisions.getByRank(top).WinsToCompletePlayoffs - 1;
			int championships = p.HighestDivisionChampionships;
			games.UpdateProgressionInfoForLocalUser(Game.Finish(Game.NewGame(MatchType.PlayoffSimulation, "playoff-rival"), 2, 1));
			Assert.Equal(new[] { top, championships + 1 }, new[] { p.DivisionRank, p.HighestDivisionChampionships });
			Assert.True(p.JustWonPlayoffsForHighestDivChampionship && !p.CurrentlyInPlayoffs);
		}
		finally
		{
			u.UserProgressionData = Serializable<UserProgressionData>.FromXML(saved);
		}
	}

	/// <summary>
	/// Fan-reward rules: one spend (its sign ignored) that crosses two tiers unlocks the higher; once the last tier is collected,
	/// the gold spent beyond it carries over into a fresh round of tiers.
	/// </summary>
	[Fact]
	public void FanRewardTiersCrossedTogetherAndOverflowCarriedOver()
	{
		Game.OpenMenu();
		UserData u = Game.User;
		string saved = u.UserTieredSpendingData.ToXML();
		long soft = u.SoftCurrency, hard = u.HardCurrency;
		TieredSpenderEvent fanEvent = Game.SM.Configuration.TieredSpenderEvents.GetActiveForRightNow();
		int last = fanEvent.GetTotalTiers() - 1;
		try
		{
			// Fresh spending data, so no tier has been collected yet (-1).
			u.UserTieredSpendingData = new UserTieredSpendingData();
			// A negative spend of tier 1's gold plus 5 counts as positive and unlocks tier 1
			// directly, passing over tier 0.
			Assert.True(u.UserTieredSpendingData.UpdateActiveEventForHardCurrencySpent(-(fanEvent.GetTierByIndex(1).GoldNeededForReward + 5)));
			UserTieredSpendingEventData fan = u.UserTieredSpendingData.GetActiveForRightNow();
			Assert.Equal(new[] { fanEvent.GetTierByIndex(1).GoldNeededForReward + 5, 1, -1 }, new[] { fan.CurrencySpent, fan.iHighestThresholdUnlocked, fan.iHighestThresholdCollected });

			// Spending is topped up to the last tier's gold plus 40. Each collection pays one
			// tier. After the last tier, the 40 over stays as spent and both indices reset to -1.
			u.UserTieredSpendingData.UpdateActiveEventForHardCurrencySpent(fanEvent.GetTierByIndex(last).GoldNeededForReward + 40 - fan.CurrencySpent);
			Assert.Equal(last, fan.iHighestThresholdUnlocked);
			for (int tier = 0; tier <= last; tier++)
			{
				Assert.True(Game.Answer<bool>(done => fan.CollectRewards((collected, rewards) => done(collected))));
			}
			Assert.Equal(new[] { 40, -1, -1 }, new[] { fan.CurrencySpent, fan.iHighestThresholdUnlocked, fan.iHighestThresholdCollected });
		}
		finally
		{
			u.UserTieredSpendingData = Serializable<UserTieredSpendingData>.FromXML(saved);
			Game.Answer<bool>(Game.SM.SaveUserTieredSpendingData);
			Game.SetCurrencies(soft, hard);
		}
	}

	/// <summary>Leaderboard rules: a won game adds a win to the boards; a user flagged as a cheater adds nothing, and nor does the opponent's half-inning.</summary>
	[Fact]
	public void LeaderboardsTakeNothingFromFlaggedUsersOrTheOpponentsInnings()
	{
		Game.OpenMenu();
		UserData u = Game.User;
		// Reads the user's all-time value on a board, or 0 when he has no entry.
		Func<ELeaderboardType, int> allTime = type =>
		{
			LeaderboardData data = Game.Answer<LeaderboardData>(done => Game.SM.GetLeaderboardEntries(type, ELeaderboardScope.AllTime, ELeaderboardRecency.Current, done));
			return data.me != null ? data.me.value : 0;
		};
		MethodInfo halfInning = typeof(GameplayManager).GetMethod("UpdateLeaderboardEntriesForUserRunsAndHits", BindingFlags.NonPublic | BindingFlags.Static);
		int runs = allTime(ELeaderboardType.Runs), wins = allTime(ELeaderboardType.Wins);
		try
		{
			// A 4-run inning by the opponent, a 4-run inning by the user while flagged, and a won
			// game while flagged change neither the runs nor the wins board. Once unflagged, the
			// next win adds one.
			halfInning.Invoke(null, new object[] { new InningLogEntry { BattingTeamID = "opponent", RunsCount = 4 } });
			u.MiscUserData.FlaggedAsCheater = true;
			halfInning.Invoke(null, new object[] { new InningLogEntry { BattingTeamID = u.ID, RunsCount = 4 } });
			AppManager.Instance.GameManager.UpdateAllUserTeamAndPlayerStatsForLocalUser(Game.Finish(Game.NewGame(MatchType.RandomOpponent, "board-rival"), 2, 1));
			Assert.Equal(new[] { runs, wins }, new[] { allTime(ELeaderboardType.Runs), allTime(ELeaderboardType.Wins) });
			u.MiscUserData.FlaggedAsCheater = false;
			AppManager.Instance.GameManager.UpdateAllUserTeamAndPlayerStatsForLocalUser(Game.Finish(Game.NewGame(MatchType.RandomOpponent, "board-rival"), 2, 1));
			Assert.Equal(wins + 1, allTime(ELeaderboardType.Wins));
		}
		finally
		{
			u.MiscUserData.FlaggedAsCheater = false;
		}
	}
}
