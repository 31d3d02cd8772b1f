/*
 * Subclass of TeamMenu whose Init and Refresh overrides are empty, so neither does anything.
 */
using UnityEngine;

public class TeamUpgradesMenu : TeamMenu
{
    public override void Init()
    {
    }

    public override void Refresh()
    {
    }
}
