/*
 * Plays one Texas hold'em round. The constructor makes a shuffled single deck and one HoldemHand
 * per player, and all hands share the Community list. Callers step through Deal, Flop, Turn and
 * River, which re-evaluate every hand after each community step. River also ends the game, and
 * Winner then picks a hand with the best type.
 */
using SOLRANEX.Games.Cards;
using SOLRANEX.Games.Utilities.States;
using SOLRANEX.Games.Monitor;
using SOLRANEX.Games.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SOLRANEX.Games.Cards.Poker.Holdem
{
    public class Holdem : AGame
    {
        public List<HoldemHand> Players { get; set; }
        public List<Card> Community { get; set; }
        public HoldemHand Dealer { get; set; }
        public Deck Deck { get; set; }

        public Holdem(int players)
        {
            Deck = new Deck();
            Community = new List<Card>();
            Players = new List<HoldemHand>(players);
            for (int i = 0; i < players; ++i)
            {
                // Every hand gets the same list object, so cards added to Community are seen by
                // all hands.
                Players.Add(new HoldemHand(Community));
            }
        }

        public void Deal()
        {
            // Two rounds of one card per player; 52 cards cover the 2n + 5 dealt for up to 23
            // players, and past that Deck.Deal yields null.
            for (int i = 0; i < 2; ++i)
            {
                for (int j = 0; j < Players.Count; ++j)
                {
                    Players.ElementAt(j).Add(Deck.Deal());
                }
            }
        }
        public void Flop()
        {
            for (int i = 0; i < 3; ++i)
            {
                Community.Add(Deck.Deal());
            }
            Evaluate();
        }
        public void Turn()
        {
            Community.Add(Deck.Deal());
            Evaluate();
        }
        public void River()
        {
            Community.Add(Deck.Deal());
            Evaluate();
            end();
        }

        /// <summary>
        /// Sorts by hand type; PokerHand.CompareTo is reversed, so the best hand is first.
        /// </summary>
        public HoldemHand Winner()
        {
            if (Players.Count() > 0)
            {
                List<HoldemHand> hands = new List<HoldemHand>(Players);
                hands.Sort();
                return hands.First();
            }
            return null;
        }

        public void Evaluate()
        {
            foreach (HoldemHand hand in Players)
            {
                hand.Evaluate();
            }
        }

        public override AGameObject Hint()
        {
            throw new NotSupportedException();
        }

        public override void Auto()
        {
            throw new NotSupportedException();
        }
    }
}
