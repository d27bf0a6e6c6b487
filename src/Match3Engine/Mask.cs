/*
 * Wraps a 32-bit int where bit n marks layer n; add, remove and invert change it in place and
 * return the same Mask for chaining.
 */
using UnityEngine;

namespace Match3Engine
{
    public class Mask
    {
        private const int ALL_LAYERS = -1;

        private int _mask;

        public Mask(params int[] layers)
        {
            _mask = GetBitMask(layers);
        }

        public bool HasLayer(int layer)
        {
            // No range check here; C# uses only the low five bits of the shift count, so layer 33
            // tests bit 1.
            return (_mask & 1 << layer) != 0;
        }

        public Mask AddLayer(int layer)
        {
            if (layer < 0 || layer > 31)
            {
                Debug.LogError("Layer out of range [0-31]");
                return this;
            }

            _mask = _mask | (1 << layer);
            return this;
        }

        public Mask RemoveLayer(int layer)
        {
            if (layer < 0 || layer > 31)
            {
                Debug.LogError("Layer out of range [0-31]");
                return this;
            }

            _mask = _mask & ~(1 << layer);
            return this;
        }

        public Mask Invert()
        {
            // Flips all 32 bits, so layers never added become set.
            _mask = ~_mask;
            return this;
        }

        public static int GetBitMask(params int[] layers)
        {
            int mask = 0;
            // Only the first 32 entries are read, and values outside 0..31 are skipped without a
            // log; layers 0, 2 and 40 give 1 | 4 = 5.
            int length = Mathf.Min(32, layers.Length);
            for (int i = 0; i < length; i++)
            {
                if (layers[i] >= 0 && layers[i] <= 31)
                {
                    mask = (mask | (1 << layers[i]));
                }
            }
            return mask;
        }
    }
}
