/*
 * Asks the user to confirm resigning the active game, with warning text chosen by whether
 * resigning carries a penalty and by the match type. YesAction shows network progress, starts an
 * asynchronous resign request and dismisses the dialog. ResignCallback then hides the progress and
 * either stops gameplay and loads the menu or offers a retry that repeats YesAction.
 */
using UnityEngine;

public class DialogResignationConfirmation : UIDialog
{
    public UILabel textLabelInfo;
    public UILabel textLabelConfirmation;
 
    #region Overrides
	
    #endregion
	
	#region Public Methods
    public void Setup(bool bWillUserGetPenaltyByResigning)
	{
        // Only textLabelInfo is null-checked, and textLabelConfirmation is set inside this block,
        // so both labels are left unchanged when textLabelInfo is unassigned.
        if (textLabelInfo != null)
		{
            if (bWillUserGetPenaltyByResigning)
            {
                // Tournament, League and Prime Event simulations each get their own penalty text,
                // and any other match type gets the division-win warning.
                if (AppManager.Instance.ActiveGame.Matchup == MatchType.TournamentSimulation)
                {

                    textLabelInfo.text = Zenmetor.Localization.Strings.GetString("Resigning will eliminate you from the Tournament!");
                }
               
                else
                    if (AppManager.Instance.ActiveGame.Matchup == MatchType.LeagueSimulation)
                    {

                        textLabelInfo.text = Zenmetor.Localization.Strings.GetString("Resigning will result in you losing this League Game");
                    }
                    else
                        if (AppManager.Instance.ActiveGame.Matchup == MatchType.PrimeEventSimulation)
                        {

                            textLabelInfo.text = Zenmetor.Localization.Strings.GetString("Resigning will result in you losing this Prime Event Game");
                        }
                        else
                        {
                            textLabelInfo.text = Zenmetor.Localization.Strings.GetString("Resigning while losing will cost you a Division Win!");
                        }

                textLabelInfo.color = Color.red;
                textLabelConfirmation.text = Zenmetor.Localization.Strings.GetString("Are you sure you want to do this?");
            }
            else
            {
                textLabelInfo.text   = Zenmetor.Localization.Strings.GetString("End this game now...");
                textLabelConfirmation.text = Zenmetor.Localization.Strings.GetString("Are you sure?");
            }
        }
    }

    public void YesAction()
    {
       
        HUDController.Instance.ShowNetworkProgress();
        
        HUDController.Instance.ResignFromActiveGame(new System.Action<bool>(ResignCallback));
		
		// The dialog is dismissed right after the request is sent, without waiting for
		// ResignCallback, which uses only the HUD and gameplay singletons.
		if (controller) {
			controller.Dismiss();
		}     
    }
    
    public void NoAction()
    {
        if (controller) {
			controller.Dismiss();
		}
		
    }   
    
    public void ResignCallback(bool success)
    {
        HUDController.Instance.HideNetworkProgress();
 		
        if(success)
        {
            GameplayManager.Instance.Stop();
            Loading.LoadMenu();        
        }
        else
        {
           // The retry prompt is handed YesAction, so a retry shows progress again, resends the
           // request and reports back here.
           HUDController.Instance.ShowNetworkRetry(new System.Action(YesAction));
 		}
    }
  
	
	#endregion		
}
