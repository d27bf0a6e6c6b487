/*
 * Builds a starting board in which slots marks the cells that exist and chips holds an id per
 * cell. FirstChipGeneration sets missing slots to -1, fills each remaining 0 with a random id one
 * higher than ChipSet returns, then subtracts one, so during generation 0 means "not yet filled"
 * and never equals a placed neighbour. NewRandomChip redraws until the id differs from all four
 * neighbours or a retry limit is hit. GetSlot and GetChip return false and -1 outside the grid.
 */
using UnityEngine;

namespace Match3Engine
{
    public class Field
    {
        public int width;
        public int height;

        public bool[,] slots;
        public int[,] chips;

        public Field(int w, int h)
        {
            width = w;
            height = h;

            slots = new bool[w, h];
            chips = new int[w, h];
        }

        public bool GetSlot(int x, int y)
        {
            if (x >= 0 && x < width && y >= 0 && y < height)

                return slots[x, y];
            else
                return false;
        }

        public int GetChip(int x, int y)
        {
            if (x >= 0 && x < width && y >= 0 && y < height)

                return chips[x, y];
            else
                return -1;
        }

        public void NewRandomChip(int x, int y)
        {
            // There is no bounds check here, so x and y must lie inside the grid; neighbours
            // outside it read -1 and never match.
            chips[x, y] = ChipSet.GetRandomChipId() + 1;

            int limitLoop = 0;
            int num = chips[x, y];
            int limit = 50;
            // Prevent insufficient number of types available to comply with the rule.
            while (num == GetChip(x, y + 1) ||
                num == GetChip(x + 1, y) ||
                num == GetChip(x, y - 1) ||
                num == GetChip(x - 1, y))
            {
                chips[x, y] = ChipSet.GetRandomChipId() + 1;
                num = chips[x, y];

                // Prevent Long wait of code because of long switch and eventually crash of the system
                if (++limitLoop > limit)
                {
                    Debug.LogError("<color=red>[Field.NewRandomChip] Prevent infinity loop!</color>");
                    break;
                }
            }
        }

        public void FirstChipGeneration()
        {
            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    if (!slots[x, y])
                    {
                        chips[x, y] = -1;
                    }
                }
            }

            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    if (chips[x, y] == 0)
                    {
                        NewRandomChip(x, y);
                    }
                }
            }

            // Any positive value in chips before the call is reduced by one, not just the
            // generated ones, while the -1 of missing slots stays.
            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    if (chips[x, y] > 0)
                    {
                        chips[x, y] -= 1;
                    }
                }
            }
        }
    }
}
