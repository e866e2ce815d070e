// Stand-in for Microsoft.Xna.Framework.GamerServices (sign-in, the guide, the marketplace and the
// trial), which MonoGame does not have. Not rebuilt: the game is always in trial, nobody is signed
// in, the guide is never visible, message boxes go to the console and the marketplace never opens.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Tests")]

namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }

    public enum MessageBoxIcon
    {
        None,
        Error,
        Warning,
        Alert,
    }

    public static class Guide
    {
        /// <summary>
        /// Unpaid: only a test's own call may set it.
        /// </summary>
        public static bool IsTrialMode { get; internal set; } = true;

        public static bool IsVisible
        {
            get { return false; }
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
            Console.WriteLine("The marketplace would open for player " + player + ".");
        }

        /// <summary>
        /// Writes the box to the console; with nobody to answer, the focused button is chosen.
        /// </summary>
        public static IAsyncResult BeginShowMessageBox(PlayerIndex player, string title, string text,
            IEnumerable<string> buttons, int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            Console.WriteLine(title + ": " + text);
            return Completed.With<int?>(focusButton, callback, state);
        }

        public static int? EndShowMessageBox(IAsyncResult result)
        {
            return Completed.Result<int?>(result);
        }
    }

    public class Gamer
    {
        public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection();
    }

    public class SignedInGamerCollection
    {
        /// <summary>
        /// Nobody is signed in on any controller.
        /// </summary>
        public SignedInGamer this[PlayerIndex player]
        {
            get { return null; }
        }
    }

    public class SignedInGamer : Gamer
    {
        public bool IsSignedInToLive
        {
            get { return false; }
        }

        public GamerPrivileges Privileges { get; } = new GamerPrivileges();
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent
        {
            get { return false; }
        }
    }
}
