/*
 * Game state whose Start, after the base start, rebuilds the world through AloneGame.StartGame.
 */
using PixelEngine;

namespace Alone
{
    public class InGameState : PixGameState
    {
        public override void Start()
        {
            base.Start();
            AloneGame.Instance.StartGame();
        }
    }
}
