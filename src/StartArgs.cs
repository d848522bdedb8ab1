namespace Common
{
    /// <summary>
    /// Arguments the updater hands the main program when it starts it.
    /// </summary>
    public enum StartArgs
    {
        startup
    }
}
