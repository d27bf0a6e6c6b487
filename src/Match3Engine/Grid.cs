/*
 * Fixed-size two-dimensional grid kept in one flat array in row order (index = x + Width·y), so
 * enumeration and Foreach walk each row left to right, starting at y = 0. Reads outside the bounds
 * return the empty value given to the constructor instead of throwing, while writes go straight to
 * the computed index. The Fill overloads overwrite cells in array order from one value, one
 * factory call per cell, or a sequence.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Match3Engine
{
    public interface IGrid<TCell>
    {
        int Width { get; }
        int Height { get; }
        TCell this[Point point] { get; set; }
        TCell this[int x, int y] { get; set; }
        void Fill(TCell cell) ;
        void Fill(Func<TCell> createCell);
        void Fill(IEnumerable<TCell> enumerable);
        void Foreach(Action<TCell> action);
        bool IsOutOfBounds(int x, int y);
        bool IsOutOfBounds(Point point);
    }

    public class Grid<TCell> : IGrid<TCell>, IEnumerable<TCell>
    {
        public int Width { get; private set; }

        public int Height { get; private set; }

        public Grid(int width, int height, TCell empty = default(TCell))
        {
            _empty = empty;

            Width = width;
            Height = height;

            // New cells hold default(TCell), not _empty; the empty value is returned only for
            // out-of-bounds reads.
            _data = new TCell[width * height];
        }

        public TCell this[Point point]
        {
            get => this[point.X, point.Y];
            set => this[point.X, point.Y] = value;
        }

        public TCell this[int x, int y]
        {
            get 
            {
                if (x < 0 || x >= Width || y < 0 || y >= Height)
                {
                    return _empty;
                }
                int index = GetArrayIndex(x, y);
                if (index < 0 || index > _data.Length - 1)
                {
                    return _empty;
                }
                return _data[index];
            }
            // The setter checks no bounds, so coordinates must already be inside the grid.
            set => _data[GetArrayIndex(x, y)] = value;
        }

        public void Fill(TCell cell)
        {
            for (var i = 0; i < _data.Length; i++)
            {
                _data[i] = cell;
            }
        }

        public void Fill(Func<TCell> createCell)
        {
            // createCell runs once per cell, so it can give each cell its own instance, whereas
            // Fill(TCell) stores one value everywhere.
            for (var i = 0; i < _data.Length; i++)
            {
                _data[i] = createCell();
            }
        }

        public void Fill(IEnumerable<TCell> enumerable)
        {
            // Cells fill from index 0; a shorter sequence leaves the later cells unchanged, and a
            // longer one throws IndexOutOfRangeException once the array is full.
            var index = 0;
            foreach (var cell in enumerable)
            {
                _data[index] = cell;
                index++;
            }
        }

        public void Foreach(Action<TCell> action)
        {
            foreach (var cell in _data)
            {
                action(cell);
            }
        }

        public IEnumerator<TCell> GetEnumerator()
        {
            for (int i = 0; i < _data.Length; i++)
            {
                yield return _data[i];
            }
        }

        public bool IsOutOfBounds(int x, int y) => (x < 0 || x >= Width || y < 0 || y >= Height);

        public bool IsOutOfBounds(Point point) => IsOutOfBounds(point.X, point.Y);

        int GetArrayIndex(int x, int y)
        {
            // With Width 4, cell (2, 3) maps to 2 + 4·3 = 14.
            return x + Width * y;
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();


        readonly TCell[] _data;
        readonly TCell _empty;
    }
}
