/*
 * Shows a league's chat thread in a scrolling table and keeps it in step with the mail service.
 * Initialize clears the table, adds the league header and the load-earlier row, then asks the
 * service for mail tagged with the league id. OnGetMail stores and renders the newest slice of
 * that history, then subscribes to live mail notifications. AllChatMessages holds the fetched
 * history, CurrentMessagesInChat counts how much of it is on screen, and LoadPreviousMessages
 * reveals older entries one page at a time. A sent message goes out as one mail per league member,
 * tagged with the league id.
 */
using Zenmetor.Localization;
using zenmetor.Telbeto;
using zenmetor.Telbeto.Notifications;
using System;
using System.Collections.Generic;
using UnityEngine;

public class DialogLeagueChat : UIDialog
{
    /// <summary>
    /// Page size for the history window: both the first render and each load-earlier step show this
    /// many more messages.
    /// </summary>
    private const int ChatMessagesIncrement = 10;
    private const int REFRESH_RATE = 10;

    public UIVTable chatBody;

    public UIInput message;

    public GameObject chatLinePrefab;
    public GameObject leagueMainItemPrefab;
    public GameObject loadPrevMessagesPrefab;

    private GameObject loadPrevMessagesObject = null;
    private ChatLoadItem loadPrevItem = null;
    private bool bShowLoadPrev = false;

    /// <summary>
    /// How many of the newest entries in AllChatMessages are on screen; it starts at one page and
    /// grows by ChatMessagesIncrement in LoadPreviousMessages.
    /// </summary>
    private int CurrentMessagesInChat = ChatMessagesIncrement;
    /// <summary>
    /// Cap applied only to the first response: the stored history keeps at most this many entries
    /// from it.
    /// </summary>
    private int MaxChatLogStored = 50;
    private long messagePosition = -1;
    private DateTime lastTimeRefreshed = DateTime.Now.AddDays(-1);
    string _myId;
    /// <summary>
    /// History from the mail service, in display order. Live notifications are rendered but not
    /// added here, so load-earlier only walks fetched mail.
    /// </summary>
    List<MailMessage> AllChatMessages;
    string _leagueId;
    LeagueData _leagueData;
    bool closed;

    public void Initialize(LeagueData leagueData)
    {
        _myId = AppManager.Instance.StorageManager.UserData.ID;

        _leagueId = leagueData.LeagueId;
        _leagueData = leagueData;

        // The header and load-earlier rows go in first so that chat lines appended at
        // GetItemsCount always land below them.
        chatBody.Clear();
        AddLeagueItem();
        AddLoadPreviousButton();

        List<string> _tagFilters = new List<string>();

        Debug.Log("!!!! GETTING MAILE FROM LEAGUE ID = " + leagueData.LeagueId);

        // The league id is also the mail tag; this filter, the tag on sent mail and the check in
        // OnMailMessageNotification must use the same value.
        _tagFilters.Add(leagueData.LeagueId);

        var getMailRequest = Telbeto.Instance.GetMail(0, 20, false, _tagFilters, OnGetMail);
    }

    private void AddLeagueItem()
    {
        var newEmail = Instantiate(leagueMainItemPrefab) as GameObject;

        if (newEmail != null)
        {
            chatBody.AddItem(newEmail, (int)ChatTypes.League);

            LeagueItem li = newEmail.GetComponent<LeagueItem>();

            if (li != null)
                li.SetLeagueChatMainItem(_leagueData);
        }
    }

    /// <summary>
    /// The live notification callback is registered only here, after the first load, and even on
    /// error, unless the chat was closed first; it is removed only in CloseChatAction.
    /// </summary>
    private void OnGetMail(GetMailMessage message)
    {
        if (message.response.status == (int)Status.Status_Ok)
        {
            Debug.Log("Page: " + message.response.page);
            Debug.Log("Size: " + message.response.size);

            if (message.response.messages != null)
            {
                List<MailMessage> msgList = message.response.messages;

                // Reversed so the end of the list is rendered last, at the bottom of the table,
                // and trimming from the front drops the entries farthest from it.
                msgList.Reverse();

                if (AllChatMessages != null)
                {
                    // A later response is appended to the stored history, and only the new batch
                    // is rendered.
                    AllChatMessages.AddRange(msgList);
                    SetupChatItems(msgList);
                }
                else
                {
                    // Example: 60 messages gives RemoveRange(0, 10), which keeps the last 50.
                    if (msgList.Count > MaxChatLogStored)
                    {
                        msgList.RemoveRange(0, (msgList.Count - MaxChatLogStored));
                    }

                    AllChatMessages = msgList;

                    SetupChatItems(AllChatMessages);
                }
            }
        }
        else
        {
            Debug.Log("Error: " + message.response.errorType);
            Debug.Log("Error description: " + message.response.description);
        }

        // Runs on both success and error, so the table settles at the newest line either way.
        chatBody.ScrollToBottom();

        if (!closed)
            Telbeto.Instance.AddMailMessageCallback(OnMailMessageNotification);
    }

    private void OnMailMessageNotification(MailMessageNotification mailMessageNotification)
    {
        // This callback receives notifications for any mail; only mail tagged with this league is
        // appended at the end of the table.
        if (mailMessageNotification.message.tags.Contains(_leagueData.LeagueId))
        {
            AddMessage(mailMessageNotification.message, chatBody.GetItemsCount(), true);
        }
    }

    private void SetupChatItems(List<MailMessage> messages)
    {
        int messagesOffset = 0;

        // Example: with 25 messages and 10 shown, the offset is 15, so entries 15 to 24 are
        // appended and the load-earlier prompt appears. With 8 messages the offset stays 0 and the
        // flag keeps its value.
        if (messages.Count > CurrentMessagesInChat)
        {
            bShowLoadPrev = true;
            messagesOffset = messages.Count - CurrentMessagesInChat;

            if (messagesOffset < 0)
            {
                messagesOffset = 0;
            }
        }

        for (int i = messagesOffset; i < messages.Count; i++)
        {
            AddMessage(messages[i], chatBody.GetItemsCount());
        }

        // The load-earlier row stays in the table; only its text switches between the prompt and
        // empty.
        if (loadPrevItem != null)
        {
            if(bShowLoadPrev)
            {
                loadPrevItem.SetText("Load Earlier Messages");
            }
            else
            {
                loadPrevItem.SetText(string.Empty);
            }
        }

        lastTimeRefreshed = DateTime.Now;
    }

    private void LoadPreviousMessages()
    {
        // Walks backward through the hidden part of the history, from just above the shown window
        // down to at most one page further. Example: 25 stored and 10 shown gives cap 15; since 25
        // > 20, j is 5, entries 14 down to 5 are inserted and the prompt stays. The next call
        // gives cap 5 and j 0, inserts entries 4 down to 0 and clears the prompt. After that, 30
        // shown is not below 25, so nothing is added.
        int j = 0;
        int cap = 0;
        if (AllChatMessages != null)
        {
            if (CurrentMessagesInChat < AllChatMessages.Count)
            {
                cap = AllChatMessages.Count - CurrentMessagesInChat;
                if (AllChatMessages.Count > (CurrentMessagesInChat + ChatMessagesIncrement))
                {
                    j = cap - ChatMessagesIncrement;
                    bShowLoadPrev = true;
                }
                else
                {
                    j = 0;
                    bShowLoadPrev = false;
                }
                for (; j < cap; cap--)
                {
                    // Each entry is inserted at the same fixed table index rather than appended at
                    // the end, which places the older page above the lines already shown.
                    AddMessage(AllChatMessages[cap-1], (int)ChatTypes.Older, false);
                }

                CurrentMessagesInChat += ChatMessagesIncrement;
            }
        }

        chatBody.SetScrollY(0f);

        if (loadPrevItem != null)
        {
            if (bShowLoadPrev)
            {
                loadPrevItem.SetText("Load Earlier Messages");
            }
            else
            {
                loadPrevItem.SetText(string.Empty);
            }
        }
    }

    private void AddLoadPreviousButton()
    {
        loadPrevMessagesObject = Instantiate(loadPrevMessagesPrefab) as GameObject;

        if (loadPrevMessagesObject != null)
        {
            chatBody.AddItem(loadPrevMessagesObject, (int)ChatTypes.League);
            chatBody.ScrollToBottom();

            loadPrevItem = loadPrevMessagesObject.GetComponent<ChatLoadItem>();

            if (loadPrevItem != null)
            {
                // The row is given this dialog's GameObject as its button target.
                loadPrevItem.SetButtonMessage(this.gameObject);
            }
        }

        if (loadPrevItem != null)
        {
            // The text stays empty until SetupChatItems knows whether more than one page of
            // history exists.
            loadPrevItem.SetText(string.Empty);
        }
    }

    private void AddMessage(MailMessage message, int tablePosition, bool bUpdatePosition = true)
    {
        var newChatLine = Instantiate(chatLinePrefab) as GameObject;

        if (newChatLine != null)
        {
            ChatLeagueItem newItem = newChatLine.GetComponent<ChatLeagueItem>();

            bool isMe = false;

            // A message is flagged as the user's own when its sender id matches the stored user
            // id.
            if (message.fromPlayerInfo.playerId == _myId)
            {
                isMe = true;
            }

            newItem.Set(_leagueData.GetLeagueUserDataForID(message.fromPlayerInfo.playerId), message.fromPlayerInfo.nickName, isMe, message.body);

            //After adding item need to update scroll
            chatBody.InsertItem(newChatLine, tablePosition, 0);
            chatBody.ScrollToBottom();

            // Rendering an unread message also marks it read on the service, and this includes
            // lines revealed by load-earlier.
            if (!message.isRead)
                Telbeto.Instance.MarkMailAsRead(message.id);
        }

        SetForwardEventsTarget(newChatLine, chatBody.gameObject);
    }

    //---------------------------------------------------------------
    // BUTTONS ACTION
    //---------------------------------------------------------------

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
        Debug.Log("!!!! SENDING MESSAGE TO LEAGUE ID = " + _leagueData.LeagueId);

        // Empty input sends nothing and leaves the field as it is.
        if ((message != null) && (message.text != string.Empty))
        {
            List<string> _tags = new List<string>();

            _tags.Add(_leagueData.LeagueId);

            // One mail per league member, each carrying the league tag, so each member is
            // addressed separately and the tag filter and notification check can find it.
            foreach (LeagueUserData data in _leagueData.LeagueUserDataDictionary.Values)
            {
                var sendMailRequest = Telbeto.Instance.SendMail(AppManager.Instance.StorageManager.UserData.ID, data.ID, string.Empty, message.text, _tags, OnSendMail);
            }

            // Cleared right after the sends are queued; OnSendMail may put the text back.
            message.text = string.Empty;
        }
    }

    void OnSendMail(SendMailMessage sendMailMessage)
    {
        // A failed send restores its body only while the field is still empty, so newer typing is
        // never overwritten. When several sends fail, only the first one restores the text.
        if (!sendMailMessage.succeeded && message != null && message.text == string.Empty)
            message.text = sendMailMessage.request.body;
    }
}
