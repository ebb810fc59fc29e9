/*
 * Growable 2D grid that tracks how far it has been written. Rows and Columns are one past the
 * highest row and column ever set, not the backing capacity. Writing through the indexer grows the
 * backing array by doubling each dimension as needed and copies the old contents. Reads are not
 * checked against Rows or Columns, and cells never written hold default(T).
 */
namespace BansheeGz.BGDatabase.Editor
{
    using UnityEngine;

    //--------------------------------------------------------------------
    public class BGKeyboardNavigationData<T>
    {
        private const int InitialSize = 16;

        /// <summary>
        /// Backing capacity starts at 16 by 16 and only grows.
        /// </summary>
        private T[,] Data = new T[InitialSize, InitialSize];
        private int rows;

        private int columns;

        //----------------------------------------------------------------
        public int Rows
        {
            get => rows;
            private set => rows = value;
        }

        //----------------------------------------------------------------
        public int Columns
        {
            get => columns;
            private set => columns = value;
        }

        //----------------------------------------------------------------
        public T this[int row, int column]
        {
            get => Data[row, column];
            set
            {
                UpdateDims(row, column);
                Data[row, column] = value;
            }
        }

        //----------------------------------------------------------------
        private void UpdateDims(int row, int column)
        {
            // The logical size is extended even when the capacity already fits.
            if (row >= Rows)
                Rows = row + 1;

            if (column >= Columns)
                Columns = column + 1;

            var currentRows = Data.GetLength(0);
            var currentColumns = Data.GetLength(1);

            // When the index is already within capacity, no reallocation is needed.
            if (currentRows > row && currentColumns > column)
                return;

            // Each dimension grows independently; a dimension that already fits keeps its size.
            var newRows = GetNewSize(row, currentRows);
            var newColumns = GetNewSize(column, currentColumns);

            var newData = new T[newRows, newColumns];
            // The old contents keep their positions in the top-left of the larger array.
            for (var i = 0; i < currentRows; i++)
                for (var j = 0; j < currentColumns; j++)
                    newData[i, j] = Data[i, j];

            Data = newData;
            Rows = Mathf.Max(Rows, row + 1);
            Columns = Mathf.Max(Columns, column + 1);
        }

        //----------------------------------------------------------------
        private static int GetNewSize(int newWantedIndex, int currentDim)
        {
            // Doubles until the index fits; for example, current 16 and index 40 gives 32 and then
            // 64. If the current size already exceeds the index, it is returned unchanged.
            if (currentDim <= newWantedIndex)
            {
                currentDim = currentDim * 2;
                while (currentDim <= newWantedIndex)
                    currentDim = currentDim * 2;
            }

            return currentDim;
        }
    }
}
