/*
 * Holds a crossword grid of Letter cells, filled row by row from a flat string. SetData then scans
 * each column for down words and each row for across words. A word is a run of two or more
 * non-blank cells between '#' cells or grid edges, so crossing words share the same Letter
 * objects. The grid subscribes to its letters and words, and it marks itself REVEALED when enough
 * words carry that state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SOLRANEX.Games.Utilities;
using SOLRANEX.Games.Utilities.States;
using Letter = SOLRANEX.Games.Crossword.Letter;
using Coordinate = SOLRANEX.Games.Grid.Coordinate;

namespace SOLRANEX.Games.Crossword
{
    public class Grid : SOLRANEX.Games.Grid.Grid2D<Letter>, IComparable
    {
        /// <summary>
        /// The same characters the Letter constructor checks for blank and star cells.
        /// </summary>
        public const char Blank = '#';
        public const char Star = '*';

        public List<Word> Words { get; set; }
        /// <summary>
        /// 0 means all words must be revealed; a positive value lets the grid become REVEALED when
        /// that many words are.
        /// </summary>
        public int NumWords { get; set; }
        /// <summary>
        /// Filled only by the StarLetters setter, which appends: setting "AB" then "C" reads back
        /// "ABC".
        /// </summary>
        private List<Letter> _StarLetters = new List<Letter>();
        #region Constructors
        public Grid(int rows, int cols) :
            base(rows, cols)
        {
            Words = new List<Word>();
            NumWords = 0;
        }

        public Grid(int rows, int cols, String data) :
            this(rows, cols)
        {
            SetData(data);
        }
        #endregion

        #region Property
        public string StarLetters
        {
            get
            {
                string stars = "";
                foreach (Letter letter in _StarLetters)
                {
                    stars += letter.Character;
                }
                return stars;
            }
            set
            {
                string possibleStars = value;
                for( int i=0; i<possibleStars.Length; ++i )
                {
                    char c = possibleStars[i];
                    _StarLetters.Add(new Letter(c));
                }
            }
        }
        #endregion

        #region Protected
        #region Unimplementable
        public override void SetData(string grid)
        {
            SetData(grid, "");
        }
        public void SetData(string grid, string starLetters)
        {
            // Words is cleared so that reloading rebuilds the list.
            Words.Clear();
            // Assuming that any spaces have already been removed.
            int row = 0;
            int col = 0;
            // Character i goes to row i / Cols and column i % Cols: with 3 columns, i = 7 lands at
            // row 2, column 1. The string must be at most Rows * Cols long.
            for (int i = 0; i < grid.Length; ++i)
            {
                Data[row][col] = new Letter(grid[i]);
                Data[row][col].IsStar();
                Data[row][col].Subscribe(this);
                col++;
                if (col >= Cols())
                {
                    col = 0;
                    row++;
                }
            }

            // Down words: a blank closes the current run, which is kept only with two or more
            // letters; the column "AB#C" yields "AB" and drops "C".
            for (int col2 = 0; col2 < Cols(); ++col2)
            {
                Word word = new Word();
                word.Parent = this;
                for (int row2 = 0; row2 < Rows(); ++row2)
                {
                    if (Data[row2][col2].IsBlank())
                    {
                        if (word.Letters.Count() >= 2)
                        {
                            Words.Add(word);
                            foreach (Letter l in word.Letters)
                            {
                                // Parent is set for down words.
                                l.Parent = word;
                            }
                            word.Subscribe(this);
                        }
                        word = new Word();
                    }
                    else
                    {
                        word.add(Data[row2][col2]);
                    }
                }
                // A run that reaches the bottom edge has no closing blank, so it is saved here.
                if (word.Letters.Count() >= 2)
                {
                    Words.Add(word);
                    foreach (Letter l in word.Letters)
                    {
                        l.Parent = word;
                    }
                    word.Subscribe(this);
                }
            }

            // Across words use the same scan per row, but neither the word's Parent nor its
            // letters' Parent is set, so a letter's Parent is its down word, or null if it has
            // none.
            for (int row2 = 0; row2 < Rows(); ++row2)
            {
                Word word = new Word();
                for (int col2 = 0; col2 < Cols(); ++col2)
                {
                    if (Data[row2][col2].IsBlank())
                    {
                        if (word.Letters.Count() >= 2)
                        {
                            Words.Add(word);
                            word.Subscribe(this);
                        }
                        word = new Word();
                    }
                    else
                    {
                        word.add(Data[row2][col2]);
                    }
                }
                if (word.Letters.Count() >= 2)
                {
                    Words.Add(word);
                    word.Subscribe(this);
                }
            }
        }
        #endregion
        #endregion

        #region Public
        public bool Reveal(Letter l)
        {
            // Only letters this grid contains are revealed; the result is the one Letter.Reveal
            // returns.
            if (Contains(l))
            {
                return l.Reveal();
            }
            return false;
        }

        public bool Reveal(Word w)
        {
            if (Words.Contains(w))
            {
                return w.Reveal();
            }
            return false;
        }
        #endregion

        #region IState Interface
        public void onStateAdded(Letter l, State s)
        {
        }
        public void onStateAdded(Word w, State s)
        {
            if (s.Equals("REVEALED"))
            {
                int count = Words.StateCount("REVEALED");

                // With 6 words and NumWords 4, the fourth revealed word marks the grid; with
                // NumWords 0, all 6 must be revealed.
                if ((NumWords > 0 && count == NumWords) || (count == Words.Count()))
                {
                    Add("REVEALED");
                }
            }
        }
        #endregion

        #region IComparable
        public bool Equals(Grid other)
        {
            return true;
        }
        #endregion

        public bool IsRevealed()
        {
            // Ignores NumWords; a grid with no words counts as revealed, since 0 equals 0.
            return Words.StateCount("REVEALED") == Words.Count();
        }
        public int Revealed()
        {
            return Words.StateCount("REVEALED");
        }

        public override string ToString()
        {
            string output = "";
            output += base.ToString();
            if( StarLetters.Length > 0 )
            {
                output += "Star Letters: " + StarLetters + "\n";
            }
            return output;
        }
    }
}
