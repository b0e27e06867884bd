/*
 * Runs a card-reveal game on a 7-by-4 CardGrid, giving each revealed card the next symbol from a
 * queue that SetData fills. A 16-character data string sets DollarGame to 5, and any other length
 * sets it to 10, which lets a 'V' turn on PowerUpActive inside CardGrid.Reveal.
 * Auto(CancellationToken) takes cards through Next from the shuffled index list AutoOrder and
 * reveals them one second apart. The game and its grid both subscribe generically to the Monitor
 * singleton, so they receive every dispatch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SOLRANEX.Games;
using SOLRANEX.Games.Utilities;
using SOLRANEX.Games.Utilities.States;

namespace SOLRANEX.Games.Wildtime
{
    /**
     * @description	Wildtime game. Childern of AGame class.
     */
    public class WildtimeGame : AGame, IComparable
    {
        /// Symbols.
        public const char Wild = 'W',
                          Horseshoe = 'H',
                          Diamond = 'D',
                          Star = 'S';

        /// Actual games.
        public const int NumSymbolsToRevealBase = 16, NumSymbolsToRevealWithPowerup = 20;

        /// Size of the grid.
        public const int rows = 7, cols = 4;

        /// The card grid as in database.
        /// Total size = 28
        public CardGrid Cards;

        public Queue<char> SymbolsQueue { get; set; }
        public List<int> AutoOrder = new List<int>();
        public bool PowerUpActive;
        public int DollarGame;



        /**
	     * Custom constructor.
	     */
        public WildtimeGame()
        {
            // The grid gets this game as its parent so its Reveal can call GetNextSymbol and read
            // DollarGame and PowerUpActive.
            Cards = new CardGrid(rows, cols, NumSymbolsToRevealBase, this);
            SymbolsQueue = new Queue<char>();

            // Indices 0..27 in row-major order, which Next turns into a row and a column.
            AutoOrder = Enumerable.Range (0, rows * cols).ToList ();
			AutoOrder.Shuffle (); 

            PowerUpActive = false;

            Monitor.Monitor<Object>.getInstance().Subscribe(this);
        }


	    public void ResetFunGame(string data)
	    {
			SetData(data);
			// Resets the reveal budget to 16 before the new symbols are played.
			Cards.NumCardsToReveal = NumSymbolsToRevealBase;
			// A 16-symbol string limits auto play to the first six rows, indices 0..23; any other
			// length uses all 28 cards.
			if (data.Length == NumSymbolsToRevealBase)
	        {
                AutoOrder = Enumerable.Range(0, (rows - 1) * cols).ToList(); 
            }
	        else
	        {
                AutoOrder = Enumerable.Range(0, rows * cols).ToList(); 
            }
            AutoOrder.Shuffle();
			PowerUpActive = false;
		}

        public void SetData(String data)
        {
            // For example, 16 characters give DollarGame 5 and 20 characters give 10.
            if (data.Length == NumSymbolsToRevealBase)
            {
                DollarGame = 5;
            }
            else
            {
                DollarGame = 10;
            }
            // A new queue drops any symbols left over from an earlier game.
            SymbolsQueue = new Queue<Char>();

            foreach (char c in data)
            {
                SymbolsQueue.Enqueue(c);
            }
        }

        /**
         * Method to get next symbol.
         * @return		Return the next symbol from the symbol queue.
         */
        public Char GetNextSymbol()
        {
            // A space stands for an empty queue, and CardGrid.Reveal then reveals nothing.
            Char symbol = ' ';

            // Checking if there are symbols in the queue or not.
            if (SymbolsQueue.Count > 0)
            {
                symbol = SymbolsQueue.Dequeue();
            }
            return symbol;
        }

        /**
         * Method to check if two instances of Wildtime games is equal.
         * @param	other	Another wildtime game.
         * @return	Always true.
         */
        public bool Equals(WildtimeGame other)
        {
            return true;
        }


	    public void onStateAdded(Card c, State s)
	    {
	    }

        /**
         * Auto Play method for the Wildtime game.
         */
        public async void Auto(CancellationToken token)
        {
            // The loop stops on cancellation, when AutoOrder runs out, or when NumCardsToReveal
            // reaches 0; cards already revealed are passed over with no delay.
            for(Card c=Next(); !token.IsCancellationRequested && c != null && this.Cards.NumCardsToReveal > 0 ; c=Next()){
                if(!c.IsRevealed()){
                    this.Cards.Reveal(c);
					// The method is async void, so callers cannot await it; the
					// onAutoGameEndedEvent dispatch marks the end.
					await Task.Delay(1000);
                }
            }
			Monitor.Monitor<Object>.getInstance().dispatch("onAutoGameEndedEvent");
        }

        public Card Next()
        {
            Card next;
            if (AutoOrder.Count > 0)
            {
                // Row-major decode that uses the width of the first row: index 9 with 4 columns
                // gives row 2, column 1.
                int x = AutoOrder[0] / Cards.Data[0].Count;
                int y = AutoOrder[0] % Cards.Data[0].Count;
                // Each index is used once, so Next returns null after all of them are taken.
                AutoOrder.RemoveAt(0);
                next = Cards.Data[x][y];
            }
            else
            {
                next = null;
            }
            return next;
        }

        public void HideAll()
        {
            // Removes REVEALED from every card, sending change events for those that held it; the
            // symbols stay as they are.
            foreach (Card c in Cards)
            {
                c.Hide();
            }
        }

        public void StartNewFunGame()
        {
            // Only dispatches a generic request, which subscribers act on.
            Monitor.Monitor<Object>.getInstance().dispatch("onFunGameRequestedEvent");
        }

        public override AGameObject Hint()
        {
            // Hint and the parameterless Auto are not supported; auto play goes through
            // Auto(CancellationToken).
            throw new NotSupportedException();
        }

        public override void Auto()
        {
            throw new NotSupportedException();
        }
    }
}
