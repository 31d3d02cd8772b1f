/*
 * Keeps one uniform set's colours as the hex strings that XML serialization reads and writes.
 * StringToColor turns each one into a Unity Color32 when it is read. The Color32 properties store
 * nothing, so a colour read always reflects the current string.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// The colours of one uniform (home or visiting), as hex strings such as "0x1E86FF". A game keeps a
/// copy of both teams' uniforms. JerseyTrim1-4 name a trim style ("Pinstripes", "ButtonDown",
/// "Neck", "Sleeves") drawn in the matching trim colour.
/// </summary>
[Serializable]
[XmlType("UniformData")]
public class UniformData
{
    /// <summary>
    /// Each colour is kept as the raw XML text. It is parsed only when the matching Color32
    /// property is read.
    /// </summary>
    [XmlAttribute("CapLogoColor")] public string CapLogoColor { get; set; }
    [XmlAttribute("CapGeneralColor")] public string CapGeneralColor { get; set; }
    [XmlAttribute("CapBrimColor")] public string CapBrimColor { get; set; }
    [XmlAttribute("JerseyGeneralColor")] public string JerseyGeneralColor { get; set; }
    [XmlAttribute("JerseySleevesColor")] public string JerseySleevesColor { get; set; }
    [XmlAttribute("UndershirtSleevesColor")] public string UndershirtSleevesColor { get; set; }
    [XmlAttribute("JerseyNumberColor")] public string JerseyNumberColor { get; set; }
    [XmlAttribute("JerseyNumberOutlineColor")] public string JerseyNumberOutlineColor { get; set; }

    /// <summary>
    /// Each trim name pairs with the colour attribute after it that carries the same number.
    /// </summary>
    [XmlAttribute("JerseyTrim1")] public string JerseyTrim1 { get; set; }
    [XmlAttribute("JerseyTrim1Color")] public string JerseyTrim1Color { get; set; }
    [XmlAttribute("JerseyTrim2")] public string JerseyTrim2 { get; set; }
    [XmlAttribute("JerseyTrim2Color")] public string JerseyTrim2Color { get; set; }
    [XmlAttribute("JerseyTrim3")] public string JerseyTrim3 { get; set; }
    [XmlAttribute("JerseyTrim3Color")] public string JerseyTrim3Color { get; set; }
    [XmlAttribute("JerseyTrim4")] public string JerseyTrim4 { get; set; }
    [XmlAttribute("JerseyTrim4Color")] public string JerseyTrim4Color { get; set; }

    /// <summary>
    /// XmlIgnore keeps these derived values out of the XML. Each read parses the string again, and
    /// an unset or malformed string reads as opaque black.
    /// </summary>
    [XmlIgnore] public Color32 CapLogoColor32 { get { return StringToColor(CapLogoColor); } }
    [XmlIgnore] public Color32 CapGeneralColor32 { get { return StringToColor(CapGeneralColor); } }
    [XmlIgnore] public Color32 CapBrimColor32 { get { return StringToColor(CapBrimColor); } }
    [XmlIgnore] public Color32 JerseyGeneralColor32 { get { return StringToColor(JerseyGeneralColor); } }
    [XmlIgnore] public Color32 JerseySleevesColor32 { get { return StringToColor(JerseySleevesColor); } }
    [XmlIgnore] public Color32 UndershirtSleevesColor32 { get { return StringToColor(UndershirtSleevesColor); } }
    [XmlIgnore] public Color32 JerseyNumberColor32 { get { return StringToColor(JerseyNumberColor); } }
    [XmlIgnore] public Color32 JerseyNumberOutlineColor32 { get { return StringToColor(JerseyNumberOutlineColor); } }
    [XmlIgnore] public Color32 JerseyTrim1Color32 { get { return StringToColor(JerseyTrim1Color); } }
    [XmlIgnore] public Color32 JerseyTrim2Color32 { get { return StringToColor(JerseyTrim2Color); } }
    [XmlIgnore] public Color32 JerseyTrim3Color32 { get { return StringToColor(JerseyTrim3Color); } }
    [XmlIgnore] public Color32 JerseyTrim4Color32 { get { return StringToColor(JerseyTrim4Color); } }

    /// <summary>
    /// Reads "0xRRGGBB" (or "#RRGGBB", or bare hex; 8 digits add alpha as RRGGBBAA). Six digits
    /// give an opaque colour; a missing or malformed value gives opaque black.
    /// </summary>
    public static Color32 StringToColor(string text)
    {
        // Every early return hands back this opaque black default.
        Color32 color = new Color32(0, 0, 0, 255);
        if (string.IsNullOrEmpty(text))
        {
            return color;
        }

        // Trimming first lets padded values still match the prefix checks, and "0X" is accepted
        // too because that check ignores case.
        string hex = text.Trim();
        if (hex.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
        {
            hex = hex.Substring(2);
        }
        else if (hex.StartsWith("#"))
        {
            hex = hex.Substring(1);
        }

        uint value;
        // Only 6 or 8 digits are accepted, so a 7-digit value falls back to black, and 8 hex
        // digits always fit in a uint without overflow.
        if ((hex.Length != 6 && hex.Length != 8) || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
        {
            return color;
        }

        if (hex.Length == 6)
        {
            // Shifting left by 8 moves RRGGBB into the top three bytes and fills the low byte with
            // full alpha, so 0x1E86FF becomes 0x1E86FFFF.
            value = (value << 8) | 0xFF;
        }
        // Each byte cast keeps only the low 8 bits of its shift, which gives red 0x1E (30), green
        // 0x86 (134), blue 0xFF (255) and alpha 255 for that example.
        return new Color32((byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value);
    }
}
