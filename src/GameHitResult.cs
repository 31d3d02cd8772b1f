/*
 * Persists a flag and the hit result that was recorded when game data was saved at hit-result
 * time, both as XML attributes.
 */
using System;
using System.Xml.Serialization;

[XmlTypeAttribute("GameHitResult")]
public class GameHitResult : Serializable<GameHitResult>
{
	[XmlAttributeAttribute("DataSavedWhenHitResultDetermined")]
	public bool DataSavedWhenHitResultDetermined { get; set; }

	[XmlAttributeAttribute("SavedHitResult")]
    public BaseballSim.EHitResult SavedHitResult { get; set; }

    public GameHitResult()
    {
    }
}
