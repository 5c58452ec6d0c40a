namespace Dordevel
{
    public static class PMT
    {
        /// <summary>
        /// Called from SoundManager.OnGUI; nothing in the game's files says what it draws, so it
        /// draws nothing.
        /// </summary>
        public static void OnGUI()
        {
        }
    }
}
