using System;
using System.Xml.Serialization;
using zenmetor.Telbeto;

/// <summary>
/// TelbetoStatus reponse object
/// </summary>
[System.Serializable]
[XmlType("TelbetoStatus")]
public class TelbetoStatus : Serializable<TelbetoStatus>
{
    /// <summary>
    /// TelbetoStatus constructor
    /// </summary>
    public TelbetoStatus()
    {
        // Defaults used when the reply omits an element: production endpoint, instance 1, CGS off.
        ErrorCode = (int)TelbetoErrors.NOERROR;
        Endpoint = Endpoint.PROD;
        InstanceNumber = 1;
        Retry = false;
        CGSEnabled = false;
    }

    /// <summary>
    /// ErrorCode
    /// </summary>
    [XmlElement("ErrorCode")]
    public int ErrorCode { get; set; }

    /// <summary>
    /// Error description
    /// </summary>
    [XmlElement("ErrorDescription")]
    public string ErrorDescription { get; set; }

    /// <summary>
    /// Telbeto endpoint (defaults to Endpoint.PROD)
    /// </summary>
    [XmlElement("Endpoint")]
    public Endpoint Endpoint { get; set; }

    /// <summary>
    /// InstanceNumber
    /// </summary>
    [XmlElement("InstanceNumber")]
    public int InstanceNumber { get; set; }

    /// <summary>
    /// Is CGS turned on or not
    /// </summary>
    [XmlElement("CGSEnabled")]
    public bool CGSEnabled { get; set; }

    /// <summary>
    /// Retry
    /// </summary>
    public bool Retry { get; set; }
}
