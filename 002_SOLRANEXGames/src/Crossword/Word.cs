/*
 * An ordered run of grid Letters that becomes REVEALED itself once every letter carries that
 * state. Each letter added through add gets the word as a subscriber, and the owning Grid
 * subscribes to the word and counts its REVEALED words.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SOLRANEX.Games.Utilities;
using SOLRANEX.Games.Utilities.States;

namespace SOLRANEX.Games.Crossword
{
    public class Word : AGameObject
    {
        /// <summary>
        /// Set by Grid for down words only.
        /// </summary>
        public Grid Parent;
        public List<Letter> Letters { get; set; }

        public Word()
        {
            Letters = new List<Letter>();
        }

        public Word(List<Letter> letters)
        {
            Letters = new List<Letter>();
            foreach (Letter letter in letters)
            {
                add(letter);
            }
        }

        public Letter this[int i]
        {
            get
            {
                return Letters[i];
            }
            // Replaces the entry without subscribing the word to the new letter, unlike add.
            set
            {
                Letters[i] = value;
            }
        }

        public void add(Letter l)
        {
            Letters.Add(l);
            l.Subscribe(this);
        }

        public void onStateChange(Letter l, State s, State.Change c) { }
        public void onStateAdded(Letter l, State s)
        {
            if (s.Equals("REVEALED"))
            {
                // Checked on each REVEALED letter, so the word adds the state when its last letter
                // is revealed.
                if (Letters.StateCount("REVEALED") == Letters.Count())
                {
                    Add("REVEALED");
                }
            }
        }

        public int Revealed()
        {
            return Letters.StateCount("REVEALED");
        }

        public override string ToString()
        {
            string output = "";
            foreach (Letter letter in Letters)
            {
                output += letter.ToString();
            }
            return output;
        }
    }
}
