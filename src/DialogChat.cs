/*
 * Shows the chat for one game. Initialize loads existing mail tagged with the game's ID, and
 * OnGetMail adds those messages and then subscribes to live mail notifications.
 * OnMailMessageNotification then appends new messages for the same game. Sending takes two steps:
 * a copy goes to the user's own mailbox and, only after that succeeds, the same body and tags go
 * to the opponent. The opponent callback sends at most one push notification per dialog instance,
 * and the closed flag keeps a late mail response from re-subscribing after CloseChatAction has
 * removed the callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using zenmetor.Telbeto;

public class DialogChat : UIDialog
{
	public UILabel opponentName;
	public UIVTable chatBody;
	public UIInput message;
	public GameObject chatLinePrefab;
	/// <summary>
	/// Game whose ID tags every sent message and filters both fetched and incoming ones; Initialize
	/// sets it and the later callbacks read it.
	/// </summary>
	GameData _gameData;

	/// <summary>
	/// Set after the first successful send to the opponent and never cleared here, so later
	/// messages in the same dialog instance send no further push.
	/// </summary>
	bool pushNotificationSent;

	/// <summary>
	/// Guards the subscription in OnGetMail, because the mail response can arrive after the dialog
	/// has been closed.
	/// </summary>
	bool closed;

	public DialogChat()
	{
	}

	public void Initialize(GameData gameData)
	{
		_gameData = gameData;
		closed = false;
		
		if (gameData != null)
		{
			if (opponentName != null)
				opponentName.text = gameData.OpponentTeamName(AppManager.Instance.StorageManager.UserData.ID);

			chatBody.Clear();
			
			List<string> tags = new List<string>();
			tags.Add(gameData.ID);
			Telbeto.Instance.GetMail(0, 20, false, tags, OnGetMail, 0);
		}
	}

	private void OnMailMessageNotification(MailMessageNotification mailMessageNotification)
	{
		UnityEngine.Debug.Log("Mail Message Notification: " + mailMessageNotification.message.body);
		// Notifications for other games' chats are ignored, so only messages tagged with this
		// game's ID appear.
		if (mailMessageNotification.message.tags.Contains(_gameData.ID))
		{
			AddMessage(mailMessageNotification.message);
		}
	}

	private void OnGetMail(GetMailMessage message)
	{
		if (message.response.status == ServiceStatus.Success)
		{
			UnityEngine.Debug.Log("Page: " + message.response.page);
			UnityEngine.Debug.Log("Size: " + message.response.size);
			if (message.response.messages != null)
			{
				// The local names the same list, so Reverse changes the order the loop below
				// walks, and messages are added in reversed response order.
				List<MailMessage> listMessagesOrderByDate = message.response.messages;
				listMessagesOrderByDate.Reverse();
				foreach (MailMessage mailMessage in message.response.messages)
				{
					UnityEngine.Debug.Log("Message: " + mailMessage.body);
					AddMessage(mailMessage);
				}
			}
		}
		else
		{
			UnityEngine.Debug.Log("Error: " + message.response.errorType);
			UnityEngine.Debug.Log("Error description: " + message.response.description);
		}	
		chatBody.ScrollToBottom();
		if (!closed)
		{
			// Removing before adding keeps a repeated Initialize from registering the handler
			// twice and showing each new message twice.
			Telbeto.Instance.RemoveMailMessageCallback(OnMailMessageNotification);
			Telbeto.Instance.AddMailMessageCallback(OnMailMessageNotification);
		}
	}

	private void AddMessage(MailMessage message)
	{
		GameObject chatLine = (GameObject)Instantiate(chatLinePrefab);
		if (chatLine != null)
		{
			ChatItem chatItem = chatLine.GetComponent<ChatItem>();
			chatItem.Set(message.fromPlayerInfo.playerId, message.fromPlayerInfo.nickName, message.body);
			chatBody.AddItem(chatLine, 0);
			chatBody.ScrollToBottom();
		
			if (!message.isRead)
				Telbeto.Instance.MarkMailAsRead(message.id);				
		}
	}
	
	public void CloseChatAction()
	{
		closed = true;
		Telbeto.Instance.RemoveMailMessageCallback(OnMailMessageNotification);
		Close();
	}
	
	public void OnSubmit()
	{
		SendMessageAction();
	}
	
	private void SendMessageAction()
	{
		if (message != null && (message.text != string.Empty))
		{ 
			List<string> tags = new List<string>();
			tags.Add(_gameData.ID);
			
			//send a chat message to myself
			UnityEngine.Debug.Log("Sending message to myself...");
			Telbeto.Instance.SendMail(AppManager.Instance.StorageManager.UserData.ID, AppManager.Instance.StorageManager.UserData.ID, string.Empty, message.text, tags,
				OnSendMail);

			message.text = string.Empty;
		}
	}
	
	private void OnSendMail(SendMailMessage sendMailMessage)
	{
		if (sendMailMessage.succeeded)
		{
			UnityEngine.Debug.Log("Sending message to the opponent: " + sendMailMessage.request.body);
			Telbeto.Instance.SendMail(AppManager.Instance.StorageManager.UserData.ID, _gameData.OpponentID(AppManager.Instance.StorageManager.UserData.ID), string.Empty, sendMailMessage.request.body, sendMailMessage.request.tags,
				OnSendMailToOpponent);
		}
		else
		{
			UnityEngine.Debug.Log("Sending message failed: " + sendMailMessage.request.body);
			// The input is refilled only if it is still empty, so text typed since the send is not
			// overwritten.
			if (message != null && message.text == string.Empty)
				message.text = sendMailMessage.request.body;
		}
	}

  private void OnSendMailToOpponent(SendMailMessage sendMailMessage)
  {
    if (sendMailMessage.succeeded && !pushNotificationSent)
    {
      PushNotification.SendPushNotification(sendMailMessage.request.toPlayerId, String.Format(Zenmetor.Localization.Strings.GetString("{0} has sent you a message!"), AppManager.Instance.StorageManager.UserData.Name));
      pushNotificationSent = true;
    }
  }
}
