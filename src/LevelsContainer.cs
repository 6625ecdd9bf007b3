using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Root element data holding repeated level elements.
/// </summary>
[XmlRoot("data")]
public class LevelsContainer
{
    [XmlElement("level")]
    public List<Level> Levels
    {
        get;
        set;
    }
}
