namespace Common
{
    /// <summary>
    /// What the updater updates: the main program with a window, or the service and the start-up
    /// run without one.
    /// </summary>
    public enum AutoUpdateType
    {
        mainup,
        serviceup,
        startup
    }
}
