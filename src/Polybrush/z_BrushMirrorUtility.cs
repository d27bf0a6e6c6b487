/*
 * Converts a mirror flag value into a per-axis scale of +1 or -1.
 */
using UnityEngine;

namespace Polybrush
{
	/**
	 * Helper functions related to z_BrushMirror.
	 */
	public static class z_BrushMirrorUtility
	{
		public static Vector3 ToVector3(this z_BrushMirror mirror)
		{
			uint m = (uint) mirror;

			Vector3 scale = Vector3.one;

			// Bits 1, 2 and 4 flip x, y and z; for example, 5 gives (-1, 1, -1).
			if ((m & 0x1) > 0)
				scale.x = -1f;

			if ((m & 0x2) > 0)
				scale.y = -1f;

			if ((m & 0x4) > 0)
				scale.z = -1f;

			return scale;
		}
	}
}
