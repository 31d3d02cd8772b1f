using System.Collections.Generic;
using System.Linq;
using Xunit;
using zenmetor.Telbeto;

/// <summary>B12: chat with the opponent during a game, carried by the server's mail tagged with the game's id.</summary>
public class InGameChatTests
{
	[Fact]
	public void AMessageTypedInTheChatIsMailedTaggedWithTheGameShownAsTheUsersLineReadAndListedAgainOnReopening()
	{
		Game.Boot();
		UserData user = Game.User, opponent = Game.SM.Configuration.PlayoffRosters.getByRank(0);
		GameData game = AppManager.Instance.GameManager.CreateGame(MatchType.RandomOpponent,
			user.ID, user.Name, user.RosterData, user.FranchiseRosterData, user.UpgradesOwned, user.Gameplan, user.ActiveUniform, user.UserProgressionData,
			opponent.ID, opponent.Name, opponent.RosterData, null, opponent.UpgradesOwned, opponent.Gameplan, opponent.ActiveUniform, opponent.UserProgressionData);
		Game.PlayGame(game);
		Game.OpenDialog<DialogChooseGameLength>().ChoiceFullAction();
		Game.PassPreGameOffers();
		Game.RunUntil(() => Game.OpenDialog<DialogStartOfInning>() != null, 60);
		DialogStartOfInning inning = Game.OpenDialog<DialogStartOfInning>();
		Assert.True(inning.ChatButton.activeSelf);

		inning.StartChatAction();
		DialogChat chat = Game.OpenDialog<DialogChat>();
		chat.message.text = "Nice swing";
		chat.OnSubmit();
		Game.RunFrames(3);

		// Mailed to the user himself, tagged with the game, and shown as his own line.
		List<MailMessage> mail = null;
		Telbeto.Instance.GetMail(0, 0, false, new List<string> { game.ID }, m => mail = m.response.messages);
		Game.RunUntil(() => mail != null, 10);
		Assert.Equal("Nice swing", mail.Single().body);
		Assert.Equal(user.ID, mail.Single().fromPlayerInfo.playerId);
		Assert.Equal(1, chat.chatBody.GetItemsCount());
		Assert.True(chat.GetComponentsInChildren<ChatItem>().Single().gameObjectMe.activeSelf);
		Assert.Equal(string.Empty, chat.message.text);

		// Closed and opened again, the chat lists the game's mail (not another game's), all read.
		chat.CloseChatAction();
		Telbeto.Instance.SendMail(user.ID, user.ID, string.Empty, "Other game", new List<string> { "another game" }, null);
		Game.RunFrames(60);
		inning.StartChatAction();
		Game.RunFrames(3);
		Assert.Equal(1, Game.OpenDialog<DialogChat>().chatBody.GetItemsCount());
		mail = null;
		Telbeto.Instance.GetMail(0, 0, true, new List<string> { game.ID }, m => mail = m.response.messages);
		Game.RunUntil(() => mail != null, 10);
		Assert.Empty(mail);
	}
}
