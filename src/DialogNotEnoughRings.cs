/*
 * Shows which of three ring consumables the player is short of and sends them where to earn more.
 * Set records a flag per ring colour and hides all three ring objects. It then moves each lacking
 * ring onto a layout anchor chosen by how many are lacking (one, two or three) and shows it.
 * GetMoreAction reads the same flags to pick a ShellManager screen.
 */
using System.Linq;
using UnityEngine;

public class DialogNotEnoughRings : UIDialog
{
	public GameObject GreenRing;
	public GameObject BlueRing;
	public GameObject PurpleRing;

	public Transform SingleObject1;
	public Transform DoubleObject1;
	public Transform DoubleObject2;
	public Transform TripleObject1;
	public Transform TripleObject2;
	public Transform TripleObject3;

    /// <summary>
    /// Written by Set and read by GetMoreAction, so Set must run first for the button to pick the
    /// right screen.
    /// </summary>
    private bool greenRingFailed = false;
    private bool blueRingFailed = false;
    private bool purpleRingFailed = false;

    public void Set(ConsumableType[] failedCurrencies)
    {
        greenRingFailed = failedCurrencies.Contains<ConsumableType>(ConsumableType.GREEN_RING);
        blueRingFailed = failedCurrencies.Contains<ConsumableType>(ConsumableType.BLUE_RING);
        purpleRingFailed = failedCurrencies.Contains<ConsumableType>(ConsumableType.PURPLE_RING);

        // All rings are hidden first so that rings lacking in an earlier call do not stay visible;
        // with zero lacking rings none is shown.
        GreenRing.SetActive(false);
        BlueRing.SetActive(false);
        PurpleRing.SetActive(false);

        int count = 0;
        count += greenRingFailed ? 1 : 0;
        count += blueRingFailed ? 1 : 0;
        count += purpleRingFailed ? 1 : 0;

        // Rings are placed in a fixed priority of blue, green, then purple, regardless of their
        // order in the input array.
        if(count == 1)
        {
            GameObject ring = null;
            if (blueRingFailed)
            {
                ring = BlueRing;
            }
            else if (greenRingFailed)
            {
                ring = GreenRing;
            }
            else if(purpleRingFailed)
            {
                ring = PurpleRing;
            }

            ring.transform.localPosition = SingleObject1.localPosition;
            ring.SetActive(true);
        }

        else if (count == 2)
        {
            GameObject ring1 = null;
            GameObject ring2 = null;

            bool hasGreen = false;
            bool hasBlue = false;
            bool hasPurple = false;

            // The first match takes the first anchor and sets its has-flag so the second search
            // skips it. Example: green and purple lacking gives green on DoubleObject1 and purple
            // on DoubleObject2.
            if (blueRingFailed)
            {
                ring1 = BlueRing;
                hasBlue = true;
            }
            else if (greenRingFailed)
            {
                ring1 = GreenRing;
                hasGreen = true;
            }
            else if (purpleRingFailed)
            {
                ring1 = PurpleRing;
                hasPurple = true;
            }

            if (blueRingFailed && !hasBlue)
            {
                ring2 = BlueRing;
            }
            else if (greenRingFailed && !hasGreen)
            {
                ring2 = GreenRing;
            }
            else if (purpleRingFailed && !hasPurple)
            {
                ring2 = PurpleRing;
            }

            ring1.transform.localPosition = DoubleObject1.localPosition;
            ring1.SetActive(true);

            ring2.transform.localPosition = DoubleObject2.localPosition;
            ring2.SetActive(true);
        }
        else if(count == 3)
        {
            GameObject ring1 = null;
            GameObject ring2 = null;
            GameObject ring3 = null;

            bool hasGreen = false;
            bool hasBlue = false;
            bool hasPurple = false;

            // With all three lacking, the chains yield blue, green, purple on TripleObject1 to
            // TripleObject3 in that order.
            if (blueRingFailed)
            {
                ring1 = BlueRing;
                hasBlue = true;
            }
            else if (greenRingFailed)
            {
                ring1 = GreenRing;
                hasGreen = true;
            }
            else if (purpleRingFailed)
            {
                ring1 = PurpleRing;
                hasPurple = true;
            }

            if (blueRingFailed && !hasBlue)
            {
                ring2 = BlueRing;
                hasBlue = true;
            }
            else if (greenRingFailed && !hasGreen)
            {
                ring2 = GreenRing;
                hasGreen = true;
            }
            else if (purpleRingFailed && !hasPurple)
            {
                ring2 = PurpleRing;
                hasPurple = true;
            }

            if (blueRingFailed && !hasBlue)
            {
                ring3 = BlueRing;
            }
            else if (greenRingFailed && !hasGreen)
            {
                ring3 = GreenRing;
            }
            else if (purpleRingFailed && !hasPurple)
            {
                ring3 = PurpleRing;
            }

            ring1.transform.localPosition = TripleObject1.localPosition;
            ring1.SetActive(true);

            ring2.transform.localPosition = TripleObject2.localPosition;
            ring2.SetActive(true);

            ring3.transform.localPosition = TripleObject3.localPosition;
            ring3.SetActive(true);
        }
    }

    /// <summary>
    /// Picks a destination by the same blue, green, purple priority: leagues for blue, tournaments
    /// for green, the daily compete screen for purple, and leagues when no ring is flagged.
    /// </summary>
    private void GetMoreAction()
	{
		if (blueRingFailed)
		{
			ShellManager.Instance.CompeteLeaguesPressed();
		}
		else if (greenRingFailed)
		{
			ShellManager.Instance.CompeteTournamentsPressed();
		}
        else if (purpleRingFailed)
        {
            ShellManager.Instance.CompeteDailyPressed();
        }
        else
        {
            ShellManager.Instance.CompeteLeaguesPressed();
        }

		this.Close();
	}
}
