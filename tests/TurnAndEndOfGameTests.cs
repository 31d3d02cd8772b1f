using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using zenmetor.Telbeto;

/// <summary>B7, B8: a turn is saved for the opponent; a finished game is counted for the user, rewarded and saved.</summary>
public class TurnAndEndOfGameTests
{
	[Fact]
	public void AFinishedGameCountsForTheUserThenIsRewardedAndSaved()
	{
		GameData game = Game.NewSimGame1();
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

		Game.PlayGame1(game);
		Game.Close1<DialogEndOfGame>();
		Game.RunUntil(() => Game.Dialog1<DialogPostGamePrize>() != null, 60);
		Game.Close1<DialogPostGamePrize>();
		Assert.Equal(exceptions, Game.Exceptions.Count);
		Game.Dialog1<DialogNotYourTurn>().Dismiss();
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
		Assert.Equal(wins + 1, Game.Saved1<UserStatData>(ETelbeToPlayerAttributeKey.UserStatData).OverallWins);
		Assert.Equal(user.UserProgressionData.DivisionWins, Game.Saved1<UserProgressionData>(ETelbeToPlayerAttributeKey.UserProgressionData).DivisionWins);
		Assert.Equal(runs + 5, Game.Saved1<Stats>(ETelbeToPlayerAttributeKey.ForTeamStats).Get(EStats.Runs));
		Assert.True(Game.Saved1<UserAchievementData>(ETelbeToPlayerAttributeKey.UserAchievementData).GetLevelUnlocked(4) >= EUserAchievementLevel.Bronze);
		GameData saved = Serializable<GameData>.FromXML((string)Game.GameGroup1(game.ID)[ETelbeToGroupAttributeKey.GameDataCompressed.ToString()]);
		Assert.True(saved.Complete && saved.HomeTeamUserDataPostGameUpdate);

		// The prize money goes back, so the currencies stay as the other tests found them.
		Assert.True(Run(done => Game.SM.ApplyCurrencyDelta(ECurrencyType.SOFT, (int)(soft - user.SoftCurrency), done)));
		Assert.True(Run(done => Game.SM.ApplyCurrencyDelta(ECurrencyType.HARD, (int)(hard - user.HardCurrency), done)));
	}

	static int Holdings(UserData user)
	{
		return user.ConsumablesOwned.Items.Count + user.DraftPicksOwned.Items.Count + user.MysteryBoxesOwned.Items.Count;
	}

	[Fact]
	public void AtTheEndOfHisTurnTheUsersGameIsSavedForTheOpponentWhoseTurnItIsNow()
	{
		GameData game = Game.NewFriendGame1();
		string opponent = Game.OtherPlayer1().playerInfo.playerId;
		Game.PlayGame1(game);
		Assert.NotNull(Game.Dialog1<DialogChooseGameLength>());

		// During the turn the game saves itself silently, here as the top of the 1st begins.
		GameplayManager.Instance.StoreGameSilent(true);
		Game.RunFrames(2);
		Assert.Equal(EInningHalf.Top, Serializable<GameData>.FromXML((string)Game.GameGroup1(game.ID)[ETelbeToGroupAttributeKey.GameDataCompressed.ToString()]).Scoreboard.InningHalf);

		// The user batted the top of the 1st: a run in, three out, and his turn ends.
		game.Scoreboard.VisitingTeamScore = 1;
		game.Scoreboard.Outs = 3;
		AppManager.Instance.GameManager.UpdateScoreboardForNewInning(game, true);
		int exceptions = Game.Exceptions.Count;
		GameplayManager.Instance.StoreGameToServer();
		Game.RunUntil(() => Game.Dialog1<DialogNotYourTurn>() != null, 10);
		Assert.Equal(exceptions, Game.Exceptions.Count);

		Dictionary<string, object> group = Game.GameGroup1(game.ID);
		Assert.Equal(game.ToXML(), group[ETelbeToGroupAttributeKey.GameDataCompressed.ToString()]);
		Assert.Equal(opponent, group[ETelbeToGroupAttributeKey.NextTurnUserId.ToString()]);
		Assert.Equal(opponent, Serializable<GameMetaData>.FromXML((string)group[ETelbeToGroupAttributeKey.GameMetaDataCompressed.ToString()]).UserNextTurnID);
		Assert.False(Serializable<GameHitResult>.FromXML((string)group[ETelbeToGroupAttributeKey.GameHitResultCompressed.ToString()]).DataSavedWhenHitResultDetermined);
		Game.Dialog1<DialogNotYourTurn>().Dismiss();
		Game.RunFrames(1);
		Assert.Equal(Loading.MENU_SCENE, Application.loadedLevelName);
	}

	[Fact]
	public void AHitResultSavedMidPlayComesBackWithTheGameUntilTheNextSave()
	{
		GameData game = Game.NewSimGame1();
		AppManager.Instance.ActiveGame = game;
		game.DataSavedWhenHitResultDetermined = true;
		game.SavedHitResult = BaseballSim.EHitResult.Triple;

		Assert.True(Run(Game.SM.SaveActiveGameHitResult));
		GameData loaded = Load(game);
		Assert.True(loaded.DataSavedWhenHitResultDetermined);
		Assert.Equal(BaseballSim.EHitResult.Triple, loaded.SavedHitResult);

		// Saving the game clears the stored hit result, whatever the game's own fields say.
		Assert.True(Run(Game.SM.SaveActiveGame));
		Assert.False(Load(game).DataSavedWhenHitResultDetermined);
	}

	static bool Run(Action<Action<bool>> request)
	{
		bool? result = null;
		request(ok => result = ok);
		Game.RunUntil(() => result != null);
		return result.Value;
	}

	static GameData Load(GameData game)
	{
		AppManager.Instance.ActiveGame = null;
		Assert.True(Run(done => Game.SM.LoadActiveGame(game.ToMetaData(), done)));
		return AppManager.Instance.ActiveGame;
	}

	[Fact]
	public void TheTurnPushReachesAPlayerOnTheServerAndFailsForAnUnknownOne()
	{
		string opponent = Game.OtherPlayer1().playerInfo.playerId;

		Assert.True(Run(done => Game.SM.SendTurnPushNotification(opponent, "Your Move with me!", false, done)));
		Assert.False(Run(done => Game.SM.SendTurnPushNotification("no-such-player", "Your Move with me!", false, done)));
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
		UserData user = Game.User;
		UserData ai = Game.SM.Configuration.PlayoffRosters.getByRank(0);
		GameData game = AppManager.Instance.GameManager.CreateGame(type, user.ID, user.Name, user.RosterData, null,
			user.UpgradesOwned, user.Gameplan, user.ActiveUniform, user.UserProgressionData,
			ai.ID, ai.Name, ai.RosterData, null, ai.UpgradesOwned, ai.Gameplan, ai.ActiveUniform, new UserProgressionData { DivisionRank = opponentRank });
		game.Scoreboard.Inning = 9;
		game.Scoreboard.InningHalf = EInningHalf.End;
		game.Scoreboard.VisitingTeamScore = userWins ? 1 : 0;
		game.Scoreboard.HomeTeamScore = userWins ? 0 : 1;
		game.MarkComplete();
		return game;
	}
}
