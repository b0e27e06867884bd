/*
 * Models one playing card as a rank, suit and colour. The two-argument constructor sets colour
 * from suit. Equality and hashing use all three fields, while CompareTo orders by rank alone, so
 * sorting groups cards by rank with suits in no set order. Random builds cards from one static
 * Random, and ToString prints the rank text and then the suit's initial, such as "10H" or "QD".
 */
using SOLRANEX.Games.Utilities;
using System;
using System.Collections.Generic;
using Bool = System.Boolean;

namespace SOLRANEX.Games.Cards
{
    public class Card : AGameObject, IComparable, IComparable<Card>
    {
        /// <summary>
        /// Shared by all cards; the constructor or Random creates it when it is still null.
        /// </summary>
        private static Random _Random;

        /// <summary>
        /// Entry i belongs to rank i of Values: King (11) gives 10 and Ace (12) gives 11.
        /// </summary>
        private static int[] values = new int[]{2,3,4,5,6,7,8,9,10,10,10,10,11};

        private static string[] _Colors = new string[] { "Black", "Red" };
        /// <summary>
        /// _Suits and _Values are indexed by the enum numbers in ToString, so their order must
        /// match Suits and Values.
        /// </summary>
        private static string[] _Suits = new string[] { "Heart", "Diamond", "Club", "Spade" };
        private static string[] _Values = new string[] { "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K", "A" };

        /// <summary>
        /// Exclusive upper bounds for Random's Next calls, giving ranks 0 to 12 and suits 0 to 3.
        /// </summary>
        public const int CARDS = 13;
        public const int SUITS = 4;

        public enum Values : short
        {
            Two = 0,
            Three = 1,
            Four = 2,
            Five = 3,
            Six = 4,
            Seven = 5,
            Eight = 6,
            Nine = 7,
            Ten = 8,
            Jack = 9,
            Queen = 10,
            King = 11,
            Ace = 12
        }

        public enum Colors : short
        {
            Black = 0,
            Red = 1
        }

        public enum Suits : short
        {
            Heart = 0,
            Diamond = 1,
            Club = 2,
            Spade = 3
        }

        public Values Value { get; set; }
        public Bool Wild { get; set; }
        public Suits Suit { get; set; }
        public Colors Color { get; set; }

        public Card()
        {
            Suit = Suits.Club;
            Color = Colors.Black;
            Value = Values.Two;
            if(_Random == null)
            {
                _Random = new Random();
            }
        }

        /// <summary>
        /// Only the rank changes, so suit and colour stay Club and Black; the number should lie in
        /// 0 to 12 for ToString to find its text.
        /// </summary>
        public Card(int value) : this()
        {
            Value = (Values)value;
        }

        public Card(Values value, Suits suit) : this()
        {
            Value = value;
            Suit = suit;
            switch (suit)
            {
                case Suits.Heart:
                case Suits.Diamond:
                    {
                        Color = Colors.Red;
                        break;
                    }
                case Suits.Club:
                case Suits.Spade:
                    {
                        Color = Colors.Black;
                        break;
                    }
            }
        }

        #region IEquatable
        public override Bool Equals(object other)
        {
            if(other is Card)
            {
                return Equals((Card)other);
            }
            else
            {
                return false;
            }
        }

        public Bool Equals(Card other)
        {
            // The argument must not be null; Equals(object) screens out null because the is test
            // fails for it.
            return Value == other.Value && Suit == other.Suit && Color == other.Color;
        }

        /// <summary>
        /// From the same fields as Equals, so equal cards hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            // Distinct for every combination, since Color is 0 or 1 and Suit is below 4: Queen
            // (10) of Diamond (1), Red (1) gives (10*4+1)*2+1 = 83.
            return ((short)Value * SUITS + (short)Suit) * 2 + (short)Color;
        }
        #endregion

        public int CompareTo(Card other)
        {
            if ((short)Value < (short)other.Value)
            {
                return -1;
            }
            else if ((short)Value > (short)other.Value)
            {
                return 1;
            }
            return 0;
        }

        public static Card Random()
        {
            return Random(1)[0];
        }
        /// <summary>
        /// Rank and suit are drawn independently for each card, so one call can return repeats;
        /// zero gives an empty list, and a negative count makes the List capacity throw.
        /// </summary>
        public static List<Card> Random(int number = 1)
        {
            if (_Random == null)
            {
                _Random = new Random();
            }
            List<Card> cards = new List<Card>(number);
            for (int i = 0; i < number; ++i)
            {
                cards.Add(new Card((Values)_Random.Next(0, CARDS),
                    (Suits)_Random.Next(0, SUITS)));
            }
            return cards;
        }

        public override string ToString()
        {
            return _Values[(int)Value] + _Suits[(int)Suit][0];
        }

    }
}
