namespace Game
{
    /// <summary>
    /// What the battle being loaded is played on; whoever starts the battle sets it.
    /// </summary>
    public static class LoadParams
    {
        public static int MapId;
    }
}
