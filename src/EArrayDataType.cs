/// <summary>Ids of the "Array" table's lists (see GameArrayManager), used as ArrayDic keys.</summary>
public static class EArrayDataType
{
    public const int PlusFiveCosts = 1;
}
