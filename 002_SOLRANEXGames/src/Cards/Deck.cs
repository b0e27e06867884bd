using System;
using System.Collections.Generic;
using SOLRANEX.Games.Utilities;
using SOLRANEX.Games.Monitor;
using Bool = System.Boolean;

namespace SOLRANEX.Games.Cards
{
    public class Deck : AGameObject
    {
        private const int SIZE = 52;

        public List<Card> Cards { get; set; }
        private int _Current;

        /// <summary>
        /// Card i gets rank i % 13 and suit i / 13 % 4, so each pack holds every card once.
        /// </summary>
        public Deck(int size = 1)
        {
            Cards = new List<Card>();
            for (int i = 0; i < size * SIZE; ++i )
            {
                Add(new Card((Card.Values)(i % 13), (Card.Suits)(i / 13 % 4)));
            }
            Shuffle();
        }

        /// <summary>
        /// Keeps the given order; it is not shuffled, unlike the size constructor.
        /// </summary>
        public Deck(List<Card> cards)
        {
            Cards = new List<Card>();
            foreach (Card card in cards)
            {
                Add(card);
            }
        }

        public void Add(Card c)
        {
            Cards.Add(c);
        }

        /// <summary>
        /// Shuffles the cards not dealt yet; the dealt ones keep their places.
        /// </summary>
        public void Shuffle()
        {
            List<Card> undealt = Cards.GetRange(_Current, Cards.Count - _Current);
            Utility.Shuffle<Card>(undealt);
            Cards.RemoveRange(_Current, undealt.Count);
            Cards.AddRange(undealt);
            Monitor<Object>.getInstance().dispatch(this, "onShuffle");
        }

        /// <summary>
        /// Deals in list order from _Current and returns null once the deck is used up.
        /// </summary>
        public Card Deal()
        {
            Card card;
            if (_Current < Cards.Count)
            {
                card = Cards[_Current++];
                Monitor<Object>.getInstance().dispatch(this, "onDeal", card);
            }
            else
            {
                card = null;
            }
            return card;
        }

        public int Count(Card card)
        {
            int count = 0;
            foreach (Card c in Cards)
            {
                if (card.Equals(c))
                {
                    count++;
                }
            }
            return count;
        }

        public override string ToString()
        {
            string data = "";
            foreach (Card card in Cards)
            {
                data += card.ToString() + " ";
            }
            return data;
        }
    }
}
