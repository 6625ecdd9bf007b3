using System.Collections.Generic;
using System.Xml.Serialization;

public class Level
{

    [XmlAttribute("id")]
    public int id { get; set; }

    [XmlAttribute("players")]
    public int players { get; set; }

    [XmlAttribute("aidifficulty")] 
    public float aidifficulty { get; set; }

    [XmlAttribute("background")]
    public string background { get; set; }

    /// <summary>
    /// Cells appear as repeated cell elements directly inside level, with no wrapper element.
    /// </summary>
    [XmlElement("cell")]
    public List<CellConfig> Cells
    {
        get;
        set;
    }
}
