using System;
using System.Collections.Generic;
using System.Xml.Serialization;


[Serializable]
[XmlTypeAttribute("UserTieredSpendingData")]
public class UserTieredSpendingData : Serializable<UserTieredSpendingData>
{
	[XmlElement("UserTieredSpendingEventData")]
	public List<global::UserTieredSpendingEventData> Items = new List<global::UserTieredSpendingEventData>();

	public UserTieredSpendingData()
	{
	}


	/// <summary>
	/// Returns the first entry with a matching ID, or null.
	/// </summary>
	public global::UserTieredSpendingEventData GetByID(string strID)
	{
		if (Items != null)
		{
			foreach (global::UserTieredSpendingEventData itemI in Items)
			{
				if (itemI.EventID == strID)
				{
					return itemI;
				}
			}
		}
		return null;
	}  //end GetByID()


	public global::UserTieredSpendingEventData GetActiveForRightNow()
	{
		// A personal event wins while its end time is still ahead. Otherwise the lookup falls back
		// to the configured event for the current date.
		if (AppManager.Instance.StorageManager.UserData.MiscUserData.PersonalTieredSpenderEventID != null &&
			AppManager.Instance.StorageManager.CurrentDateTime() < AppManager.Instance.StorageManager.UserData.MiscUserData.PersonalTieredSpenderEventEndTime) {
			foreach (global::UserTieredSpendingEventData itemI in Items) {
				if (itemI.EventID == AppManager.Instance.StorageManager.UserData.MiscUserData.PersonalTieredSpenderEventID) {
					return itemI;
				}
			}
		}

		return GetActiveForDate(AppManager.Instance.StorageManager.CurrentDateTime());
	}  //end GetActiveForRightNow()


	/// <summary>
	/// Returns null when no configured event covers the date, or when the user has no entry for it.
	/// </summary>
	public global::UserTieredSpendingEventData GetActiveForDate(DateTime dt)
	{
		TieredSpenderEvent tseActiveEvent = AppManager.Instance.StorageManager.Configuration.TieredSpenderEvents.GetActiveForDate(dt);
		if (tseActiveEvent != null)
		{
			if (Items != null)
			{
				foreach (global::UserTieredSpendingEventData itemI in Items)
				{
					if (itemI.EventID == tseActiveEvent.ID)
					{
						return itemI;
					}
				}
			}
		}

		return null;
	}  //end GetActiveForDate()


	public global::UserTieredSpendingEventData GetVisibleForRightNow()
	{
		//give priority to an event that is currently active
		global::UserTieredSpendingEventData udtse = null;

		if (Items != null)
		{
			foreach (global::UserTieredSpendingEventData itemI in Items)
			{
				if (itemI.Active == true && itemI.Complete == false && itemI.DoesCorrespondingTieredSpenderEventStillExist())
				{
					udtse = itemI;
					break;
				}
			}
		}

		if (udtse == null && Items != null)
		{
			foreach (global::UserTieredSpendingEventData itemI in Items)
			{
				// A completed event stays visible while it has unlocked tiers that have not been
				// collected.
				if (itemI.Complete && itemI.iHighestThresholdCollected < itemI.iHighestThresholdUnlocked) {
					udtse = itemI;
					break;
				}
			}
		}


		return udtse;
	}  //end GetVisibleForRightNow()


	public bool UpdateActiveEventForHardCurrencySpent(int iCurrencySpent)
	{
		global::UserTieredSpendingEventData udtseActive = null;
		bool bDataChanged = false;

		// With no configured event active right now, the spend is ignored and false is returned.
		TieredSpenderEvent eventActiveEvent = AppManager.Instance.StorageManager.Configuration.TieredSpenderEvents.GetActiveForRightNow();
		if (eventActiveEvent != null)
		{
			udtseActive = GetActiveForRightNow();
			// The first spend in an event creates the entry for it.
			if (udtseActive == null)
			{
				//create new tiered spending event
				udtseActive = CreateNewUserTieredSpendingEventDataItem(true, eventActiveEvent.ID);
				Items.Add(udtseActive);
			}

			if (udtseActive != null)
			{
				// The sign of the amount is ignored, so a spend passed in as a negative change
				// still adds to the total.
				if (iCurrencySpent < 0)
				{
					iCurrencySpent = iCurrencySpent * -1;
				}

				int iActiveNewSpentCurrency = udtseActive.CurrencySpent + iCurrencySpent;

				//first tier to test in this loop
				int iTestHighestThresholdUnlocked = udtseActive.iHighestThresholdUnlocked;


				if (iTestHighestThresholdUnlocked < 0) {
					iTestHighestThresholdUnlocked = 0;
				}

				// Starts at the last unlocked tier, or at 0 while it is still -1, and runs to the
				// end. The old-total check below stops an already crossed tier from being reported
				// again. Example: tiers at 100, 250 and 500 gold, 90 already spent and 200 more
				// spent now gives a new total of 290. Tiers 0 and 1 are both crossed and each is
				// reported once, and iHighestThresholdUnlocked ends at 1.
				for (int i = iTestHighestThresholdUnlocked; i < eventActiveEvent.GetTotalTiers(); i++)	//zero-based so use < instead of <=
				{
					TieredSpenderTier tstTier = eventActiveEvent.GetTierByIndex(i);
					if (tstTier != null)
					{
						//this further checks if this tier is triggered but was not unlocked previously
						if (udtseActive.CurrencySpent < tstTier.GoldNeededForReward && iActiveNewSpentCurrency >= tstTier.GoldNeededForReward)
						{
							//got a new one
							udtseActive.iHighestThresholdUnlocked = i;



							//report this for logic
							GameAnalytics.ReportTieredSpenderThresholdEarned(eventActiveEvent, i);

						}
					}
				}


				if (NotificationsManager.Instance != null)
				{
					// A negative index means the new total is still below the first tier, so tier
					// 0 is sent instead.
					int iTierIndex = eventActiveEvent.GetTierIndexBasedOnSpentCurrency(iActiveNewSpentCurrency);
					//send the amount of currency spent, even before this transaction, and after the transaction, so notification can deduce which tier it just "entered"
					if (iTierIndex < 0)
					{
						NotificationsManager.Instance.ShowTieredSpenderNotification(udtseActive.CurrencySpent, iActiveNewSpentCurrency, 0);
					}
					else {
						NotificationsManager.Instance.ShowTieredSpenderNotification(udtseActive.CurrencySpent, iActiveNewSpentCurrency, iTierIndex);
					}
				}

				// Must stay after the tier loop and the notification, because both compare the old
				// total with the new one.
				udtseActive.CurrencySpent = iActiveNewSpentCurrency;


				bDataChanged = true;
			}

		}

		return bDataChanged;
	}  //end UpdateActiveEventForHardCurrencySpent()


	//updates List<global::UserTieredSpendingEventData> Items
	public void UpdateActiveEvents()
	{
		bool bDataChanged = false;

		//go through list of user's tiered spending events, ensuring matching event still exists, or marking as complete if it doesn't and wasn't already
		TieredSpenderEvent eventActiveEvent;
		if (Items != null)
		{
			// Walks backwards so that RemoveAt does not shift entries that are still to be
			// visited.
			for (int i = Items.Count - 1; i >= 0; i--)
			{
				global::UserTieredSpendingEventData iTypedItem = Items[i];
				// Only active, incomplete entries are retired, and only when the configured active
				// event is missing or has a different ID. Inactive or completed entries go to the
				// deletion check instead.
				if (iTypedItem.Active == true && iTypedItem.Complete == false)
				{
					if (iTypedItem.DoesCorrespondingTieredSpenderEventStillExist())
					{
						//should be second check, ensuring they are currently active
						eventActiveEvent = AppManager.Instance.StorageManager.Configuration.TieredSpenderEvents.GetActiveForRightNow();
						bool bInactivateUser = false;
						if (eventActiveEvent == null) {
							bInactivateUser = true;
						}
						else if (eventActiveEvent.ID != iTypedItem.EventID) {
							bInactivateUser = true;
						}

						if (bInactivateUser)
						{
							iTypedItem.Active = false;
							iTypedItem.Complete = true;

							bDataChanged = true;
						}
					}
				}
				else
				{
					//delete old events that we're not using anymore
					if (iTypedItem.CanBeDeleted())
					{
						Items.RemoveAt(i);
						
						bDataChanged = true;
					}
				}
			}
		}


		//see if there is an active event now
		eventActiveEvent = AppManager.Instance.StorageManager.Configuration.TieredSpenderEvents.GetActiveForRightNow();

		if (eventActiveEvent != null)
		{
			//what if user already has a tiered spender event that matches this, with a different active state (active state will changed to true)
			bool bFound = false;
			if (Items != null)
			{
				foreach (global::UserTieredSpendingEventData itemI in Items)
				{
					if (itemI.EventID == eventActiveEvent.ID)
					{
						bFound = true;
						// An entry created inactive by the upcoming-event popup is switched on
						// here once its event goes live.
						if (itemI.Active == false)
						{
							itemI.Active = true;

							bDataChanged = true;
						}
						break;
					}
				}
			}
			if (!bFound)
			{
				//check if user is allowed for this event... tiered-spender events for their appropriate levels only
				if ((AppManager.Instance.StorageManager.UserData.IsQualifiedForStandardTieredSpenderEvents() && eventActiveEvent.AndroidPersonalEvent == false) ||
					 (AppManager.Instance.StorageManager.UserData.IsQualifiedForPersonalTieredSpenderEvents() && eventActiveEvent.AndroidPersonalEvent == true))
				{
					UserTieredSpendingEventData udtseNew = CreateNewUserTieredSpendingEventDataItem(true, eventActiveEvent.ID);
					Items.Add(udtseNew);

					if (eventActiveEvent.AndroidPersonalEvent == true) {
						//report fact that player has begun this
						GameAnalytics.ReportPersonalTieredSpenderEventStarted(eventActiveEvent);
					}

					bDataChanged = true;
				}

			}
		}


		// Saves only when an entry was changed, added or removed.
		if (bDataChanged)
		{
			AppManager.Instance.StorageManager.SaveUserTieredSpendingData();
		}

	}  //end UpdateActiveEvents()



	//if user has an event that completed and this is their first time doing so, alert them about it
	public bool ShouldShowTieredSpendingEventPopupForUserActiveEventThatCompleted(out string eventID)
	{
		eventID = null;

		if (Items != null)
		{
			foreach (global::UserTieredSpendingEventData itemI in Items)
			{
				//placing this here, we can alert them that it's done... even tho it's done, we can go into the event page and see their collected reward state... or if it hasn't been shown yet, trigger it in the content
				if (itemI.Complete == true)
				{
					// While unlocked tiers remain uncollected, this returns true on every call, so
					// setting the flag only stops the popup once everything is collected.
					if (itemI.iHighestThresholdUnlocked > itemI.iHighestThresholdCollected || itemI.UserAlertedThatEventComplete == false)
					{
						//tell player to go into the area and collect those colors!  yes!  woot!
						eventID = itemI.EventID;

						//mark as told, so they don't keep getting reminded of the fact
						itemI.UserAlertedThatEventComplete = true;

						//save flat file data
						AppManager.Instance.StorageManager.SaveUserTieredSpendingData();

						return true;
					}
				}
			}
		}

		return false;

	}  //end ShouldShowTieredSpendingEventPopupForUserActiveEventThatCompleted()



	public bool ShouldShowTieredSpenderPopupNowForActiveEvent(out string eventID)
	{
		bool bTime = false;
		eventID = null;

		if (Items != null)
		{
			//if it's currently active, we need to check if we need show the second screen:
			//"my personal tiered spender ends soon!"...

			bool bNotifySettingsChanged = false;
			Repository<TieredSpenderEvent> tstTieredSpenders = AppManager.Instance.StorageManager.Configuration.TieredSpenderEvents;

			foreach (global::UserTieredSpendingEventData itemI in Items)
			{
				if (itemI.Active == true && itemI.Complete == false)
				{
					// At most one popup is shown per call. The "begun" alert comes first, and only
					// a later call can give the "ends soon" alert.
					if (!itemI.UserAlertedThatEventHasBegun)
					{
						if (itemI.DoesCorrespondingTieredSpenderEventStillExist() == true)
						{
							bTime = true;
							eventID = itemI.EventID;
							//mark as told, so they don't keep getting reminded of the fact
							itemI.UserAlertedThatEventHasBegun = true;
							bNotifySettingsChanged = true;
							
							break;
						}
					}
					else {
						//user alerted that event has begun, we need to check for when it ends

						//get the event itself
						TieredSpenderEvent tseTemp = tstTieredSpenders.GetByID(itemI.EventID);
						if (tseTemp != null)
						{
							//if today is the event's last day, let player know
							if (AppManagerUtils.IsTodayTheLastDay(tseTemp.EventStartDate, tseTemp.EventEndDate) && !itemI.UserAlertedThatEventAlmostComplete)
							{
								//okay, event is ending, alert user accordingly
								bTime = true;
								eventID = itemI.EventID;
								itemI.UserAlertedThatEventAlmostComplete = true;
								bNotifySettingsChanged = true;

								break;
							}
						}

					} 	
				}
			}


			// Saves only when an alert flag was set.
			if (bNotifySettingsChanged)
			{
				AppManager.Instance.StorageManager.SaveUserTieredSpendingData();
			}
		}

		return bTime;
	}  //end ShouldShowTieredSpenderPopupNowForActiveEvent()



	//tst must exist, whether active already (based on date) or not, it gets checked
	public bool ShouldShowTieredSpenderPopupNowForUpcomingEvent(TieredSpenderEvent tse)
	{
		bool bTime = false;

		//if there are no other tiered spender events active today, show the upcoming popup here

		bool bTodayIsTheDay = true;
		if (Items != null)
		{
			foreach (global::UserTieredSpendingEventData itemI in Items)
			{
				// Any existing entry for this event means its upcoming popup was already handled,
				// because that popup creates one.
				if (itemI.EventID == tse.ID)
				{
					//we already have a tiered spenders object for this event, meaning it was no longer brand new!
					bTodayIsTheDay = false;
					break;
				}
				else if (itemI.Active == true) {
					//see if this other event IS still active, meaning so long as it is, we wouldn't be able to show the upcoming tiered spender event regarding the event we passed in here
					if (itemI.DoesCorrespondingTieredSpenderEventStillExist())
					{
						bTodayIsTheDay = false;
						break;
					}
				}
			}
		}


		//for upcoming events, there can be only one! :] [first check if we have qualified for...]
		if (bTodayIsTheDay)
		{
			if ((AppManager.Instance.StorageManager.UserData.IsQualifiedForStandardTieredSpenderEvents() && tse.AndroidPersonalEvent == false) ||
					(AppManager.Instance.StorageManager.UserData.IsQualifiedForPersonalTieredSpenderEvents() && tse.AndroidPersonalEvent == true))
			{
				bTime = true;

				//create new event... save changed data
				UserTieredSpendingEventData udtseNew = CreateNewUserTieredSpendingEventDataItem(false, tse.ID);
				Items.Add(udtseNew);

				//save flat file data
				AppManager.Instance.StorageManager.SaveUserTieredSpendingData();
			}
		}

		return bTime;
	}  //end ShouldShowTieredSpenderPopupNowForUpcomingEvent()



	public UserTieredSpendingEventData CreateNewUserTieredSpendingEventDataItem(bool bActive, string strID)
	{
		global::UserTieredSpendingEventData udtseNew = new global::UserTieredSpendingEventData();
		udtseNew.Active = bActive;
		udtseNew.EventID = strID;
		udtseNew.Complete = false;
		udtseNew.CurrencySpent = 0;
		// -1 means no tier has been unlocked or collected yet.
		udtseNew.iHighestThresholdUnlocked = -1;
		udtseNew.iHighestThresholdCollected = -1;
		udtseNew.UserAlertedThatEventHasBegun = false;
		udtseNew.UserAlertedThatEventAlmostComplete = false;
		udtseNew.UserAlertedThatEventComplete = false;

		return udtseNew;
	}  //end CreateNewUserTieredSpendingEventDataItem()


}  //end UserTieredSpendingData()
