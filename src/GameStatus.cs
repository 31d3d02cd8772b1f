using System;
using System.Xml.Serialization;

/// <summary>
/// GameStatus reponse object
/// </summary>
[System.Serializable]
[XmlType("GameStatus")]
public class GameStatus : Serializable<GameStatus>
{
    /// <summary>
    /// GameStatus constructor
    /// </summary>
    public GameStatus()
    {
        // A fresh status reports no error until the server reply overwrites these values.
        ErrorCode = (int)GameErrors.NOERROR;
        ErrorDescription = string.Empty;

        EndpointUrl = "https://localhost:8080/home";
    }

    /// <summary>
    /// ErrorCode
    /// </summary>
    [XmlElement("ErrorCode")]
    public int ErrorCode { get; set; }

    /// <summary>
    /// Error Description
    /// </summary>
    [XmlElement("ErrorDescription")]
    public string ErrorDescription { get; set; }

    /// <summary>
    /// gameplay endpoint
    /// </summary>
    [XmlElement("EndpointUrl")]
    public string EndpointUrl { get; set; }
}
