/*
 * Tests Wildtime, whose cards take their symbols from the string given to ResetFunGame and which
 * ends when the allowed reveals are used up. Play reveals each card that Next offers until it
 * gives null, and returns how many reveals were accepted.
 */
using System.Linq;
using SOLRANEX.Games.Wildtime;
using Xunit;

namespace DorreVel.Tests.Games
{
    [Collection("Monitor")]
    public class WildtimeTests
    {
        static int Play(WildtimeGame game)
        {
            int revealed = 0;
            for (Card c; (c = game.Next()) != null;)
                if (game.Cards.Reveal(c)) revealed++;
            return revealed;
        }

        [Fact]
        public void Game_ends_after_sixteen_reveals()
        {
            var game = new WildtimeGame();
            game.ResetFunGame("MNOPQRSTUMNOPQRS");
            // A card already face up is refused and keeps its symbol; no reveal is used up.
            var first = game.Next();
            Assert.True(game.Cards.Reveal(first));
            Assert.False(game.Cards.Reveal(first));
            Assert.Equal('M', first.Symbol);
            // These 15 plus the first reveal make the sixteen the test's name expects.
            Assert.Equal(15, Play(game));
            Assert.True(game.Contains("COMPLETE"));
            Assert.Equal(0, game.Cards.NumCardsToReveal);
            // Once the game is over, a hidden card is refused as well.
            Assert.False(game.Cards.Reveal(game.Cards.First(c => !c.IsRevealed())));
        }

        [Fact]
        public void Power_up_in_a_ten_dollar_game_allows_twenty_reveals()
        {
            var game = new WildtimeGame();
            game.ResetFunGame("VMNOPQRSTUMNOPQRSTUM");
            // This 20-symbol layout turns the power-up on, and all twenty reveals go through.
            Assert.Equal(20, Play(game));
            Assert.True(game.PowerUpActive);
            Assert.True(game.Contains("COMPLETE"));
            Assert.Equal(20, game.Cards.Count(c => c.IsRevealed()));
        }
    }
}
