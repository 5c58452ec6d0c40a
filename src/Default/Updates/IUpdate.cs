namespace Default.Updates
{
    /// <summary>
    /// One save upgrade; UpdateLauncher runs Action when the saved version is From, then saves To.
    /// </summary>
    public interface IUpdate
    {
        string From { get; }

        string To { get; }

        void Action();
    }
}
