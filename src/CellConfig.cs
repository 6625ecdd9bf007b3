using System.Xml.Serialization;

/// <summary>
/// One cell entry of a level, read from the XML attributes of a cell element.
/// </summary>
public class CellConfig
{
    public CellConfig(CellType cellType,float posX, float posY, float scale, float maxVirions, float virionsCount, bool isStart)
    {
        CellType = cellType;
        PosX = posX;
        PosY = posY;
        Scale = scale;
        MaxVirions = maxVirions;
        VirionsCount = virionsCount;
        IsStart = isStart;
    }

    /// <summary>
    /// Needed by XmlSerializer. The other constructor leaves id at 0.
    /// </summary>
    public CellConfig()
    {

    }

    [XmlAttribute("id")]
    public int id { get; set; }

    [XmlAttribute("type")]
    public CellType CellType { get; set; }
    
    [XmlAttribute("x")]
    public float PosX { get; set; }

    [XmlAttribute("y")]
    public float PosY { get; set; }

    [XmlAttribute("scale")]
    public float Scale { get; set; }

    [XmlAttribute("maxvirions")]
    public float MaxVirions
    {
        get;
        set;
    }
    [XmlAttribute("virions")]
    public float VirionsCount { get; set; }

    [XmlAttribute("isStart")]
    public bool IsStart { get; set; }
}
