namespace LootorDie2
{
    #region Entry Point
    /// <summary>
    /// The main class.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            // The using block disposes the game once Run returns when the game exits.
            using (Game1 game = new Game1())
            {
                game.Run();
            }
        }
    }
    #endregion
}
