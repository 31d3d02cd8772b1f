using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A turn is saved for the opponent; a finished game is counted for the user, rewarded and saved.</summary>
public class TurnAndEndOfGameTests
{
	[Fact]
	public void AFinishedGameCountsForTheUserThenIsRewardedAndSaved()
	{
		GameData game = Game.NewSimGame();
		UserData user = Game.User;
		TeamData mine = game.HomeTeam, theirs = game.VisitingTeam;
		// Played out the way the simulation leaves it: the user's starter threw a complete-game shutout, 5-0, with a homer.
		game.Scoreboard.Inning = 9;
		game.Scoreboard.InningHalf = EInningHalf.End;
		game.Scoreboard.HomeTeamScore = 5;
		mine.TeamStats.AddTo(EStats.Runs, 5);
		mine.TeamStats.AddTo(EStats.HomeRuns, 1);
		mine.TeamStats.AddTo(EStats.OutsPitched, 27);
		mine.PlayerStats.AddTo(mine.Pitcher, EStats.GamesStarted, 1);
		mine.PlayerStats.AddTo(mine.Pitcher, EStats.OutsPitched, 27);
		mine.PotentialWinningPitcher = mine.Pitcher;
		theirs.PotentialLosingPitcher = theirs.Pitcher;
		game.MarkComplete();
		int wins = user.UserStatData.OverallWins, divisionWins = user.UserProgressionData.DivisionWins;
		int runs = user.ForTeamStats.Get(EStats.Runs), pitcherWins = user.PlayerStats.Get(mine.Pitcher, EStats.Wins);
		int winsOverThem = (user.UserStatData.HeadToHeadStats ?? new List<HeadToHeadStat>()).Where(h => h.OpponentID == theirs.UserID).Sum(h => h.Wins);
		long soft = user.SoftCurrency, hard = user.HardCurrency;
		int items = Holdings(user);

		int exceptions = Game.Exceptions.Count;

		Game.PlayGame(game);
		Game.Close<DialogEndOfGame>();
		Game.RunUntil(() => Game.Dialog<DialogPostGamePrize>() != null, 60);
		Game.Close<DialogPostGamePrize>();
		Assert.Equal(exceptions, Game.Exceptions.Count);
		Game.Dialog<DialogNotYourTurn>().Dismiss();
		Game.RunFrames(1);

		Assert.Equal(Loading.MENU_SCENE, Application.loadedLevelName);
		Assert.Equal(wins + 1, user.UserStatData.OverallWins);
		Assert.True(user.UserStatData.OverallStreak >= 1);
		Assert.Equal(winsOverThem + 1, user.UserStatData.HeadToHeadStats.Single(h => h.OpponentID == theirs.UserID).Wins);
		Assert.Equal(runs + 5, user.ForTeamStats.Get(EStats.Runs));
		Assert.Equal(pitcherWins + 1, user.PlayerStats.Get(mine.Pitcher, EStats.Wins));
		Assert.Equal(1, mine.PlayerStats.Get(mine.Pitcher, EStats.Shutouts));
		Assert.True(user.UserProgressionData.DivisionWins == divisionWins + 1 || user.UserProgressionData.JustMadePlayoffs);
		Assert.True(user.UserAchievementData.GetLevelUnlocked(4) >= EUserAchievementLevel.Bronze);   // homers in a game
		// At most one prize of the win table: some currency or one item.
		int prizes = (user.SoftCurrency != soft ? 1 : 0) + (user.HardCurrency != hard ? 1 : 0) + (Holdings(user) - items);
		Assert.True(prizes <= 1 && user.SoftCurrency >= soft && user.HardCurrency >= hard);

		// All of it is on the server.
		Assert.Equal(wins + 1, Game.Saved<UserStatData>(ETelbeToPlayerAttributeKey.UserStatData).OverallWins);
		Assert.Equal(user.UserProgressionData.DivisionWins, Game.Saved<UserProgressionData>(ETelbeToPlayerAttributeKey.UserProgressionData).DivisionWins);
		Assert.Equal(runs + 5, Game.Saved<Stats>(ETelbeToPlayerAttributeKey.ForTeamStats).Get(EStats.Runs));
		Assert.True(Game.Saved<UserAchievementData>(ETelbeToPlayerAttributeKey.UserAchievementData).GetLevelUnlocked(4) >= EUserAchievementLevel.Bronze);
		GameData saved = Game.SavedGame(game);
		Assert.True(saved.Complete && saved.HomeTeamUserDataPostGameUpdate);

		// The prize money goes back, so the currencies stay as the other tests found them.
		Game.SetCurrencies(soft, hard);
	}

	static int Holdings(UserData user)
	{
		return user.ConsumablesOwned.Items.Count + user.DraftPicksOwned.Items.Count + user.MysteryBoxesOwned.Items.Count;
	}

	[Fact]
	public void AtTheEndOfHisTurnTheUsersGameIsSavedForTheOpponentWhoseTurnItIsNow()
	{
		GameData game = Game.NewFriendGame();
		string opponent = Game.SecondId;
		Game.PlayGame(game);
		Assert.NotNull(Game.Dialog<DialogChooseGameLength>());

		// During the turn the game saves itself silently, here as the top of the 1st begins.
		GameplayManager.Instance.StoreGameSilent(true);
		Game.RunFrames(2);
		Assert.Equal(EInningHalf.Top, Game.SavedGame(game).Scoreboard.InningHalf);

		// The user batted the top of the 1st: a run in, three out, and his turn ends.
		game.Scoreboard.VisitingTeamScore = 1;
		game.Scoreboard.Outs = 3;
		AppManager.Instance.GameManager.UpdateScoreboardForNewInning(game, true);
		int exceptions = Game.Exceptions.Count;
		GameplayManager.Instance.StoreGameToServer();
		Game.RunUntil(() => Game.Dialog<DialogNotYourTurn>() != null, 10);
		Assert.Equal(exceptions, Game.Exceptions.Count);

		Dictionary<string, object> group = Game.GameGroup(game.ID);
		Assert.Equal(game.ToXML(), group[ETelbeToGroupAttributeKey.GameDataCompressed.ToString()]);
		Assert.Equal(opponent, group[ETelbeToGroupAttributeKey.NextTurnUserId.ToString()]);
		Assert.Equal(opponent, Serializable<GameMetaData>.FromXML((string)group[ETelbeToGroupAttributeKey.GameMetaDataCompressed.ToString()]).UserNextTurnID);
		Assert.False(Serializable<GameHitResult>.FromXML((string)group[ETelbeToGroupAttributeKey.GameHitResultCompressed.ToString()]).DataSavedWhenHitResultDetermined);
		Game.Dialog<DialogNotYourTurn>().Dismiss();
		Game.RunFrames(1);
		Assert.Equal(Loading.MENU_SCENE, Application.loadedLevelName);
	}

	[Fact]
	public void AHitResultSavedMidPlayComesBackWithTheGameUntilTheNextSave()
	{
		GameData game = Game.NewSimGame();
		AppManager.Instance.ActiveGame = game;
		game.DataSavedWhenHitResultDetermined = true;
		game.SavedHitResult = BaseballSim.EHitResult.Triple;

		Assert.True(Game.Answer<bool>(Game.SM.SaveActiveGameHitResult));
		GameData loaded = Game.LoadGame(game);
		Assert.True(loaded.DataSavedWhenHitResultDetermined);
		Assert.Equal(BaseballSim.EHitResult.Triple, loaded.SavedHitResult);

		// Saving the game clears the stored hit result, whatever the game's own fields say.
		Assert.True(Game.Answer<bool>(Game.SM.SaveActiveGame));
		Assert.False(Game.LoadGame(game).DataSavedWhenHitResultDetermined);
	}

	[Fact]
	public void TheTurnPushReachesAPlayerOnTheServerAndFailsForAnUnknownOne()
	{
		Game.SecondPlayer();
		string opponent = Game.SecondId;

		Assert.True(Game.Answer<bool>(done => Game.SM.SendTurnPushNotification(opponent, "Your Move with me!", false, done)));
		Assert.False(Game.Answer<bool>(done => Game.SM.SendTurnPushNotification("no-such-player", "Your Move with me!", false, done)));
	}

	[Fact]
	public void ProgressionCountsWinsAgainstEqualOrBetterTeamsUpToThePlayoffsWhereAWinPromotes()
	{
		Game.Boot();
		UserData user = Game.User;
		UserProgressionData kept = user.UserProgressionData;
		ProgressionDivision sandlot = Game.SM.Configuration.ProgressionDivisions.getByRank(0);
		GameManager gm = AppManager.Instance.GameManager;
		try
		{
			UserProgressionData progression = user.UserProgressionData = new UserProgressionData { DivisionRank = 1, DivisionWins = 1 };
			GameData game = Finished(MatchType.RandomOpponent, 1, userWins: true);
			Assert.True(gm.UpdateProgressionInfoForLocalUser(game));
			Assert.Equal(2, progression.DivisionWins);

			// A win over a lower division does not count; a loss costs a win only when the user resigned it.
			game.HomeTeamDivisionRank = 0;
			Assert.False(gm.UpdateProgressionInfoForLocalUser(game));
			game = Finished(MatchType.RandomOpponent, 1, userWins: false);
			Assert.False(gm.UpdateProgressionInfoForLocalUser(game));
			game.ResignedBy = user.ID;
			Assert.True(gm.UpdateProgressionInfoForLocalUser(game));
			Assert.Equal(1, progression.DivisionWins);

			// Enough wins reach the playoffs, where a win (against a playoff team) promotes.
			progression.DivisionRank = 0;
			progression.DivisionWins = sandlot.WinsToReachPlayoffs - 1;
			gm.UpdateProgressionInfoForLocalUser(Finished(MatchType.RandomOpponent, 0, userWins: true));
			Assert.True(progression.CurrentlyInPlayoffs && progression.JustMadePlayoffs);
			for (int i = 0; i < sandlot.WinsToCompletePlayoffs; i++)
			{
				gm.UpdateProgressionInfoForLocalUser(Finished(MatchType.PlayoffSimulation, 0, userWins: true));
			}
			Assert.Equal(1, progression.DivisionRank);
			Assert.True(progression.JustWonPlayoffsAndGotPromoted);
			Assert.False(progression.CurrentlyInPlayoffs || progression.JustMadePlayoffs);
			Assert.Equal(0, progression.DivisionWins);
		}
		finally
		{
			user.UserProgressionData = kept;
		}
	}

	/// <summary>A finished game of that type, the user visiting against a team of that division.</summary>
	static GameData Finished(MatchType type, int opponentRank, bool userWins)
	{
		GameData game = Game.NewGameAgainstAI(type, new UserProgressionData { DivisionRank = opponentRank });
		game.Scoreboard.Inning = 9;
		game.Scoreboard.InningHalf = EInningHalf.End;
		game.Scoreboard.VisitingTeamScore = userWins ? 1 : 0;
		game.Scoreboard.HomeTeamScore = userWins ? 0 : 1;
		game.MarkComplete();
		return game;
	}
}
