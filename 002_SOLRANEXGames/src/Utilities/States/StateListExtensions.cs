/*
 * Counts, clears and tests a named state across a sequence of IState items, each through that
 * item's own Contains and Remove.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace SOLRANEX.Games.Utilities.States
{
    public static class StateListExtensions
    {
        public static int StateCount(this IEnumerable<IState> list, String s)
        {
            int count = 0;
            foreach (var i in list)
            {
                count += i.Contains(s) ? 1 : 0;
            }
            return count;

        }

        public static void RemoveState(this IEnumerable<IState> list, String s)
        {
            foreach (var i in list)
            {
                if (i.Contains(s))
                {
                    i.Remove(s);
                }
            }
        }

        /// <summary>
        /// True when every item holds the state; an empty sequence gives 0 == 0 and so returns
        /// true. The sequence is walked twice, once to count the state and once to count the items.
        /// </summary>
        public static bool StateAll(this IEnumerable<IState> list, String s)
        {
            int count = list.StateCount(s);
            int all = 0;
            foreach (var i in list)
            {
                all ++;
            }
            return count == all;
        }
    }
}
