// Launcher for a machine with no controller: plugs in the virtual pad, then runs the game's own
// Program.Main. While the game runs, keys that the game does not read itself hold the pad's buttons:
// A, B, X, Y; S for Start; Backspace for Back; Q and E for the left and right shoulder.
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace KeyPad
{
    static class Program
    {
        // SDL scancodes of the keys, and the pad buttons that they hold.
        static readonly int[,] KEYS =
        {
            { 4, VirtualPad.A }, { 5, VirtualPad.B }, { 27, VirtualPad.X }, { 28, VirtualPad.Y },
            { 22, VirtualPad.Start }, { 42, VirtualPad.Back },
            { 20, VirtualPad.LeftShoulder }, { 8, VirtualPad.RightShoulder },
        };

        [DllImport("libSDL2-2.0.so.0")] static extern IntPtr SDL_GetKeyboardState(IntPtr numkeys);

        static void Main(string[] args)
        {
            VirtualPad.Attach();
            new Thread(FollowKeys) { IsBackground = true }.Start();
            typeof(Perdues_dans_les_étoiles.AvDu).Assembly.EntryPoint.Invoke(null, new object[] { args });
        }

        /// <summary>
        /// SDL's keyboard state is kept by the game's own event loop; the pad follows it.
        /// </summary>
        static void FollowKeys()
        {
            IntPtr keyboard = SDL_GetKeyboardState(IntPtr.Zero);
            while (true)
            {
                for (int i = 0; i < KEYS.GetLength(0); i++)
                    VirtualPad.SetButton(KEYS[i, 1], Marshal.ReadByte(keyboard, KEYS[i, 0]) != 0);
                Thread.Sleep(5);
            }
        }
    }
}
