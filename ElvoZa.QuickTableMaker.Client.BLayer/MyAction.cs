namespace ElvoZa.QuickTableMaker.Client.BLayer
{
    /// <summary>
    /// An event raised with no arguments.
    /// </summary>
    public delegate void MyAction();

    /// <summary>
    /// An event raised with three arguments.
    /// </summary>
    public delegate void MyAction<T1, T2, T3>(T1 arg1, T2 arg2, T3 arg3);
}
