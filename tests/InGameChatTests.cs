using System.Collections.Generic;
using System.Linq;
using Xunit;
using zenmetor.Telbeto;

/// <summary>Chat with the opponent during a game, carried by the server's mail tagged with the game's id.</summary>
public class InGameChatTests
{
	[Fact]
	public void AMessageTypedInTheChatIsMailedTaggedWithTheGameShownAsTheUsersLineReadAndListedAgainOnReopening()
	{
		Game.Boot();
		UserData user = Game.User;
		GameData game = Game.NewGameAgainstAI(MatchType.RandomOpponent);
		Game.PlayGame(game);
		Game.Dialog<DialogChooseGameLength>().ChoiceFullAction();
		Game.PassPreGameOffers();
		Game.RunUntil(() => Game.Dialog<DialogStartOfInning>() != null, 60);
		DialogStartOfInning inning = Game.Dialog<DialogStartOfInning>();
		Assert.True(inning.ChatButton.activeSelf);

		inning.StartChatAction();
		DialogChat chat = Game.Dialog<DialogChat>();
		chat.message.text = "Nice swing";
		chat.OnSubmit();
		Game.RunFrames(3);

		// Mailed to the user himself, tagged with the game, and shown as his own line.
		List<MailMessage> mail = Game.Answer<List<MailMessage>>(done => Telbeto.Instance.GetMail(0, 0, false, new List<string> { game.ID }, m => done(m.response.messages)));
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
		Assert.Equal(1, Game.Dialog<DialogChat>().chatBody.GetItemsCount());
		mail = Game.Answer<List<MailMessage>>(done => Telbeto.Instance.GetMail(0, 0, true, new List<string> { game.ID }, m => done(m.response.messages)));
		Assert.Empty(mail);
	}
}
