/*
 * Tests decks, five-card poker hands and Texas Hold'em rounds in the card library, with cards
 * built from two-character codes by C and Cs. The rank is the code's index in "23456789TJQKA" and
 * the suit its index in "HDCS", so "TS" gives value 8 and suit 3. Being in the "Monitor"
 * collection, these tests never run in parallel with the other tests of that collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SOLRANEX.Games.Cards;
using SOLRANEX.Games.Cards.Poker;
using SOLRANEX.Games.Cards.Poker.Holdem;
using Xunit;
using Type = SOLRANEX.Games.Cards.Poker.PokerHand.HandType;

namespace DorreVel.Tests.Games
{
    [Collection("Monitor")]
    public class CardTests
    {
        // "TS" = ten of spades; ranks 2..A, suits H D C S.
        static Card C(string s) => new Card((Card.Values)"23456789TJQKA".IndexOf(s[0]), (Card.Suits)"HDCS".IndexOf(s[1]));
        /// <summary>
        /// Splits on single spaces, so a double space gives an empty code and C fails reading its
        /// first character.
        /// </summary>
        static List<Card> Cs(string s) => s.Split(' ').Select(C).ToList();

        [Fact]
        public void Deck_shuffles_and_deals_every_card_once()
        {
            var deck = new Deck();
            var dealt = new List<Card>();
            // Ten cards go out before the shuffle, so the shuffle acts on the 42 that are left.
            for (int i = 0; i < 10; i++) dealt.Add(deck.Deal());
            // A shuffle after some deals mixes only the cards left.
            deck.Shuffle();
            // Deal gives null once the deck is empty, which ends this loop.
            for (Card c; (c = deck.Deal()) != null;) dealt.Add(c);
            // Fifty-two distinct names across both phases means no card was dealt twice or lost.
            Assert.Equal(52, dealt.Select(c => c.ToString()).Distinct().Count());
            // Each card maps to its place in an ordered pack, suit times 13 plus value (AS gives
            // 3*13+12 = 51), so this checks the dealt order differs from 0 to 51.
            Assert.NotEqual(Enumerable.Range(0, 52), dealt.Select(c => (int)c.Suit * 13 + (int)c.Value));
        }

        [Fact]
        public void Two_pack_deck_holds_each_card_twice()
        {
            var deck = new Deck(2);
            // Two aces of spades are counted, so Count matches cards by value and suit and not by
            // reference.
            Assert.Equal(2, deck.Count(C("AS")));
            // The 104 cards collapse to 52 in the set, so equal cards also hash alike.
            Assert.Equal(52, new HashSet<Card>(deck.Cards).Count);
            Assert.Equal(104, deck.ToString().Split(' ', StringSplitOptions.RemoveEmptyEntries).Length);
        }

        [Fact]
        public void Five_card_hand_is_evaluated_and_ranked()
        {
            var hand = new PokerHand(Cs("AS 2H KC 2C AH"));
            Assert.Equal(Type.TwoPair, hand.Type);
            // The hand's cards come back sorted by ascending value: 2, 2, K, A, A.
            Assert.Equal(hand.Cards.Select(c => c.Value).OrderBy(v => v), hand.Cards.Select(c => c.Value));
        }

        [Fact]
        public void Hand_types()
        {
            // Hands one card apart test each boundary: one heart turns the straight flush into a
            // plain straight, and one 2 turns the royal flush into a flush.
            var hands = new Dictionary<string, Type>
            {
                ["AS KS QS JS TS"] = Type.RoyalFlush,
                ["9S KS QS JS TS"] = Type.StraightFlush,
                ["2S 2H 2C 2D TS"] = Type.FourOfKind,
                ["AS 2H AC 2C AH"] = Type.FullHouse,
                ["2S KS QS JS TS"] = Type.Flush,
                ["9H KS QS JS TS"] = Type.Straight,
                ["9S 9H 9C JS TS"] = Type.ThreeOfKind,
                ["2S 2H 4C 5D TS"] = Type.Pair,
                ["2S 3H 4C 5D TS"] = Type.HighCard,
                ["AS 2H 3C 4D 5S"] = Type.HighCard, // the ace counts high only
            };
            // The hand's code is the failure message, which names the hand that was misjudged.
            foreach (var h in hands)
                Assert.True(h.Value == new PokerHand(Cs(h.Key)).Type, h.Key);
        }

        [Fact]
        public void Holdem_round_goes_to_the_best_hand()
        {
            var game = new Holdem(4);
            // The streets are called in order, giving 3 + 1 + 1 community cards.
            game.Deal(); game.Flop(); game.Turn(); game.River();
            Assert.Equal(5, game.Community.Count);
            foreach (var p in game.Players)
                Assert.Equal(p.Hands.Max(h => h.Type), p.Type);
            Assert.Equal(game.Players.Max(p => p.Type), game.Winner().Type);
            // The round marks itself with the state "COMPLETE" once the river is dealt.
            Assert.True(game.Contains("COMPLETE"));
        }

        [Fact]
        public void Holdem_river_card_counts()
        {
            // Dealt in turn: AS 7C AH 8D, flop 2S 9H 6D, turn KC, river TS (7-8 makes a straight).
            var game = new Holdem(2) { Deck = new Deck(Cs("AS 7C AH 8D 2S 9H 6D KC TS")) };
            game.Deal(); game.Flop(); game.Turn();
            // After the turn, player 0's pair of aces beats player 1's king high, so Winner
            // already works on four community cards.
            Assert.Same(game.Players[0], game.Winner());
            game.River();
            // The river's TS completes 6-7-8-9-T for player 1.
            Assert.Equal(Type.Straight, game.Players[1].Type);
            Assert.Same(game.Players[1], game.Winner());
        }
    }
}
