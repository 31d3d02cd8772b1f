using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Zenmetor.Localization;

/// <summary>
/// The log of one half-inning, shown to the opponent as "Previously": who pitched, the scores
/// before and after, each plate appearance with its events, and the inning's totals.
/// </summary>
[Serializable]
[XmlTypeAttribute("InningLogEntry")]
public class InningLogEntry
{
	/// <summary>
	/// One line of a play. Text is a localization key and format, with {0} filled by Name.
	/// </summary>
	[Serializable]
	[XmlTypeAttribute("EventLogEntry")]
	public class EventLogEntry
	{
		[XmlAttributeAttribute("Text")]
		public string Text { get; set; }

		[XmlAttributeAttribute("Name")]
		public string Name { get; set; }

		/// <summary>
		/// The play's main result; the other events are follow-ups such as runners moving and runs
		/// scoring, which a later extra-base attempt on the same play rewrites.
		/// </summary>
		[XmlAttributeAttribute("Core")]
		public bool Core { get; set; }

		public string GetLocalizedString() {
			return string.Format(Strings.GetString(Text), Name);
		}
	}

	/// <summary>
	/// One plate appearance, or a substitution logged between them (no BatterName then).
	/// </summary>
	[Serializable]
	[XmlTypeAttribute("PlayLogEntry")]
	public class PlayLogEntry
	{
		public PlayLogEntry() {
			Events = new List<EventLogEntry>();
		}

		[XmlAttributeAttribute("BatterName")]
		public string BatterName { get; set; }

		[XmlAttributeAttribute("OutsCount")]
		public int OutsCount { get; set; }

		/// <summary>
		/// Localization key such as "Man on 1st"; null with the bases empty.
		/// </summary>
		[XmlAttributeAttribute("MenOnBaseStatus")]
		public string MenOnBaseStatus { get; set; }

		[XmlElementAttribute("Event")]
		public List<EventLogEntry> Events { get; set; }

		public void AddEvent(string text, string name, bool bCore) {
			EventLogEntry evt = new EventLogEntry();
			evt.Text = text;
			evt.Name = name;
			evt.Core = bCore;
			Events.Add(evt);
		}

		/// <summary>
		/// True when the play already logged runs: a run line, the score line or a runner safe at
		/// home.
		/// </summary>
		public bool DidRunsLikelyAlreadyScore() {
			foreach (EventLogEntry evt in Events) {
				if (evt.Text != null && (evt.Text.Contains("Scored") || evt.Text.Contains("made the score") || evt.Text.Contains("Safe at Home"))) {
					return true;
				}
			}
			return false;
		}

		public void RemoveNonCoreEvents() {
			Events.RemoveAll(evt => !evt.Core);
		}
	}

	public InningLogEntry() {
		Plays = new List<PlayLogEntry>();
	}

	[XmlAttributeAttribute("BattingTeamID")]
	public string BattingTeamID { get; set; }

	[XmlAttributeAttribute("BattingTeamName")]
	public string BattingTeamName { get; set; }

	[XmlAttributeAttribute("PitchingTeamName")]
	public string PitchingTeamName { get; set; }

	[XmlAttributeAttribute("PitcherName")]
	public string PitcherName { get; set; }

	[XmlAttributeAttribute("VisitingTeamIncomingScore")]
	public int VisitingTeamIncomingScore { get; set; }

	[XmlAttributeAttribute("HomeTeamIncomingScore")]
	public int HomeTeamIncomingScore { get; set; }

	[XmlAttributeAttribute("VisitingTeamOutgoingScore")]
	public int VisitingTeamOutgoingScore { get; set; }

	[XmlAttributeAttribute("HomeTeamOutgoingScore")]
	public int HomeTeamOutgoingScore { get; set; }

	[XmlAttributeAttribute("InningIsComplete")]
	public bool InningIsComplete { get; set; }

	[XmlAttributeAttribute("RunsCount")]
	public int RunsCount { get; set; }

	[XmlAttributeAttribute("UnearnedRunsCount")]
	public int UnearnedRunsCount { get; set; }

	[XmlAttributeAttribute("HitsCount")]
	public int HitsCount { get; set; }

	[XmlAttributeAttribute("SinglesCount")]
	public int SinglesCount { get; set; }

	[XmlAttributeAttribute("DoublesCount")]
	public int DoublesCount { get; set; }

	[XmlAttributeAttribute("TriplesCount")]
	public int TriplesCount { get; set; }

	[XmlAttributeAttribute("HomeRunsCount")]
	public int HomeRunsCount { get; set; }

	[XmlAttributeAttribute("ErrorsCount")]
	public int ErrorsCount { get; set; }

	[XmlAttributeAttribute("WalksCount")]
	public int WalksCount { get; set; }

	[XmlAttributeAttribute("StealsCount")]
	public int StealsCount { get; set; }

	[XmlAttributeAttribute("StrikeoutCount")]
	public int StrikeoutCount { get; set; }

	[XmlElementAttribute("Play")]
	public List<PlayLogEntry> Plays { get; set; }

	/// <summary>
	/// The last play added, or null before the first one. It is not saved on its own, so it stays
	/// the last entry of Plays after a reload.
	/// </summary>
	[XmlIgnore]
	public PlayLogEntry CurrentPlay {
		get {
			if (Plays.Count == 0) {
				return null;
			}
			return Plays[Plays.Count - 1];
		}
	}

	/// <summary>
	/// Starts a new play, which becomes CurrentPlay.
	/// </summary>
	public void AddPlay(string batterName, int outsCount, string menOnBaseStatus) {
		PlayLogEntry play = new PlayLogEntry();
		play.BatterName = batterName;
		play.OutsCount = outsCount;
		play.MenOnBaseStatus = menOnBaseStatus;
		Plays.Add(play);
	}

	public void AddHit(BaseballSim.EHitResult hitResult) {
		HitsCount++;
		switch (hitResult) {
			case BaseballSim.EHitResult.HomeRun:
			case BaseballSim.EHitResult.HomeRunWeak:
				HomeRunsCount++;
				break;
			case BaseballSim.EHitResult.Triple:
				TriplesCount++;
				break;
			case BaseballSim.EHitResult.DoubleRunnersScore:
			case BaseballSim.EHitResult.Double:
			case BaseballSim.EHitResult.DoubleRunnersTwoBases:
				DoublesCount++;
				break;
			default:
				SinglesCount++;
				break;
		}
	}

	public void AddRuns(int runs) {
		RunsCount += runs;
	}

	public void AddUnearnedRuns(int runs) {
		UnearnedRunsCount += runs;
	}

	public void AddError() {
		ErrorsCount++;
	}

	public void AddWalk() {
		WalksCount++;
	}

	public void AddSteal() {
		StealsCount++;
	}

	public void AddStrikeout() {
		StrikeoutCount++;
	}
}
