using System;
using System.Collections.Generic;
using System.Linq;
using SOLRANEX.Games;
using SOLRANEX.Games.Grid;
using SOLRANEX.Games.Utilities.States;

namespace SOLRANEX.Games.Wildtime
{
	/** 
	 * CardGrid class for the Wildtime game.
	 */
	public class CardGrid : Grid2D<Card>, IComparable
	{
		public int NumCardsToReveal { get; set; }
		public WildtimeGame Parent { get; set; }

		/**
		 * Custom Constructor
		 * @param		rows				# of rows
		 * @param		cols				# of columns
		 * @param		numCardsToReveal	# of cards to reveal
		 * @param		parent				Parent WildtimeGame Instance.
		 */
		public CardGrid(int rows, int cols,int numCardsToReveal, WildtimeGame parent) : base(rows,cols)
		{
			NumCardsToReveal = numCardsToReveal;
			for (int i=0; i<rows; i++)
			{
				for(int j=0; j<cols; j++){
					this [i] [j] = new Card();
				}
			}
			Parent = parent;
			// This is a generic subscription, so the grid receives every generic dispatch and
			// every object dispatch.
			Monitor.Monitor<Object>.getInstance().Subscribe(this);
		}
		
		/**
		 * Method to tell grid to Reveal a card with a new symbol.
		 * @param		card	Card instance that has to be revealed with new symbol from the queue
		 * @return		True if the symbol is revealed. Otherwise false.
		 */
		public bool Reveal (Card card)
		{
			bool status = false;

			// The counter drops even when the queue is empty and no symbol is revealed, so a
			// failed attempt still uses up a reveal.
			// A card already face up is refused before a reveal or a symbol is used.
			if (NumCardsToReveal > 0 && !card.IsRevealed()) {
				NumCardsToReveal --;

				// Calling Wildtime game to provide the next symbol
				char symbol = this.Parent.GetNextSymbol();

				// Checking if a proper symbol is there or not
				if (symbol != ' ') {
					
					// Checking if power up is revealed 
					if (symbol == 'V' && this.Parent.DollarGame == 10 && !this.Parent.PowerUpActive) {
						// The flag is set before dispatch so onPowerUp handlers see the bonus
						// already active; it triggers only once per game and only when DollarGame
						// is 10.
						Parent.PowerUpActive = true;
						Monitor.Monitor<Object>.getInstance().dispatch("onPowerUp");
					}

					// Setting symbol of the card.
					card.Symbol = symbol;
				
					// Rveaiing the cards.
					status = card.Reveal();
				}
			}
			// Returns false when no reveals are left, when the queue is empty, or when the card
			// was already revealed or the change was vetoed.
			return status;
		}

	    public override void SetData(string data)
	    {
	    }

	    /**
		 * Callback handler.
		 * Called when a card is state is changed to revealed. 
		 * Notifies the Wildtime game to check for Power Up or End game status.
		 * @param		card	Card instance that has the revealed state.
		 * @param		state	New state of the card. here it is always "REVEALED".
		 */
		public void onStateAdded (Card c, State s) {
			
			// These thresholds count the REVEALED state across the whole grid, not just card c.
			if (Parent.PowerUpActive) {
				// 16 reveals with the power-up active grants 4 more, for a total of 20.
				if (s.Equals ("REVEALED") && this.StateCount (s.name) == 16) {
					this.NumCardsToReveal += 4;
					Monitor.Monitor<Object>.getInstance().dispatch("onBonusStage");
				}

				// With the power-up active, the game ends only at 20 revealed cards.
				if (s.Equals ("REVEALED") && this.StateCount (s.name) == 20) {
					Monitor.Monitor<Object>.getInstance().dispatch("onGameOver");
					Parent.end ();
				}
			} else {
				// Without the power-up, the game ends at the 16th revealed card.
				if (s.Equals ("REVEALED") && this.StateCount (s.name) == 16) {
					Monitor.Monitor<Object>.getInstance().dispatch("onGameOver");
					Parent.end ();
				}
			}
		}

		/** 
		 * Method to get Symbol to Card Map
		 * @return		Symbol to Card Map	
		 */
		public IDictionary<char, IList<Card>> GetSymbolToCardMap ()
		{
			IDictionary<char, IList<Card>> symbolToCardMap = new Dictionary<char, IList<Card>> ();
			foreach (Card card in this) {
				if (card.Symbol != ' ') {
					// Empty cards (' ') are skipped, so only revealed symbols appear as keys.
					if (!symbolToCardMap.Keys.Contains(card.Symbol)) {
						symbolToCardMap[card.Symbol] = new List<Card> ();
					}

                        symbolToCardMap[card.Symbol].Add(card);
				}
			}
			return symbolToCardMap;
		}

		/**
		 * Get the cards for the specified symbol.
		 * @param		symbol		symbol
		 * @return		cards		List of cards for the provided symbol.
		 */
		public IList<Card> GetSymbolToCardMap (char symbol)
		{
			// The indexer throws KeyNotFoundException when no card shows the symbol.
			return this.GetSymbolToCardMap()[symbol];
		}
	}
}
