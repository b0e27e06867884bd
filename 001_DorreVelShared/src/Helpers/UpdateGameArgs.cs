/*
 * Carries a skipped flag and a callback action together as one game-update argument.
 */
using System;

namespace DorreVel.Shared.Helpers
{
    public class UpdateGameArgs
    {
        public bool Skipped { get; set; }

        public Action Callback { get; set; }

        public UpdateGameArgs(bool skipped, Action callback)
        {
            Skipped = skipped;
            Callback = callback;
        }
    }
}
