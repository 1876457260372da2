using System.Collections.Generic;

/// <summary>
/// Pets by ID "Doge&lt;stage&gt;_&lt;level&gt;". Their assets and name texts are keyed by the ID;
/// an unknown ID (such as the empty best pet of a new save) reads as level 0.
/// </summary>
public class DogeTable : TableBase<DogeData>
{
    private DogeData Data(string id)
    {
        DogeData data;
        TableData.TryGetValue(id, out data);
        return data;
    }

    public string Name(string id) { return id; }
    public int Level(string id) { return Data(id).Level; }
    public int Type(string id) { return Data(id).Type; }
    public long BaseCost(string id) { return Data(id).BaseCost; }
    public long ProfitPerUnit(string id) { return Data(id).ProfitPerUnit; }
    public long Exp(string id) { return Data(id).Exp; }
    public string ShopUnlock(string id) { return Data(id).ShopUnlock; }
    public int ShareBackground(string id) { return Data(id).ShareBackground; }
    public string Next(string id) { return Data(id).Next; }
    public bool IsNoNext(string id) { return Next(id) == "None"; }
    public string NextName(string id) { return Name(Next(id)); }
    public string LocalName(string id) { return TableStation.Load<LocalizationTable>().LocalizationText(Name(id)); }
    public string NextLocalName(string id) { return LocalName(Next(id)); }

    public string LevelToID(int stage, int level)
    {
        return string.Format("Doge{0}_{1}", stage, level);
    }

    public string Level1Doge(int stage)
    {
        return LevelToID(stage, 1);
    }

    /// <summary>
    /// The stage's pets in table order, level 1 first.
    /// </summary>
    public List<string> ListStageDogeID(int stage)
    {
        return ListID.FindAll(id => id.StartsWith(string.Format("Doge{0}_", stage)));
    }

    public bool IsNewMaxDogeID(string maxID, string id)
    {
        return Level(id) > Level(maxID);
    }

    /// <summary>
    /// id is already the next form (PlayerDataSystem.CheckNextIsMoreThanMaxID).
    /// </summary>
    public bool IsNextMoreThanMaxID(string maxID, string id)
    {
        return IsNewMaxDogeID(maxID, id);
    }
}
