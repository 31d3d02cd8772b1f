using System;
using System.Xml.Serialization;

/// <summary>
/// The game state shown on the scoreboard: inning, count, outs, runners, runs, hits and errors,
/// plus the tallies the simulation keeps to check its own rates. "-1" marks an empty base in the
/// PlayerOn* and EarnedRunPlayerOn* fields.
/// </summary>
[Serializable]
[XmlTypeAttribute("ScoreboardData")]
public class ScoreboardData
{
	[XmlAttributeAttribute("Inning")]
	public int Inning { get; set; }

	[XmlAttributeAttribute("InningHalf")]
	public EInningHalf InningHalf { get; set; }

	[XmlAttributeAttribute("Balls")]
	public int Balls { get; set; }

	[XmlAttributeAttribute("Strikes")]
	public int Strikes { get; set; }

	[XmlAttributeAttribute("Outs")]
	public int Outs { get; set; }

	[XmlAttributeAttribute("VisitingTeamScore")]
	public int VisitingTeamScore { get; set; }

	[XmlAttributeAttribute("HomeTeamScore")]
	public int HomeTeamScore { get; set; }

	[XmlAttributeAttribute("VisitingTeamHits")]
	public int VisitingTeamHits { get; set; }

	[XmlAttributeAttribute("HomeTeamHits")]
	public int HomeTeamHits { get; set; }

	[XmlAttributeAttribute("VisitingTeamErrors")]
	public int VisitingTeamErrors { get; set; }

	[XmlAttributeAttribute("HomeTeamErrors")]
	public int HomeTeamErrors { get; set; }

	[XmlAttributeAttribute("PlayerOnFirst")]
	public string PlayerOnFirst { get; set; }

	[XmlAttributeAttribute("PlayerOnSecond")]
	public string PlayerOnSecond { get; set; }

	[XmlAttributeAttribute("PlayerOnThird")]
	public string PlayerOnThird { get; set; }

	/// <summary>
	/// The earned-run bases and outs replay the inning without the fielding errors, so runners
	/// who reached or advanced only on an error don't count against the pitcher.
	/// </summary>
	[XmlAttributeAttribute("EarnedRunPlayerOnFirst")]
	public string EarnedRunPlayerOnFirst { get; set; }

	[XmlAttributeAttribute("EarnedRunPlayerOnSecond")]
	public string EarnedRunPlayerOnSecond { get; set; }

	[XmlAttributeAttribute("EarnedRunPlayerOnThird")]
	public string EarnedRunPlayerOnThird { get; set; }

	[XmlAttributeAttribute("EarnedRunOuts")]
	public int EarnedRunOuts { get; set; }

	// Per-game tallies of the simulation, shown by the debug overlay.

	[XmlAttributeAttribute("BallPulledFair")]
	public int BallPulledFair { get; set; }

	[XmlAttributeAttribute("BallPushedFair")]
	public int BallPushedFair { get; set; }

	[XmlAttributeAttribute("HitsOnPulledBalls")]
	public int HitsOnPulledBalls { get; set; }

	[XmlAttributeAttribute("HitsOnPushedBalls")]
	public int HitsOnPushedBalls { get; set; }

	[XmlAttributeAttribute("WeakContacts")]
	public int WeakContacts { get; set; }

	[XmlAttributeAttribute("WeakContactHits")]
	public int WeakContactHits { get; set; }

	[XmlAttributeAttribute("ExpectedWalks")]
	public int ExpectedWalks { get; set; }

	[XmlAttributeAttribute("Walks")]
	public int Walks { get; set; }

	[XmlAttributeAttribute("Doubles")]
	public int Doubles { get; set; }

	[XmlAttributeAttribute("HRs")]
	public int HRs { get; set; }

	[XmlAttributeAttribute("FlyoutTypes")]
	public int FlyoutTypes { get; set; }

	[XmlAttributeAttribute("GroundoutTypes")]
	public int GroundoutTypes { get; set; }

	/// <summary>
	/// Sums of the computed hit and out chances of every at-bat, so their ratio gives the hits the
	/// simulation expected.
	/// </summary>
	[XmlAttributeAttribute("TotalBattingAverageUsed")]
	public float TotalBattingAverageUsed { get; set; }

	[XmlAttributeAttribute("TotalOutsAverageUsed")]
	public float TotalOutsAverageUsed { get; set; }
}
