/*
 * Refreshes the user's list of games from the Telbeto groups the player belongs to. Start uses the
 * storage manager's RefreshInProgress flag to guard against overlapping refreshes, and GetGames
 * then requests group metadata. OnGetMyGroupsMetaData keeps only "Game" groups changed since the
 * last stored timestamp and requests their attributes. OnGetGroupsAttributesById rebuilds entries,
 * records nudge times, and prunes old or expired games. On every path that ends a refresh this
 * action started, RefreshInProgress is cleared and the callback is invoked.
 */
using UnityEngine;
using System;
using zenmetor.Telbeto;
using System.Collections.Generic;
using System.Linq;

public class RefreshGameListAction : GameAction
{
	private System.Action<bool> _callback;
	/// <summary>
	/// Holds the name of every "Game" group in the server reply. It is used later to drop local
	/// games that no longer appear.
	/// </summary>
	private List<string> existingGameNames = new List<string>();

	public RefreshGameListAction(System.Action<bool> callback)
	{
		_callback = callback;
	}
	
	public override void Start()
	{
		base.Start();

		// Another refresh is already running, so this one reports success and finishes without
		// fetching anything.
		if(AppManager.Instance.StorageManager.RefreshInProgress) {
			if (_callback != null) {
				_callback(true);
			}
			Finish();
			return;
		}

		if (Telbeto.Instance.loginType == LoginType.NONE)	{
			Terminate();
			if (_callback != null) {
				_callback(false);
			}
			return;
		}

		// Set only after the login check, so the early returns above never leave the flag set.
		AppManager.Instance.StorageManager.RefreshInProgress = true;

		GetGames();
	}
	
	private void GetGames()
	{
		Telbeto.Instance.GetMyGroupsMetaData (
			0,
			0,
			OnGetMyGroupsMetaData,
			20);
	}
	
	private void OnGetMyGroupsMetaData (GetMyGroupsMetaDataMessage message)
	{
		BaseStorageManager storageManager = AppManager.Instance.StorageManager;
		UserData storageUserData = storageManager.UserData;

		if (message.response.status == ResponseCode.OK)
		{
			List<GroupMetaData> groupMetaDatas = message.response.groups;
			List<string> gameIDs = new List<string>();

			foreach (GroupMetaData gmd in groupMetaDatas) {
				if (gmd.type != null && gmd.type.Equals("Game")) {
					existingGameNames.Add(gmd.name);
					DateTime lastUpdated;
					// A group is fetched only if it is new or its server time is strictly later
					// than the stored one. With a stored time of 10:00, a server time of 10:05 is
					// fetched and 10:00 is skipped. The stored time is updated before the fetch
					// happens.
					bool hasEntry = storageUserData.GameList.GamesLastUpdated.TryGetValue(gmd.groupId, out lastUpdated);
					if (hasEntry) {
						if (DateTime.Compare(gmd.lastUpdatedDate, lastUpdated) > 0) {
							gameIDs.Add(gmd.groupId);
							storageUserData.GameList.GamesLastUpdated[gmd.groupId] = gmd.lastUpdatedDate;
						} else {
						}
					} else {
						gameIDs.Add (gmd.groupId);
						storageUserData.GameList.GamesLastUpdated[gmd.groupId] = gmd.lastUpdatedDate;
					}
				}
			}

			List<string> attributes = new List<string>() { 
				ETelbeToGroupAttributeKey.Compressed.ToString(), 
				ETelbeToGroupAttributeKey.GameMetaDataCompressed.ToString(), 
				ETelbeToGroupAttributeKey.GameMetaData.ToString(),
				ETelbeToGroupAttributeKey.HomeTeamLastNudged.ToString (),
				ETelbeToGroupAttributeKey.VisitingTeamLastNudged.ToString ()
			};

			// With nothing changed, the refresh ends here without pruning or setting
			// RefreshNeeded.
			if (gameIDs.Count > 0) {
				Telbeto.Instance.GetGroupsAttributesById(gameIDs,
				                                       attributes,
				                                       OnGetGroupsAttributesById,
				                                       20);
			} else {
				Finish();
				storageManager.RefreshInProgress = false;

				if (_callback != null) {
					_callback(true);
				}
				return;
			}

		}
		else
		{
			storageManager.RefreshInProgress = false;
			Terminate();
			if (_callback != null) {
				_callback(false);
			}
			// The reply description is logged after the callback has already run.
			Debug.Log("Error refreshing game list, retryihng: " + message.response.description);
		}
	}

	private void OnGetGroupsAttributesById(GetGroupsAttributesByIdMessage message)
	{
		BaseStorageManager storageManager = AppManager.Instance.StorageManager;
		UserData storageUserData = storageManager.UserData;

		bool result = false;
		if (message.response.status == ResponseCode.OK)
		{
			result = true;

			//Lets first remove games that we don't know about, such as deleted games or ones from before where the list maight of been ofter it should
			//i.e. the game was deleted
			foreach(GameMetaData gmd in storageUserData.GameList.ToList()) {
				// Each local game's ID is checked against the collected group names. A game whose
				// ID is not among them is deleted locally.
				if (!existingGameNames.Exists(x=>x.Equals(gmd.ID))) {
					storageUserData.GameList.Delete(gmd.ID);
				}
			}

			foreach(GroupAttributes groupAttrs in message.response.groupsAndAttributes)
			{
                // Groups returned with no attributes are skipped and leave their local entry
                // unchanged.
                if (groupAttrs.attributes.Count > 0)
                {
                    var compressedAttr = groupAttrs.attributes.Find(item => item.name == ETelbeToGroupAttributeKey.Compressed.ToString());
                    bool isCompressed = false;
                    if (compressedAttr != null)
                    {
                        isCompressed = (bool)compressedAttr.value;
                    }
                    GameMetaData gmd;
                    if (isCompressed)
                    {
                        GroupAttribute gameMetaDataCompressedAttr = groupAttrs.attributes.Find(
                            attr => attr.name.Equals(ETelbeToGroupAttributeKey.GameMetaDataCompressed.ToString()));
                        gmd = Serializable<GameMetaData>.FromXML(DataCompression.DecompressString((byte[])gameMetaDataCompressedAttr.value));
                    }
                    else
                    {
                        GroupAttribute gameMetaDataAttr = groupAttrs.attributes.Find(
                            attr => attr.name.Equals(ETelbeToGroupAttributeKey.GameMetaData.ToString()));
                        gmd = Serializable<GameMetaData>.FromXML(gameMetaDataAttr.value.ToString());
                    }
                    storageUserData.GameList.AddOrUpdate(gmd);


                    // While a nudge is being written, GameOpponentNudges is not touched for any
                    // game in this reply.
                    if (!storageManager.NudgeInProgress)
                    {
                        GroupAttribute groupAttr;

                        // Reads the timestamp for the user's own side, the same attribute
                        // NudgeOpponentAction writes for that user.
                        if (gmd.HomeTeamUserID == storageManager.UserData.ID)
                        {
                            groupAttr = groupAttrs.attributes.Find(item => item.name == ETelbeToGroupAttributeKey.HomeTeamLastNudged.ToString());
                        }
                        else
                        {
                            groupAttr = groupAttrs.attributes.Find(item => item.name == ETelbeToGroupAttributeKey.VisitingTeamLastNudged.ToString());
                        }

                        if (groupAttr != null)
                        {
                            DateTime groupAttrDateTime;
                            try
                            {
                                groupAttrDateTime = Convert.ToDateTime(groupAttr.value);
                            }
                            catch (Exception)
                            {
                                // An unparseable value falls back to the current time instead of
                                // failing the refresh.
                                groupAttrDateTime = storageManager.CurrentDateTime();
                            }

                            storageUserData.GameOpponentNudges[gmd.ID] = groupAttrDateTime;
                        }
                    }
                    else
                    {
                        Debug.Log("Not updating nudge list, nudging is currently in progress...");
                    }
                }
            }

			//Prune the number of history games with deletion
			List<GameMetaData> myGames = storageManager.UserData.GameList.ToList();

			List<GameMetaData> historyGames = myGames.FindAll(x=>x.HistoryGame()).ToList();

			// History games are sorted newest first by LastUpdatedTime.
			List <GameMetaData> orderedHistoryGames = historyGames.OrderBy(x => x.LastUpdatedTime).Reverse().ToList();

			int orderedHistoryGameIterator = 0;
			foreach (GameMetaData gmd in orderedHistoryGames) {
				// The first three history games are kept unless NeedsDeletion says otherwise, and
				// every later one is left and deleted. With five history games, the two oldest go.
				if (gmd.NeedsDeletion(Telbeto.Instance.GetUtcTime()) || orderedHistoryGameIterator >= 3) {
					// The LeaveGroup reply is ignored, and the local entry is deleted at once
					// without waiting for it.
					Telbeto.Instance.LeaveGroup(gmd.ID, "Game", OnLeaveGroup);
					storageUserData.GameList.Delete (gmd.ID);
				}
				orderedHistoryGameIterator++;
			}

			foreach (GameMetaData gmd in myGames) {
				// MinValue and MaxValue both mean no expiry; otherwise a game past
				// DateTimeAutoExpire is left and deleted. This loop walks the snapshot taken
				// before pruning.
				if (gmd.DateTimeAutoExpire != DateTime.MaxValue && gmd.DateTimeAutoExpire != DateTime.MinValue) {
					if (AppManager.Instance.StorageManager.CurrentDateTime() > gmd.DateTimeAutoExpire) {
						Telbeto.Instance.LeaveGroup(gmd.ID, "Game", OnLeaveGroup);
						storageUserData.GameList.Delete(gmd.ID);
					}
				}
			}

			// Set only on this path, after games were fetched and pruned.
			storageManager.RefreshNeeded = true;
			Finish();			
			storageManager.RefreshInProgress = false;

			if (_callback != null)
			{
				_callback(result);
			}
		}
		else
		{
			result = false;
			storageManager.RefreshInProgress = false;
			Terminate();

			if (_callback != null)
			{
				_callback(false);
			}
		}
	}

	private void OnLeaveGroup(LeaveGroupMessage message)
	{
		//No op one this since we really don't want information
	}
}
