/*
 * Road tile that stores an animal id and a road id, and redraws its border tile from which of its
 * neighbours also hold a road.
 */
using UnityEngine;

namespace Match3Engine
{
	public class AnimalRoad : Substrate
	{
		public int animId;
		public int roadId;

		[SerializeField]
		private PathBorderedTile _tile;

		public void Initialize(int animId, int roadId)
		{
			this.animId = animId;
			this.roadId = roadId;
		}

		public void UpdateBorders()
		{
			if (!slot)
			{
				return;
			}

			foreach (var pair in Utils.DirMap)
			{
				int[] dir = pair.Value;

				Slot dirSlot = FieldAssistant.Instance.GetSlot(slot.x + dir[0], slot.y + dir[1]);

				// A direction is a border when the neighbour is off the field or has no AnimalRoad
				// substrate.
				_tile.Env[pair.Key] = !(dirSlot && dirSlot.GetSubstrate<AnimalRoad>());
			}
			_tile.UpdateState();
		}
	}
}
