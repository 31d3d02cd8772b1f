using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The uniform catalogue. The XML lists Uniform elements; Items indexes them by ID (built on first
/// use, the first of a repeated ID wins).
/// </summary>
[Serializable]
[XmlType("Uniforms")]
public class Uniforms : Serializable<Uniforms>
{
    public const string DEFAULT_TYPE = "Default";

    [XmlElement("Uniform")]
    public List<Uniform> UniformList = new List<Uniform>();

    private Dictionary<string, Uniform> _items;

    [XmlIgnore]
    public Dictionary<string, Uniform> Items
    {
        get
        {
            if (_items == null)
            {
                _items = new Dictionary<string, Uniform>();
                foreach (Uniform uniform in UniformList)
                {
                    if (uniform.ID != null && !_items.ContainsKey(uniform.ID))
                    {
                        _items.Add(uniform.ID, uniform);
                    }
                }
            }
            return _items;
        }
    }

    /// <summary>
    /// The uniform with that ID, or null.
    /// </summary>
    public Uniform GetByID(string ID)
    {
        Uniform uniform = null;
        if (ID != null)
        {
            Items.TryGetValue(ID, out uniform);
        }
        return uniform;
    }

    /// <summary>
    /// A copy of the list in XML order.
    /// </summary>
    public List<Uniform> ToList()
    {
        return new List<Uniform>(UniformList);
    }

    /// <summary>
    /// A random uniform of the "Default" type, or of all uniforms when none has that type; null
    /// for an empty catalogue.
    /// </summary>
    public Uniform PickRandomDefault()
    {
        List<Uniform> candidates = UniformList.FindAll(u => u.Type == DEFAULT_TYPE);
        if (candidates.Count == 0)
        {
            candidates = UniformList;
        }
        if (candidates.Count == 0)
        {
            return null;
        }
        return candidates[UnityEngine.Random.Range(0, candidates.Count)];
    }
}
