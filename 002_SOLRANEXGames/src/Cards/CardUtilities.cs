/*
 * Extension that joins each element's ToString with a trailing space, such as "2H KS "; the type
 * parameter named Card hides the class.
 */
using System.Collections.Generic;

namespace SOLRANEX.Games.Cards
{
    public static class CardUtilities
    {
        public static string ToString<Card>(this IList<Card> list)
        {
            string data = "";
            foreach (Card card in list)
            {
                data += card.ToString() + " ";
            }
            return data;
        }
    }
}
