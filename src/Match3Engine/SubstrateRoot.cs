/*
 * Keeps a slot's substrates and walls in lists, optionally making them children of this transform.
 * Substrates are looked up by type and walls by side; in both cases the first live match wins and
 * null means none.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine
{
    /// <summary>Holds the substrates and walls of one slot.</summary>
    public class SubstrateRoot : MonoBehaviour
    {
        private readonly List<Substrate> _substrates = new List<Substrate>();
        private readonly List<Wall> _walls = new List<Wall>();

        public T GetSubstrate<T>() where T : Substrate
        {
            foreach (var substrate in _substrates)
            {
                // Destroyed entries are skipped; the first substrate that is T or derived from T
                // is returned.
                if (substrate && substrate is T result)
                    return result;
            }

            return null;
        }

        public void AddSubstrate<T>(T substrate, bool setParent) where T : Substrate
        {
            _substrates.Add(substrate);
            // With setParent, the substrate keeps its world position under this transform.
            if (setParent)
                substrate.transform.SetParent(transform, true);
        }

        public void RemoveSubstrate<T>() where T : Substrate
        {
            var substrate = GetSubstrate<T>();
            // Only the first substrate of the type is removed from the list; the object itself
            // stays.
            if (substrate)
                _substrates.Remove(substrate);
        }

        public void AddWall(Wall wall, bool setParent)
        {
            _walls.Add(wall);
            if (setParent)
                wall.transform.SetParent(transform, true);
        }

        public Wall GetWall(Side side)
        {
            // Returns the first live wall on that side, or null when there is none.
            return _walls.Find(w => w && w.side == side);
        }
    }
}
