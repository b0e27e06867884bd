/*
 * Runs a crossword in which letters of a Call unlock grid letters with the same character. The
 * game subscribes to the call, each grid, any bonus words and the shared monitor, and it reacts
 * through state callbacks. A grid letter may take REVEALED only after its character is revealed in
 * the call. Each added letter state triggers a check of Next, which marks all grids REVEALED once
 * nothing remains, and the game ends when every grid carries REVEALED. Next, Hint and Auto share
 * one order: unlockable grid letters first, then unrevealed call letters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SOLRANEX.Games.Utilities;
using SOLRANEX.Games.Utilities.States;
using SOLRANEX.Games.Monitor;
using SOLRANEX.Games.Grid;

namespace SOLRANEX.Games.Crossword
{
    public class CrosswordGame : AGame, IComparable
    {
        public Call Call { get; set; }
        public List<Grid> Grids { get; set; }

        public char[] Doubler { get; set; }
        public List<Word> Bonus { get; set; }

        /// <summary>
        /// The call and the grid get this game as a subscriber; Bonus starts empty.
        /// </summary>
        public CrosswordGame(Call call, Grid grid)
        {
            Call = call;
            Call.Subscribe(this);
            Grids = new List<Grid>();
            Grids.Add(grid);
            grid.Subscribe(this);
            Bonus = new List<Word>();
            // Registered with the shared monitor, as the list constructor is, so the game hears
            // its letters.
            Monitor<Object>.getInstance().Subscribe(this);
        }

        public CrosswordGame(Call call, Grid grid, Word bonus)
            : this(call, grid)
        {
            Bonus.Add(bonus);
            bonus.Subscribe(this);
        }

        /// <summary>
        /// The given list is copied into a new Grids list, so later changes to it don't affect the
        /// game; each grid gets this game as a subscriber.
        /// </summary>
        public CrosswordGame(Call call, List<Grid> grids)
        {
            Call = call;
            Call.Subscribe(this);
            Grids = new List<Grid>();

            foreach (Grid grid in grids)
            {
                Grids.Add(grid);
                grid.Subscribe(this);
            }
            Bonus = new List<Word>();
            Monitor<Object>.getInstance().Subscribe(this);
        }

        public CrosswordGame(Call call, Grid grid, List<Word> bonus)
            : this(call, grid)
        {
            // Replaces the empty list from the chained constructor; each bonus word gets this game
            // as a subscriber.
            Bonus = new List<Word>();
            foreach (Word word in bonus)
            {
                Bonus.Add(word);
                word.Subscribe(this);
            }
        }

        #region IComparable
        public bool Equals(CrosswordGame other)
        {
            return true;
        }
        #endregion


        /// <summary>
        /// Returns true when there are bonus words.
        /// </summary>
        public bool hasBonus()
        {
            return Bonus.Count > 0;
        }

        public int CalculateLettersToFind(bool revealed = true)
        {
            int total = 0;
            foreach (Grid grid in Grids)
            {
                foreach (Letter letter in grid)
                {
                    if (Call.Contains(letter.Character))
                    {
                        // Reads as (!IsRevealed && revealed) || !revealed: by default only
                        // unrevealed letters count, and with revealed false every grid letter
                        // whose character is in the call counts.
                        if (!letter.IsRevealed() && revealed || !revealed)
                        {
                            total++;
                        }
                    }
                }
            }
            return total;
        }

        #region IState
        public bool onBeforeStateChange(Letter l, State s, State.Change c)
        {
            // Only a REVEALED state with change value 0 is checked; anything else passes.
            if (s.Equals("REVEALED") && c == 0)
            {
                foreach (Grid grid in Grids)
                {
                    if (grid.Contains(l))
                    {
                        bool found = false;
                        // A null coordinate means the call lacks the character. The letter passes
                        // only if the call letter at that coordinate is already revealed, and a
                        // failing letter in any grid returns false at once.
                        Coordinate coord = Call.Coordinates(l.Character.ToString());
                        if (coord != null)
                        {
                            found = Call.At(coord).IsRevealed();
                        }
                        if (!(coord != null && found))
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }
        public void onStateChange(Word w, State s, State.Change change)
        {
        }
        public void onStateAdded(Letter l, State s)
        {
            if (Call.Contains(l))
            {
                if (s.Equals("REVEALED"))
                {
                }
            }

            // Once Next finds nothing left, every grid of this game is marked REVEALED (Add skips
            // one that already is), whichever grid or the call held the last letter.
            if (Next() == null)
            {
                foreach (Grid grid in Grids)
                {
                    grid.Add("REVEALED");
                }
            }
        }
        public void onStateChange(Call c, State s, State.Change change)
        {
        }
        public void onStateAdded(Grid g, State s)
        {
            if (s.Equals("REVEALED"))
            {
                // Each grid reports here as it becomes REVEALED, so the one that brings the count
                // up to the number of grids ends the game.
                if (Grids.StateCount("REVEALED") == Grids.Count())
                {
                    end();
                }
            }
        }
        #endregion

        public override void Auto()
        {
            Letter l;
            // Once revealed, a letter is no longer returned by Next, so the loop works through
            // grid letters and then call letters until Next returns null.
            while ((l = Next()) != null)
            {
                if (!l.IsRevealed())
                {
                    l.Reveal();
                }
            }
        }
        public override AGameObject Hint()
        {
            // Marks the next letter with HINT without revealing it; returns null when nothing is
            // left.
            Letter letter = Next();
            if (letter != null)
            {
                letter.Add("HINT");
            }
            return letter;
        }

        public Letter Next()
        {
            // The first pass looks for the first unrevealed non-blank grid letter whose character
            // is already revealed in the call. Only when there is none does the second pass return
            // the first unrevealed call letter, so letters already unlocked come before new call
            // letters.
            foreach (Grid grid in Grids)
            {
                foreach (Letter letter in grid)
                {
                    if (!letter.IsBlank())
                    {
                        Coordinate coordinate = Call.Coordinates(letter.Character);
                        if (coordinate != null && !letter.IsRevealed())
                        {

                            if (Call.At(coordinate).IsRevealed())
                            {
                                return letter;
                            }
                        }
                    }
                }
            }
            foreach (Letter letter in Call)
            {
                if (!letter.IsRevealed())
                {
                    return letter;
                }
            }
            return null;
        }

        /// <summary>
        /// Gathers the letters of every grid word whose characters are all in the call, ignoring
        /// reveal state; a letter shared by an across word and a down word is added once, as
        /// Contains goes by Letter.Equals, which compares with ==.
        /// </summary>
        public List<Letter> AllWords()
        {
            List<Letter> letters = new List<Letter>();
            foreach (Grid grid in Grids)
            {
                foreach (Word word in grid.Words)
                {
                    List<Letter> foundLetters = new List<Letter>();
                    foreach (Letter letter in word.Letters)
                    {
                        if (Call.Contains(letter.Character))
                        {
                            foundLetters.Add(letter);
                        }
                    }
                    if (foundLetters.Count == word.Letters.Count)
                    {
                        foreach (Letter letterToReveal in foundLetters)
                        {
                            if (!letters.Contains(letterToReveal))
                            {
                                letters.Add(letterToReveal);
                            }
                        }
                    }
                }
            }
            return letters;
        }

        public List<Letter> All()
        {
            List<Letter> letters = new List<Letter>();
            foreach (Grid grid in Grids)
            {
                foreach (Letter letter in grid)
                {
                    // Collects each unrevealed grid letter whose character is in the call, which
                    // are the letters still to find.
                    if (!letter.IsRevealed() && Call.Contains(letter.Character))
                    {
                        letters.Add(letter);
                    }
                }
            }
            return letters;
        }

        public override string ToString()
        {
            string data = "";
            data += Call.ToString();
            data += "\n\n";
            foreach (Grid grid in Grids)
            {
                data += grid.ToString();
            }
            data += "\n\n";
            if (hasBonus())
            {
                data += "Bonus: " + string.Join(" ", Bonus) + "\n\n";
            }
            return data;
        }
    }

    /// <summary>
    /// Holds call and grid letter strings, position lists and counts, with no logic; the
    /// constructor only makes the three lists non-null.
    /// </summary>
    public class CrosswordGameData
    {
        public string CallLetters { get; set; }
        public string GridLetters { get; set; }
        public string GridBonus { get; set; }
        public List<int> GridPositions { get; set; }
        public List<int> MultPositions { get; set; }
        public List<int> ThemePositions { get; set; }

        public int WordCount { get; set; }
        public int BonusCount { get; set; }
        public CrosswordGameData()
        {
            GridPositions = new List<int>();
            MultPositions = new List<int>();
            ThemePositions = new List<int>();
        }

    }
}
