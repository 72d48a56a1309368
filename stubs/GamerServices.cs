// Stands in for XNA 3.1 gamer services (Microsoft.Xna.Framework.GamerServices): the Guide, signed-in gamers and the
// marketplace. The sign-in and billing service is not rebuilt: nobody is signed in, nothing can be bought, and the
// game stays a trial (only a test may set Guide.SimulateTrialMode to false). Only the members the game calls.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum MessageBoxIcon
    {
        None,
    } // end enum

    public static class Guide
    {
        public static bool SimulateTrialMode { get; set; } = true;

        // Unpaid: there is no purchase to find.
        public static bool IsTrialMode => SimulateTrialMode;

        public static bool IsVisible => false;

        public static void ShowMarketplace(PlayerIndex player)
        {
        }

        // Writes the box to the console and completes at once, as if dismissed on the focus button.
        public static IAsyncResult BeginShowMessageBox(string title, string text, IEnumerable<string> buttons, int focusButton,
            MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            Console.WriteLine(title + ": " + text);
            TaskCompletionSource<int?> done = new TaskCompletionSource<int?>(state);
            done.SetResult(focusButton);
            if (callback != null)
                callback(done.Task);
            return done.Task;
        }
    } // end class

    public abstract class Gamer
    {
        public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection();
    } // end class

    public sealed class SignedInGamerCollection
    {
        internal SignedInGamerCollection() { }

        // Nobody is signed in on any pad.
        public SignedInGamer this[PlayerIndex index] => null;
    } // end class

    public sealed class SignedInGamer : Gamer
    {
        SignedInGamer() { }

        public GamerPrivileges Privileges { get; } = new GamerPrivileges();
        public bool IsSignedInToLive => false;
    } // end class

    public sealed class GamerPrivileges
    {
        internal GamerPrivileges() { }

        public bool AllowPurchaseContent => false;
    } // end class

    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game) { }
    } // end class
}
