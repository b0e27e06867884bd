/*
 * Holds the four file names for one prize-table row (background, icon, multiplier and prize
 * amount), each stored exactly as the constructor receives it.
 */
using CocosSharp;
using DorreVel.Shared.Renderers.Games.Crossword.Sprites;
using DorreVel.Shared.Renderers.Layouts;
using CocosSharp.Extension;
using DorreVel.Shared.Renderers.Sprites;


namespace DorreVel.Shared.Helpers
{
    public class PrizeTableRowData
    {
        public string BackGround;

        public string Icon;

        public string Multiplier;

        public string PrizeAmount;

        public PrizeTableRowData(string backgroundFileName,string iconFileName, string multiplierFileName, string prizeAmountFileName)
        {
            BackGround = backgroundFileName;
            Icon = iconFileName;
            Multiplier = multiplierFileName;
            PrizeAmount = prizeAmountFileName;
        }
    }
}
