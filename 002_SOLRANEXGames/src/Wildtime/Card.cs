using System;
using SOLRANEX.Games;

namespace SOLRANEX.Games.Wildtime
{
	/** 
	 * Card class for the Wildtime game.
	 */
	public class Card : AGameObject, IComparable
	{
		public char Symbol {get; set;}

		/**
		 * Default Constructor
		 */
		public Card()
		{
			Symbol = ' ';
		}

		/**
		 * Checking if The card is prize card.
		 * @return		True if it is a prize card.
		 */
		public Boolean IsPrizeCard () 
		{
			// Prize symbols run from 'M' to 'U'; 'T' is both a prize and the wild symbol.
			switch (Symbol) {
				case 'M':
				case 'N':
				case 'O':
				case 'P':
				case 'Q':
				case 'R':
				case 'S':
				case 'T':
				case 'U':
					return true;
				default:
					return false;
			}
		}

		/**
		 * Method to check if the card is power up.
		 * @return		True if it is a power up card.
		 */
		public Boolean IsPowerUp ()
		{
			return Symbol == 'V';
		}

		/**
		 * Method to check if it is wild card.
		 * @return		True if it is a wild card.
		 */
		public Boolean IsWild ()
		{
			return Symbol == 'T';
		}

		/**
		 * Method to check if it is a multiplier card.
		 * @return		True if it is a multiplier card.
		 */
		public Boolean IsMultiplier ()
		{
			// Multipliers are the first five prize symbols, 'M' to 'Q'.
			switch (Symbol) {
				case 'M':
				case 'N':
				case 'O':
				case 'P':
				case 'Q':
					return true;
				default:
					return false;
			}
		}

		/**
		 * Method to check if the multiplyer card is lower than that of its.
		 * @param		card		Other Instance of multiplier card.
		 * @return		True if the Multiplier is lower
		 */
		public Boolean IsLowerMultiplier (Card card)
		{
			// Both cards must be multipliers; any other pair is never lower.
			if (!card.IsMultiplier() || !IsMultiplier()) {
				return false;
			}
			
			// Compares char codes, so 'M' ranks below 'Q'.
			return this.Symbol < card.Symbol;
		}
	}
}
