namespace ElvoZa.QuickTableMaker.Client.CommonLib
{
    /// <summary>
    /// 合并方向; Herizont and Hirizontal are one value.
    /// </summary>
    public enum Direction
    {
        Herizont = 0,
        Hirizontal = Herizont,
        Vertical = 1
    }
}
