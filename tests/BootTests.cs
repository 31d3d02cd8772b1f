/*
 * Boots the game once and checks the new player in two places: locally, where the storage manager
 * is ready and the name is Guest plus digits, and on the server, where the saved attributes and
 * currencies must match the configured new-user defaults. Both server reads are asynchronous, so
 * frames run until each callback has filled its list.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using zenmetor.Telbeto;

/// <summary>The Boot scene logs a new player in and saves the new user's data on the server.</summary>
public class BootTests
{
	[Fact]
	public void BootCreatesANewPlayerFromTheDefaultsAndSavesItOnTheServer()
	{
		Game.Boot();
		NewUserDefaults defaults = Game.SM.Configuration.NewUserDefaults;

		Assert.Equal(StorageManagerState.Ready, Game.SM.State);
		Assert.Matches("^Guest[0-9]+$", Game.User.Name);

		// What the game saved as the player's attributes and currencies on the server.
		List<PlayerAttribute> saved = null;
		Telbeto.Instance.GetAllAttributes(Game.User.ID, message => saved = message.response.attributes);
		List<Currency> currencies = null;
		Telbeto.Instance.GetCurrencies(message => currencies = message.response.currencies);
		Game.RunUntil(() => saved != null && currencies != null);

		// The roster is saved as an XML string attribute. It must match one of the default rosters
		// by catcher and first starter, and agree with the local roster's closer.
		string rosterXml = (string)saved.Single(a => a.name == ETelbeToPlayerAttributeKey.Roster.ToString()).value;
		RosterData roster = Serializable<RosterData>.FromXML(rosterXml);
		Assert.Contains(Game.SM.Configuration.DefaultRosters.Rosters, r => r.Catcher == roster.Catcher && r.SP1 == roster.SP1);
		Assert.Equal(roster.Closer, Game.User.RosterData.Closer);
		Assert.True((bool)saved.Single(a => a.name == ETelbeToPlayerAttributeKey.TelbetoInitialized.ToString()).value);
		Assert.Equal(defaults.DefaultHardCurrency, currencies.Single(c => c.type == MTX_CurrencyType.HARD).value);
		Assert.Equal(defaults.DefaultSoftCurrency, currencies.Single(c => c.type == MTX_CurrencyType.SOFT).value);
		Assert.Equal(defaults.DefaultHardCurrency, Game.User.HardCurrency);
		Assert.Equal(defaults.DefaultBonusGames, Game.User.ConsumablesOwned.Items.Count(c => c.Category == "Bonus Game"));
	}
}
