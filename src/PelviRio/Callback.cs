namespace PelviRio
{
    /// <summary>
    /// Action with no argument, passed to views and timers to run when they are done.
    /// </summary>
    public delegate void Callback();

    /// <summary>
    /// Action with one argument, e.g. the text a player entered or whether a move ended.
    /// </summary>
    public delegate void Callback<T>(T arg);
}
