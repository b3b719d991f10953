namespace GhostArena3D
{
    /// <summary>
    /// The main class for the game.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            // The using block disposes the game and its graphics device once Run returns after
            // Exit.
            using (GhostArena3D game = new GhostArena3D())
            {
                game.Run();
            }
        }
    }
}
