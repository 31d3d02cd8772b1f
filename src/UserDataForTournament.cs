/// <summary>
/// Bundles one user's ID, name, roster, owned upgrades, active uniform ID, gameplan and progression
/// into a single holder. The parameterless constructor leaves every member at its default, while
/// the other constructor copies each argument into the matching member without checks.
/// </summary>
public class UserDataForTournament
{
	public string ID;
	public string Name;


	public UserDataForTournament()
	{
	}
	
	public UserDataForTournament( string ID, string Name, RosterData RosterData, UpgradesOwned UpgradesOwned, string ActiveUniformID, Gameplan Gameplan, UserProgressionData UserProgressionData )
	{
		this.ID = ID;
		this.Name = Name;
		this.RosterData = RosterData;
		this.UpgradesOwned = UpgradesOwned;
		this.ActiveUniformID = ActiveUniformID;
		this.Gameplan = Gameplan;
		this.UserProgressionData = UserProgressionData;
	}

	public RosterData RosterData { get; set; }
	public UpgradesOwned UpgradesOwned { get; set; }
	public string ActiveUniformID { get; set; }
	public Gameplan Gameplan { get; set; }
	public UserProgressionData UserProgressionData { get; set; }
}
