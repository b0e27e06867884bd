using SOLRANEX.Games.Cards;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SOLRANEX.Games.Cards.Poker.Holdem
{
    public class HoldemHand : PokerHand
    {
        public List<Card> Community { get; set; }
        public List<PokerHand> Hands { get; set; }

        public HoldemHand(List<Card> community)
        {
            // Should be by reference.
            Community = community;
        }

        /// <summary>
        /// Runs on every Add too. Until seven cards are present, fewer five-card combinations, or
        /// none, exist.
        /// </summary>
        public override void Evaluate()
        {
            // Make a deck with all the community cards and player's cards.
            List<Card> d = new List<Card>(Community.Count + Cards.Count);
            d.AddRange(Cards);
            d.AddRange(Community);

            List<PokerHand> hands = new List<PokerHand>();

            // For each combination of cards 5, create a PokerHand and evaluate it.
            foreach (IEnumerable<Card> cards in Hand.GetAllHands(d, 5))
            {
                PokerHand hand = new PokerHand(cards.ToList<Card>());
                hand.Evaluate();
                // The throwaway hand stops listening to its cards.
                Monitor.Monitor<Object>.getInstance().UnSubscribe(hand);
                hands.Add(hand);
            }

            // With the reversed CompareTo, Hands[0] is the best five-card hand.
            hands.Sort();

            Hands = new List<PokerHand>(hands);
            base.Evaluate();
            if (Hands.Count > 0)
            {
                Type = Hands[0].Type;
            }
        }

        public override string ToString()
        {
            string hand = base.ToString();
            string community = "";
            foreach (Card c in Community)
            {
                community += c.ToString() + " ";
            }
            return hand + " - " + community;
        }
    }
}
