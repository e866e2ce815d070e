namespace AvalisDungeon
{
#if WINDOWS || XBOX
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            using (AvDu game = new AvDu())
            {
                game.Run();
            }
        }
    }
#endif
}
