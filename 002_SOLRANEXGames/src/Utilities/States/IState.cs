/*
 * Declares a contract pairing a settable State list with string-based add, remove and membership
 * checks.
 */
namespace SOLRANEX.Games.Utilities.States
{
    public interface IState
    {
        System.Collections.Generic.List<State> States { get; set; }

        bool Add(string s);

        bool Remove(string s);

        bool Contains(string s);
    }
}
