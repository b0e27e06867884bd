/*
 * Represents one crossword cell: a character with an optional mapping that overrides it on read,
 * plus blank and star flags fixed by the character given at construction. Equals dispatches on the
 * other object's type, so a letter can be compared with letters, strings, chars and States.
 */
using System;
using System.Linq;
using SOLRANEX.Games.Utilities.States;
using SOLRANEX.Games.Utilities;

namespace SOLRANEX.Games.Crossword
{
    public class Letter : AGameObject, IComparable
    {
        #region Property
        public Word Parent { get; set; }

        private char _Character;
        private char _Mapping;
        /// <summary>
        /// A nonzero mapping wins: _Character 'x' with Mapping 'E' reads 'E'. The setter writes
        /// only _Character, so the new value shows only once Mapping is back to '\0'.
        /// </summary>
        public char Character
        {
            get
            {
                if (_Mapping > 0)
                {
                    return _Mapping;
                }
                return _Character;
            }
            set
            {
                _Character = value;
            }
        }

        public char Mapping
        {
            get
            {
                return _Mapping;
            }
            set
            {
                _Mapping = value;
            }
        }
        /// <summary>
        /// Set only by the char constructor; assigning Character later leaves them unchanged.
        /// </summary>
        private bool Blank { get; set; }
        private bool Star { get; set; }
        #endregion

        public Letter()
        {
            Blank = false;
            Star = false;
        }

        public Letter(char letter)
            : this()
        {
            if (letter == '#')
            {
                Blank = true;
            }
            else if (letter == '*')
            {
                Star = true;
            }
            _Character = letter;
        }

        #region Public
        public bool IsBlank()
        {
            return Blank;
        }
        public bool IsStar()
        {
            return Star;
        }
        public bool IsUpper()
        {
            return Char.IsUpper(Character);
        }
        #endregion

        #region IComparable implementation
        public override bool Equals(object other)
        {
            if (other is Letter)
            {
                return Equals((Letter)other);
            }
            else if (other is State)
            {
                return Equals((State)other);
            }
            else if (other is string)
            {
                return Equals((string)other);
            }
            else if (other is char)
            {
                return Equals((char)other);
            }
            return false;
        }
        public bool Equals(Letter other)
        {
            // Compares with ==, not by Character.
            return this == other;
        }
        public bool Equals(string other)
        {
            // Empty strings never match; otherwise only the first character is compared, so
            // "Apple" equals a letter showing 'A'.
            if (other.Length < 1)
            {
                return false;
            }
            return Character.Equals(other[0]);
        }
        public bool Equals(char other)
        {
            return Character.Equals(other);
        }
        public bool Equals(State other)
        {
            // A State matches when it is among this letter's States.
            return States.Contains(other);
        }
        #endregion

        public override string ToString()
        {
            return Character.ToString();
        }
    }
}
