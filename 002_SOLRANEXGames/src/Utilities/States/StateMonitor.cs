/*
 * Subclass of Monitor that adds no members; its type parameter is named State.
 */
using SOLRANEX.Games.Monitor;

namespace SOLRANEX.Games.Utilities.States
{
    public class StateMonitor<State> : Monitor<State>
    {
    }
}
