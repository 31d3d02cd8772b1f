/*
 * Fills one chat row in a league chat, showing a message on the local player's side or on the
 * opponent's side depending on bMe. Set activates the matching side's GameObject, writes the
 * sender's uppercase first letter and the message into that side's labels, and blanks the other
 * side's labels so a reused row carries no leftover text. The initial is tinted from the league's
 * light color and both helmet sprites from its dark color, each through UniformData.StringToColor
 * with a fallback string when the color is null. Every widget is optional and is skipped when
 * unassigned.
 */
using System;
using UnityEngine;
using Zenmetor.Localization;

public class ChatLeagueItem : MonoBehaviour
{
    public GameObject gameObjectMe = null;
    public GameObject gameObjectOpponent = null;

    public UILabel myInitialLabel = null;
    public UILabel opponentInitialLabel = null;
    public UILabel myLineLabel = null;
    public UILabel opponentLineLabel = null;
    public UILabel opponentNameLabel = null;

    public UISprite myHelmetBill = null;
    public UISprite myHelmetBase = null;

    public UISprite opponentHelmetBill = null;
    public UISprite opponentHelmetBase = null;

    public void Set(LeagueUserData leagueUserData, string fromPlayerId, bool bMe, string textBody)
    {

        // A null leagueUserData leaves the row untouched, including which side is active.
        if (leagueUserData != null)
        {
            string userName = leagueUserData.Name;

            if (gameObjectMe != null)
            {
                gameObjectMe.SetActive(bMe);
            }

            if (gameObjectOpponent != null)
            {
                gameObjectOpponent.SetActive(!bMe);
            }

            if (bMe)
            {


                if (myInitialLabel != null)
                {
                    // Requires a non-empty Name, because Substring(0, 1) throws on an empty
                    // string; for a name "abc" the label shows "A".
                    myInitialLabel.text = userName.Substring(0, 1).ToUpper();
                    Color32 color = UniformData.StringToColor(leagueUserData.PrimaryLightColor ?? "0xffffff");
                    myInitialLabel.color = color;
                }

                if (opponentInitialLabel != null)
                {
                    opponentInitialLabel.text = string.Empty;
                }

                if (myLineLabel != null)
                {
                    myLineLabel.text = textBody;
                }

                if (opponentLineLabel != null)
                {
                    opponentLineLabel.text = string.Empty;
                }

                // Both helmet parts must be assigned, and the bill and base receive the same dark
                // color.
                if (myHelmetBase != null && myHelmetBill != null)
                {
                    Color32 color = UniformData.StringToColor(leagueUserData.PrimaryDarkColor ?? "0x000000");
                    myHelmetBase.color = color;
                    myHelmetBill.color = color;
                }
            }

            else
            {

                if (opponentInitialLabel != null)
                {
                    opponentInitialLabel.text = userName.Substring(0, 1).ToUpper();
                    Color32 color = UniformData.StringToColor(leagueUserData.PrimaryLightColor ?? "0xffffff");
                    opponentInitialLabel.color = color;
                }

                if (myInitialLabel != null)
                {
                    myInitialLabel.text = string.Empty;
                }

                if (opponentLineLabel != null)
                {
                    opponentLineLabel.text = textBody;
                }
                // Only the opponent side shows a name label; the bMe branch never changes it, so
                // it is activated here rather than hidden there.
                if (opponentNameLabel != null)
                {
                    opponentNameLabel.gameObject.SetActive(true);
                    opponentNameLabel.text = userName;
                }

                if (myLineLabel != null)
                {
                    myLineLabel.text = string.Empty;
                }

                if (opponentHelmetBase != null && opponentHelmetBill != null)
                {
                    Color32 color = UniformData.StringToColor(leagueUserData.PrimaryDarkColor ?? "0x000000");
                    opponentHelmetBase.color = color;
                    opponentHelmetBill.color = color;

                }
            }


        }
    }
}
