/*
 * Starts the program by creating the demo, running it, then disposing it.
 */
namespace AnimationPath
{
    static class Program
    {
        static void Main(string[] args)
        {
            using (AnimationPathDemo game = new AnimationPathDemo())
            {
                game.Run();
            }
        }
    }
}
