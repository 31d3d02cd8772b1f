/*
 * Saves one more unlocked franchise-player slot to the server and, once the save succeeds, reports
 * the hard-currency spend to analytics. The slot count is raised locally in Start before the
 * roster attribute is built, so the saved attribute carries the new count.
 */
using UnityEngine;
using System.Collections.Generic;
using zenmetor.Telbeto;

public class IncrementFranchiseSlotsAction : GameAction
{
  public IncrementFranchiseSlotsAction()
    : base()
  {
  }

  public override void Start()
  {
    base.Start();

    if (Telbeto.Instance.loginType == LoginType.NONE)
    {
      // When login is off the slot count is left unchanged.
      Terminate();
      return;
    }

    //New slot was already purchased on the client side, just need to save it to the cloud
    AppManager.Instance.StorageManager.UserData.FranchiseRosterData.UnlockedSlots++;
    List<PlayerAttribute> newAttributes = new List<PlayerAttribute>();

    PlayerAttribute franchiseRosterAttribute = TelbeToAttribute.FranchiseRosterAttribute(AppManager.Instance.StorageManager.UserData);
    newAttributes.Add(franchiseRosterAttribute);

    Telbeto.Instance.SetAttributes(Telbeto.Instance.playerInfo.playerId, newAttributes, new SetAttributesMessage.OnResponse(OnSetAttributes));
  }

  private void OnSetAttributes(SetAttributesMessage message)
  {
    if (message.response.status == Status.SUCCESS)
    {
      FranchiseRosterData currentFranchise = AppManager.Instance.StorageManager.UserData.FranchiseRosterData;
      FranchisePlayers configData = AppManager.Instance.StorageManager.Configuration.FranchisePlayers;
      // The cost table is indexed by the new count minus one: after the increment, UnlockedSlots 3
      // reads HardCurrencyCost[2] and reports item FP_SLOT_3.
      int cost = configData.HardCurrencyCost[currentFranchise.UnlockedSlots - 1];
      string item = "FP_SLOT_" + currentFranchise.UnlockedSlots;
      string itemCategory = "FP_Slot";

      GameAnalytics.ReportCurrencySpentOnAnItem(true, cost, item, itemCategory);
      Finish();
    }
    else
    {
      Terminate();
    }
  }
}
