/*
 * Dialog for swapping a roster player. Set records the player and a callback, shows that player in
 * a fixed slot, and lists under a title each player that RosterData reports as eligible for that
 * player's slot. Tapping a row calls Swap, which exchanges roster positions and handles swaps
 * involving the inactive list separately. It then saves the roster, and when the save reports
 * back, OnRosterSwap passes both player IDs to the callback and closes the dialog.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TeamSwapDialog : UIDialog
{
    

    #region Inspector

    public UIVTable table;

    public GameObject rosterItemPrefab;

    public GameObject rosterTitlePrefab;

    public GameObject rosterItemForSwap;

    #endregion

    #region Private fields

    /// <summary>
    /// Player the dialog was opened for, kept until the save callback reports it.
    /// </summary>
    private string _playerId;
    /// <summary>
    /// Player picked in Swap, stored so OnRosterSwap can report it after the save call returns.
    /// </summary>
    private string withPlayerId;

    private Action<string, string> _callbackAction;

    #endregion

    #region Public methods

    public void Set(string playerId, Action<string, string> callbackAction)
    {
        _playerId = playerId;
        _callbackAction = callbackAction;

        RosterData rosterData = AppManager.Instance.StorageManager.UserData.RosterData;

        table.Clear();

        ERosterPositionType playerRosterPosition = rosterData.GetPosition(playerId);


        

        SetRosterItemForSwap(playerId);

        AddRosterTitle("Tap Player Below To Swap");
        List<string> idOfPlayersEligeblesToSwap;
        // For an inactive player the eligibility query also receives the player's ID; active
        // positions are queried by position alone.
        if(playerRosterPosition == ERosterPositionType.Inactive)
        {
            idOfPlayersEligeblesToSwap = rosterData.GetListOfPlayerIDsEligibleToSwapIntoThisPlayersRosterSlot(playerRosterPosition, playerId);
        }
        else
        {
            idOfPlayersEligeblesToSwap = rosterData.GetListOfPlayerIDsEligibleToSwapIntoThisPlayersRosterSlot(playerRosterPosition);
        }

        foreach (string playerIDOfPlayerEligibleToSwap in idOfPlayersEligeblesToSwap)
        {
            AddNewRosterItem(playerIDOfPlayerEligibleToSwap);
        }
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Empty body, passed to each row as its refresh action.
    /// </summary>
    private void Refresh()
    {

    }

	protected void AddNewRosterItem(string playerId)
    {
        GameObject itemObject = (GameObject)Instantiate(rosterItemPrefab);

        if (itemObject != null)
        {
            TeamRosterItem teamRosterItem = itemObject.GetComponent<TeamRosterItem>();
            // Each row gets Swap as its tap action, null as the third argument and the empty
            // Refresh.
            teamRosterItem.Set(playerId, Swap, null, Refresh);


            // The prefab must contain the child path GetChild(0)/New/Player1/PlayerPicture with
            // these three children; each lookup chains off the previous one.
            Transform circle = itemObject.transform.GetChild(0).FindChild("New").FindChild("Player1").FindChild("PlayerPicture").FindChild("PictureCircleTexture").transform;
            Transform pic = itemObject.transform.GetChild(0).FindChild("New").FindChild("Player1").FindChild("PlayerPicture").FindChild("PictureTexture").transform;
            Transform sle = itemObject.transform.GetChild(0).FindChild("New").FindChild("Player1").FindChild("PlayerPicture").FindChild("PictureCircleSil").transform;

            Vector3 temp;

            // The three images are layered by world z, keeping x and y: circle at -2, picture at
            // -1 and silhouette at 0.
            if (circle != null)
            {

                temp = circle.position;
                temp.z = -2;
                circle.position = temp;

                temp = pic.position;
                temp.z = -1;
                pic.position = temp;

                temp = sle.position;
                temp.z = 0;
                sle.position = temp;
            }



            table.AddItem(itemObject, playerId);

            // Row events are forwarded to the table object, the same way as for the title row.
            SetForwardEventsTarget(itemObject, table.gameObject);
        }
    }

    protected void SetRosterItemForSwap(string playerId)
    {
        if (rosterItemForSwap != null)
        {
            TeamRosterItem teamRosterItem = rosterItemForSwap.GetComponent<TeamRosterItem>();

            teamRosterItem.Set(playerId, Swap, null, Refresh);
        }
    }

    private void AddRosterTitle(string title)
    {
        GameObject itemObject = (GameObject)Instantiate(rosterTitlePrefab);

        if (itemObject != null)
        {
            TeamRosterSectionTitleItem rosterSectionTitleItem = itemObject.GetComponent<TeamRosterSectionTitleItem>();

            rosterSectionTitleItem.Set(title);
            // The title label is moved to a fixed local offset. The title's table ID is the empty
            // string, so it carries no player ID.
            rosterSectionTitleItem.titleLabel.transform.localPosition = new Vector3(-163, 1, -5);

            table.AddItem(itemObject, string.Empty);

            SetForwardEventsTarget(itemObject, table.gameObject);
        }
    }

    private void Info(string playerID)
    {
        Debug.Log("Info pressed: " + playerID);
        PlayerData playerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(playerID);

        ShellManager.Instance.ShowPlayerInfoDialog(playerData, _callbackAction);

        Close();
    }

    private void Swap(string withPlayerId)
    {
        this.withPlayerId = withPlayerId;

        PlayerData mainPlayerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(_playerId);
        PlayerData secondPlayerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(withPlayerId);

        RosterData rosterData = AppManager.Instance.StorageManager.UserData.RosterData;

        // The two positions decide the branch. When exactly one player is inactive, that player
        // takes the other's position through SwapWithInactive and the inactive list is saved as
        // well. Every other case, including two inactive players, swaps the positions directly.
        ERosterPositionType myRosterPosition = rosterData.GetPosition(mainPlayerData.ID);
        ERosterPositionType otherRosterPosition = rosterData.GetPosition(secondPlayerData.ID);

        //Check which player in inactive
        if (myRosterPosition == ERosterPositionType.Inactive && otherRosterPosition != ERosterPositionType.Inactive)
        {
            //_playerId sa trenutne ekrana je inactive
            //otherRosterPosition je active te pozicije
            //treba zamjeniti _playerId i tu poziciju

            AppManager.Instance.StorageManager.UserData.RosterData.SwapWithInactive(mainPlayerData.ID, otherRosterPosition);
            AppManager.Instance.StorageManager.SaveInactivePlayersData();
        }
        else if (otherRosterPosition == ERosterPositionType.Inactive && myRosterPosition != ERosterPositionType.Inactive)
        {
            //secondPlayerData je sa strane koja je inactive
            //myRosterPosition je pozicija
            //zamjeni _playerId i myRosterPosition

            AppManager.Instance.StorageManager.UserData.RosterData.SwapWithInactive(secondPlayerData.ID, myRosterPosition);

            AppManager.Instance.StorageManager.SaveInactivePlayersData();
        }
        else
        {
            //normalna zamjena
            AppManager.Instance.StorageManager.UserData.RosterData.Swap(myRosterPosition, otherRosterPosition);
        }

        //Save players data

        AppManager.Instance.StorageManager.SaveRosterData(OnRosterSwap);
    }

    private void CancelAction()
    {
        Debug.Log("Cancelling...");

        AppManager.Instance.GameSoundManager.PlayUISlide();

        Close();
    }

    /// <summary>
    /// Runs when SaveRosterData reports back. The success flag is not read, so the callback and
    /// Close run regardless of the result.
    /// </summary>
    private void OnRosterSwap(bool success)
    {
        Debug.Log("Roster players are swapped.");

        if (_callbackAction != null)
        {
            _callbackAction(_playerId, withPlayerId);
        }

        Close();
    }

    #endregion
}
