/*
 * Classifies a hand into a poker category using LINQ groupings by rank and by suit. Evaluate tries
 * the categories from strongest to weakest and keeps the first match. CompareTo orders hands by
 * that type alone, strongest first, with no tie-break by rank. Most tests require exactly five
 * cards.
 */
using SOLRANEX.Games.Cards;
using SOLRANEX.Games.Utilities;
using SOLRANEX.Games.Monitor;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SOLRANEX.Games.Cards.Poker
{
    public class PokerHand : Hand, IComparable<PokerHand>
    {
        /// <summary>
        /// Numbered from weakest to strongest; CompareTo compares these numbers.
        /// </summary>
        public enum HandType
        {
            HighCard = 0,
            Pair = 1,
            TwoPair = 2,
            ThreeOfKind = 3,
            Straight = 4,
            Flush = 5,
            FullHouse = 6,
            FourOfKind = 7,
            StraightFlush = 8,
            RoyalFlush = 9
        }

        public HandType Type { get; set; }

        public PokerHand()
            : base()
        {
            Type = HandType.HighCard;
        }

        /// <summary>
        /// Hand's list constructor adds each card through Hand.Add, which calls the Evaluate
        /// override, so Type is set once construction finishes; if nothing matches it stays
        /// HighCard, the enum default.
        /// </summary>
        public PokerHand(List<Card> cards) :
            base(cards)
        {
        }

        /// <summary>
        /// Counts rank groups of exactly two and wants exactly one: 5 5 9 9 K has two such groups
        /// and gives false.
        /// </summary>
        public bool isPair()
        {
            return Cards.GroupBy(card => card.Value).Count(group => group.Count() == 2 ) == 1;
        }
        public bool hasPair()
        {
            return Cards.GroupBy(card => card.Value).Count(group => group.Count() == 2) == 1;
        }
        /// <summary>
        /// Groups of two or more count, so 5 5 5 9 9 gives true here; Evaluate tests FullHouse
        /// first.
        /// </summary>
        public bool isTwoPair()
        {
            return Cards.GroupBy(card => card.Value).Count(group => group.Count() >= 2) == 2;
        }
        public bool isStraight()
        {
            // Needs five distinct ranks spanning 4: Six (4) to Ten (8) is a straight, while A 2 3
            // 4 5 spans 12 and is not.
            int diff_count = Cards.GroupBy(card => card.Value).Count();
            if (diff_count == Cards.Count())
            {
                int max = Cards.Max(card => (int)card.Value);
                int min = Cards.Min(card => (int)card.Value);
                if (max - min == 4)
                {
                    // We add this check because when evaluating the most number of cards is 5.
                    return Cards.Count == 5;
                }
            }
            return false;
        }
        public bool hasThreeOfAKind()
        {
            return Cards.GroupBy(card => card.Value).Any(group => group.Count() == 3);
        }
        public bool isThreeOfAKind()
        {
            return hasThreeOfAKind() && !hasPair();
        }
        public bool isFlush()
        {
            return Cards.GroupBy(card => card.Suit).Count() == 1 && Cards.Count == 5;
        }
        public bool isFourOfAKind()
        {
            return Cards.GroupBy(card => card.Value).Any(group => group.Count() == 4);
        }
        public bool isFullHouse()
        {
            return hasPair() && hasThreeOfAKind();
        }
        public bool hasStraightFlush()
        {
            return isFlush() && isStraight() && Cards.Count == 5;
        }
        /// <summary>
        /// A straight flush whose lowest rank is Ten can only be 10 J Q K A.
        /// </summary>
        public bool isRoyalFlush()
        {
            return Cards.Min(card => (int)card.Value) == (int)Card.Values.Ten &&
                hasStraightFlush() && Cards.Count == 5;
        }
        public bool isStraightFlush()
        {
            return hasStraightFlush() && !isRoyalFlush() && Cards.Count == 5;
        }

        public new void Add(Card c)
        {
            base.Add(c);
        }

        public override void Evaluate()
        {
            // The first match wins, so the order matters; if none matches, Type keeps its previous
            // value.
            if (isRoyalFlush())
            {
                Type = HandType.RoyalFlush;
            }
            else if (isStraight() && isFlush())
            {
                Type = HandType.StraightFlush;
            }
            else if (isFourOfAKind())
            {
                Type = HandType.FourOfKind;
            }
            else if (isFullHouse())
            {
                Type = HandType.FullHouse;
            }
            else if (isFlush())
            {
                Type = HandType.Flush;
            }
            else if (isStraight())
            {
                Type = HandType.Straight;
            }
            else if (isThreeOfAKind())
            {
                Type = HandType.ThreeOfKind;
            }
            else if (isTwoPair())
            {
                Type = HandType.TwoPair;
            }
            else if (isPair())
            {
                Type = HandType.Pair;
            }
            base.Evaluate();
        }

        #region IComparable
        public bool Equals(PokerHand other)
        {
            return Type == other.Type;
        }
        /// <summary>
        /// Reversed so that List.Sort puts the strongest type first: Flush (5) against Pair (1)
        /// gives -1.
        /// </summary>
        public int CompareTo(PokerHand other)
        {
            if (Type < other.Type)
            {
                return 1;
            }
            else if (Type > other.Type)
            {
                return -1;
            }
            return 0;
        }
        #endregion
    }
}
