using System;
using Xunit;

/// <summary>What the user buys during a game, paid from his currencies and refused when they fall short.</summary>
public class InGamePurchaseTests
{
	const string ICE_WRAP = "Ice Wrap", ENERGY_BAR = "Energy Bar";

	static void UseUp(string category)
	{
		while (Game.User.ConsumablesOwned.HowManyOwned(category) > 0)
		{
			Game.Answer<bool>(done => Game.SM.UseConsumable(category, done));
		}
	}

	[Fact]
	public void AUserWithoutAnIceWrapBuysOneAtTheStartOfAGameAndHisAceStartsInstead()
	{
		Game.Boot();
		long hard = Game.User.HardCurrency, soft = Game.User.SoftCurrency;
		UseUp(ICE_WRAP);
		// A seasoned player (27 innings) whose ace started his last game gets the ice wrap offer in his next one.
		Game.User.UserStatData.InningsPlayed = Math.Max(27, Game.User.UserStatData.InningsPlayed);
		if (Game.User.PitchingRotationData == null)
		{
			AppManager.Instance.GameManager.GetBestAvailablePitchingRotationSlotForUser();
		}
		Game.User.PitchingRotationData.Set(Game.User.RosterData.SP1, Game.User.PitchingRotationData.NextGameNumber - 1);
		GameData game = Game.PlayFullSimGame(keepPreGameOffers: true);
		Game.SetCurrencies(soft, 10);
		try
		{
			Assert.NotEqual(Game.User.RosterData.SP1, game.HomeTeam.Pitcher);

			Game.Dialog<DialogFirstTurn>().Choice1Action();
			Game.RunUntil(() => Game.Dialog<DialogBuyInGameFlow>() != null, 60);
			Game.Dialog<DialogBuyInGameFlow>().BuyChoiceAction();
			Game.RunUntil(() => game.HomeTeam.Pitcher == Game.User.RosterData.SP1, 300);

			Assert.Equal(10 - 2, Game.User.HardCurrency);
			Assert.Equal(0, Game.User.ConsumablesOwned.HowManyOwned(ICE_WRAP));
			Game.RunUntil(() => Game.Dialog<DialogStartOfInning>() != null);
		}
		finally
		{
			Game.SetCurrencies(soft, hard);
		}
	}

	/// <summary>The user's first half is about to start, with no energy bar and the currencies given.</summary>
	static GameData AtTheUsersFirstHalfWith(long hard, long soft)
	{
		UseUp(ENERGY_BAR);
		GameData game = Game.AtTheUsersFirstHalf();
		Game.SetCurrencies(soft, hard);
		return game;
	}

	/// <summary>From the pitcher's status the user asks for an energy bar, then buys one; returns when the offer is answered.</summary>
	static void BuyAnEnergyBar()
	{
		GameplayManager.Instance.SendMessage("TransitionToShowPitcherStatus");
		Game.RunUntil(() => Game.Dialog<DialogChangePitcher>() != null, 60);
		Game.Dialog<DialogChangePitcher>().Action2();
		Game.RunUntil(() => Game.Dialog<DialogBuyInGameFlow>() != null, 60);
		Game.Dialog<DialogBuyInGameFlow>().BuyChoiceAction();
		Game.RunFrames(30);
	}

	[Fact]
	public void AnEnergyBarABattingBoostAndATournamentRestartArePaidInTheirCurrencies()
	{
		Game.Boot();
		long hard = Game.User.HardCurrency, soft = Game.User.SoftCurrency;
		GameData game = AtTheUsersFirstHalfWith(20, 1000);
		try
		{
			// The energy bar (2 hard) is used at once: the user's pitcher gets back the inning he pitched.
			int innings = game.HomeTeam.CurrentPitcherInningsPitched;
			BuyAnEnergyBar();
			Assert.Equal(innings - 1, game.HomeTeam.CurrentPitcherInningsPitched);
			Assert.Equal(0, Game.User.ConsumablesOwned.HowManyOwned(ENERGY_BAR));
			Assert.Equal(18, Game.User.HardCurrency);

			BattingBoost boost = Game.SM.Configuration.BattingBoosts.GetByID("1");
			Assert.True(Game.Answer<bool>(done => Game.SM.BuyBattingBoost(boost, done)));
			Assert.Equal(1000 - boost.Price, Game.User.SoftCurrency);
			Assert.True(Game.Answer<bool>(done => Game.SM.BuyTournamentGameRestart(5, true, done)));
			Assert.Equal(18 - 5, Game.User.HardCurrency);
			Assert.Equal(1000 - boost.Price, Game.User.SoftCurrency);
		}
		finally
		{
			Game.SetCurrencies(soft, hard);
		}
	}

	[Fact]
	public void PurchasesTheUserCannotAffordAreRefusedAndChargeNothing()
	{
		Game.Boot();
		long hard = Game.User.HardCurrency, soft = Game.User.SoftCurrency;
		GameData game = AtTheUsersFirstHalfWith(1, 100);
		try
		{
			int innings = game.HomeTeam.CurrentPitcherInningsPitched;
			BuyAnEnergyBar();
			Assert.Equal(innings, game.HomeTeam.CurrentPitcherInningsPitched);
			Assert.NotNull(Game.Dialog<DialogPurchaseCurrency>());

			Assert.False(Game.Answer<bool>(done => Game.SM.BuyBattingBoost(Game.SM.Configuration.BattingBoosts.GetByID("1"), done, true)));
			Assert.False(Game.Answer<bool>(done => Game.SM.BuyTournamentGameRestart(2, true, done)));
			Assert.Equal(1, Game.User.HardCurrency);
			Assert.Equal(100, Game.User.SoftCurrency);
		}
		finally
		{
			Game.SetCurrencies(soft, hard);
		}
	}
}
