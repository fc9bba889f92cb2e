// Stand-in for the phone's marketplace (Microsoft.Xna.Framework.GamerServices.Guide on Windows Phone).
// A desktop has no store: the game is always unpaid (trial); only a test's own call may say otherwise.
using System;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Alone.Tests")]

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        // Stored only: it unlocks nothing.
        public static bool SimulateTrialMode { get; set; }

        // No store overlay is ever shown over the game.
        public static bool IsVisible
        {
            get { return false; }
        }

        /// <summary>
        /// Alone.Tests can set this, unlike XNA's Guide, where IsTrialMode is read-only.
        /// </summary>
        public static bool IsTrialMode { get; internal set; } = true;

        public static void ShowMarketplace(PlayerIndex player)
        {
            Console.WriteLine("Marketplace: asked to open the store page of this game for " + player + " (no store here).");
        }
    }
}
