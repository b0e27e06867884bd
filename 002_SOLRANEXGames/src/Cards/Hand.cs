/*
 * Holds cards kept sorted by rank. Add registers the hand with the card, re-sorts, then calls the
 * virtual Evaluate, which dispatches onHandEvaluate and which subclasses override to classify the
 * cards. Count and Occurrences tally cards by suit, by rank or by full equality. GetAllHands
 * lazily yields every k-card combination of a sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SOLRANEX.Games.Utilities;
using SOLRANEX.Games.Monitor;

namespace SOLRANEX.Games.Cards
{
    public class Hand : AGameObject, IComparable
    {
        public enum HandType
        {
            None = 0
        }

        public List<Card> Cards { get; set; }

        public Hand()
        {
            Cards = new List<Card>();
        }

        /// <summary>
        /// Each card goes through Add, so every card triggers a sort and an Evaluate; in a subclass
        /// the override runs here, before the subclass constructor body.
        /// </summary>
        public Hand(List<Card> cards) : this()
        {
            foreach (Card card in cards)
            {
                Add(card);
            }
        }

        public bool Contains(Card card)
        {
            return Cards.Contains(card);
        }
        public new IEnumerator<Card> GetEnumerator()
        {
            return Cards.GetEnumerator();
        }
        public override bool Equals(object other)
        {
            if (other is Hand)
            {
                return Equals((Hand)other);
            }
            return false;
        }
        public bool Equals(Hand other)
        {
            // Order does not matter: each of other's cards must be present here by Card.Equals and
            // the counts must match; repeated cards are only checked for presence.
            foreach (Card card in other.Cards)
            {
                if (!Contains(card))
                {
                    return false;
                }
            }
            return Cards.Count() == other.Cards.Count();
        }
        public int CompareTo(Hand other)
        {
            return 0;
        }

        public void Add(Card card)
        {
            Cards.Add(card);
            card.Subscribe(this);
            // We should sort the cards after we add a card.
            Cards.Sort();
            // Runs after the sort, so overrides see cards in rank order; cards of equal rank have
            // no fixed order, as List.Sort is unstable and CompareTo looks at rank only.
            Evaluate();
        }

        public int Occurrences(Card card)
        {
            int count = 0;
            foreach( Card c in Cards)
            {
                if( c.Equals(card) )
                {
                    count++;
                }
            }
            return count;
        }

        #region Evaluations

        // Override this in derived classes.
        public virtual void Evaluate()
        {
            Monitor<Object>.getInstance().dispatch(this, "onHandEvaluate");
        }

        #endregion
        public int Count(Card.Suits suit)
        {
            int count = 0;
            foreach (Card c in Cards)
            {
                if (c.Suit == suit)
                {
                    count++;
                }
            }
            return count;
        }

        public int Count(Card.Values value)
        {
            int count = 0;
            foreach (Card c in Cards)
            {
                if (c.Value == value)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// The card at position count is combined with every (size-1)-combination of the cards
        /// after it, so each combination comes once, in sequence order; seven cards with size 5
        /// give 21. A size below 1 or above the card count yields nothing, and the source is
        /// re-enumerated at each level.
        /// </summary>
        public static IEnumerable<IEnumerable<Card>> GetAllHands(IEnumerable<Card> deck, int size)
        {
            int count = 0;
            foreach (Card card in deck)
            {
                if (size == 1)
                {
                    yield return new Card[] { card };
                }
                else
                {
                    foreach (IEnumerable<Card> inner in GetAllHands(deck.Skip(++count), size - 1))
                    {
                        yield return new Card[] { card }.Concat(inner);
                    }
                }
            }
            yield break;
        }

        public override string ToString()
        {
            string output = "";
            foreach (Card card in Cards)
            {
                output += card.ToString() + " ";
            }
            return output;
        }
    }
}
