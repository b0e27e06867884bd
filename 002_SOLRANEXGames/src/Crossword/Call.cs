// Added to build the library: the call letters of a crossword game, filled as Grid is.
using System;
using SOLRANEX.Games.Grid;

namespace SOLRANEX.Games.Crossword
{
    /// <summary>
    /// The call letters, row-major in a rows x cols grid.
    /// </summary>
    public class Call : Grid2D<Letter>
    {
        public Call(int rows, int cols) :
            base(rows, cols)
        {
        }

        public override void SetData(string data)
        {
            for (int i = 0; i < data.Length; ++i)
            {
                Data[i / Cols()][i % Cols()] = new Letter(data[i]);
                Data[i / Cols()][i % Cols()].Subscribe(this);
            }
        }
    }
}
