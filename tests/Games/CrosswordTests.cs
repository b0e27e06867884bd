/*
 * Tests the crossword: grid letters can be revealed only once the call holds the same letter
 * revealed, words complete when all their letters are, and the game ends when nothing is left to
 * find. xUnit builds a new instance for each test, so every test starts from the fresh fixture
 * below.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SOLRANEX.Games.Crossword;
using Xunit;

namespace DorreVel.Tests.Games
{
    [Collection("Monitor")]
    public class CrosswordTests
    {
        // Call A B C Z (Z is not in the grid). Grid:  A B #
        //                                            C # #
        //                                            # # D   (D is not in the call)
        readonly Call call = new Call(1, 4) { Raw = "ABCZ" };
        /// <summary>
        /// Nine characters fill 3 rows of 3 row by row, and '#' is a blank. Letters are indexed by
        /// row, then column, in both the call and the grid.
        /// </summary>
        readonly Grid grid = new Grid(3, 3, "AB#C####D");
        readonly CrosswordGame game;

        public CrosswordTests() { game = new CrosswordGame(call, grid); }

        /// <summary>
        /// Each character appears once in this grid, so the first match is the only one.
        /// </summary>
        Letter At(string cell) => grid.First(l => l.Character == cell[0]);

        [Fact]
        public void Call_letter_reveals_once()
        {
            // Only the first reveal succeeds; a second one is refused, but the letter stays
            // revealed.
            Assert.True(call[0][1].Reveal());
            Assert.False(call[0][1].Reveal());
            Assert.True(call[0][1].IsRevealed());
        }

        [Fact]
        public void Grid_letter_is_vetoed_until_its_call_letter_is_revealed()
        {
            // A's call letter is still hidden, so the reveal is refused and leaves A hidden.
            Assert.False(At("A").Reveal());
            Assert.False(At("A").IsRevealed());
            call[0][0].Reveal();
            Assert.True(At("A").Reveal());
        }

        [Fact]
        public void Grid_letter_missing_from_the_call_is_always_vetoed()
        {
            // This reveals all four call letters, Z included, and D is still refused because no
            // call letter matches it.
            foreach (var l in call) l.Reveal();
            Assert.False(At("D").Reveal());
        }

        [Fact]
        public void Words_complete_and_the_game_ends_when_every_word_is_found()
        {
            // start() sets start_time, which the last assertion checks.
            game.start();
            // The down word AC comes before the across word AB.
            Assert.Equal(new[] { "AC", "AB" }, grid.Words.Select(w => w.ToString()));
            // This reveals A, B and C but not Z.
            foreach (var l in call.Take(3)) l.Reveal();
            At("A").Reveal();
            At("C").Reveal();
            Assert.True(grid.Words[0].IsRevealed());
            Assert.False(grid.Words[1].IsRevealed());
            Assert.False(game.Contains("COMPLETE"));
            At("B").Reveal();
            // The lone D never gets revealed, yet the grid is REVEALED, so only letters inside
            // words count toward it.
            Assert.True(grid.IsState("REVEALED"));
            Assert.True(game.Contains("COMPLETE"));
            // The game ends without revealing Z, the call letter that no grid uses.
            Assert.False(call[0][3].IsRevealed());
            Assert.True(game.start_time > DateTime.MinValue && game.end_time >= game.start_time && game.duration() >= 0);
        }

        [Fact]
        public void Word_at_the_grid_edge_completes_the_grid()
        {
            // Q stays hidden, so only the word can complete the grid.
            var c = new Call(1, 3) { Raw = "ABQ" };
            var g = new Grid(2, 2, "AB##");
            var edgeGame = new CrosswordGame(c, g);
            c[0][0].Reveal();
            c[0][1].Reveal();
            // Grid [0][0] is A and [0][1] is B, the whole top-row word.
            g[0][0].Reveal();
            g[0][1].Reveal();
            Assert.True(g.IsState("REVEALED"));
            Assert.True(edgeGame.Contains("COMPLETE"));
        }

        [Fact]
        public void Letters_left_counts_unrevealed_grid_letters_of_the_call()
        {
            // The count starts at 3 (A, B and C); D is left out because the call has no D.
            Assert.Equal(3, game.CalculateLettersToFind());
            call[0][0].Reveal();
            At("A").Reveal();
            // Revealing A on both sides drops the count to 2, but passing false still gives 3, so
            // that form keeps revealed grid letters in the count.
            Assert.Equal(2, game.CalculateLettersToFind());
            Assert.Equal(3, game.CalculateLettersToFind(false));
        }

        [Fact]
        public void Hint_marks_a_findable_grid_letter_before_an_unrevealed_call_letter()
        {
            // No grid letter can be revealed yet, so the hint falls to the first hidden call
            // letter and marks it with the state "HINT".
            Assert.Same(call[0][0], game.Hint());
            Assert.True(call[0][0].Contains("HINT"));
            call[0][0].Reveal();
            // With A revealed in the call, the grid's A becomes findable and is hinted ahead of
            // call letter B.
            Assert.Same(At("A"), game.Hint());
            Assert.True(At("A").Contains("HINT"));
        }

        [Fact]
        public void Auto_plays_to_the_end()
        {
            game.Auto();
            // After Auto, Next has no move left, nothing remains to find, and every call letter, Z
            // included, is revealed.
            Assert.Null(game.Next());
            Assert.Equal(0, game.CalculateLettersToFind());
            Assert.True(call.All(l => l.IsRevealed()));
            Assert.True(game.Contains("COMPLETE"));
        }

        [Fact]
        public void Game_ends_when_the_last_reveal_is_a_call_letter_no_grid_holds()
        {
            // C is not in the call, so the only word never completes.
            var c = new Call(1, 3) { Raw = "ABQ" };
            var g = new Grid(2, 3, "ABC###");
            var g6 = new CrosswordGame(c, g);
            g6.Auto();
            // Q is the third call letter and is in no grid; revealing it is what ends the game.
            Assert.True(c[0][2].IsRevealed());
            Assert.True(g6.Contains("COMPLETE"));
        }

        [Fact]
        public void Game_of_several_grids_ends_when_nothing_is_left_to_find()
        {
            // The second grid's word holds Q, which is not in the call, so it never completes.
            var c = new Call(1, 2) { Raw = "AB" };
            Grid g1 = new Grid(1, 2, "AB"), g2 = new Grid(1, 2, "AQ");
            var several = new CrosswordGame(c, new List<Grid> { g1, g2 });
            several.Auto();
            // Auto leaves g2 REVEALED and the game COMPLETE.
            Assert.True(g2.IsState("REVEALED"));
            Assert.True(several.Contains("COMPLETE"));
        }

        [Fact]
        public void Has_bonus_only_with_bonus_words()
        {
            Assert.False(game.hasBonus());
            // The third argument, a Word, gives the game a bonus word; the two-argument game has
            // none.
            Assert.True(new CrosswordGame(new Call(1, 1) { Raw = "A" }, new Grid(1, 1, "A"), new Word()).hasBonus());
        }
    }
}
