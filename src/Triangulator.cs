/*
 * Splits a simple polygon into triangles by ear clipping and returns triangle vertex indices into
 * the original point array. Triangulate uses the signed Area to walk the vertices
 * counter-clockwise. It then repeatedly asks Snip whether three consecutive vertices form an ear
 * with no other vertex inside. Each ear found is recorded and its middle vertex removed.
 */
using System.Collections.Generic;
using UnityEngine;

public class Triangulator
{
	List<Vector2> m_points = new List<Vector2>();

	public Triangulator(Vector2[] points)
	{
		m_points = new List<Vector2>(points);
	}

	public int[] Triangulate()
	{
		var indices = new List<int>();
		int pointCount = m_points.Count;
		if (pointCount < 3)
			return indices.ToArray();

		var order = new int[pointCount];
		// Positive signed area means counter-clockwise order with y up; otherwise the indices are
		// walked in reverse, so Snip always sees the same winding.
		if (Area() > 0f)
		{
			for (int i = 0; i < pointCount; i++)
				order[i] = i;
		}
		else
		{
			for (int i = 0; i < pointCount; i++)
				order[i] = pointCount - 1 - i;
		}

		int remaining = pointCount;
		// Allows two full passes without finding an ear; if it runs out, as with a degenerate
		// polygon, the triangles found so far are returned.
		int guard = 2 * remaining;
		int current = remaining - 1;

		while (remaining > 2)
		{
			if (guard-- <= 0)
				return indices.ToArray();

			int previous = current;
			if (remaining <= previous)
				previous = 0;

			current = previous + 1;
			if (remaining <= current)
				current = 0;

			int next = current + 1;
			if (remaining <= next)
				next = 0;

			if (Snip(previous, current, next, remaining, order))
			{
				indices.Add(order[previous]);
				indices.Add(order[current]);
				indices.Add(order[next]);

				// Shifts the rest of the order left to drop the clipped middle vertex.
				for (int target = current, source = current + 1; source < remaining; target++, source++)
					order[target] = order[source];

				remaining--;
				guard = 2 * remaining;
			}
		}

		// Reversing the flat list flips both the triangle order and each triangle's index order,
		// so [a,b,c,d,e,f] becomes (f,e,d),(c,b,a).
		indices.Reverse();
		return indices.ToArray();
	}

	float Area()
	{
		int count = m_points.Count;
		float area = 0f;
		for (int prev = count - 1, cur = 0; cur < count; prev = cur++)
		{
			var a = m_points[prev];
			var b = m_points[cur];
			area += a.x * b.y - b.x * a.y;
		}
		return area * 0.5f;
	}

	bool Snip(int u, int v, int w, int n, int[] V)
	{
		var a = m_points[V[u]];
		var b = m_points[V[v]];
		var c = m_points[V[w]];

		// Rejects reflex and collinear corners: the cross product must exceed Epsilon for a
		// counter-clockwise turn.
		if (Mathf.Epsilon > (b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x))
			return false;

		for (int i = 0; i < n; i++)
		{
			if (i == u || i == v || i == w)
				continue;

			if (InsideTriangle(a, b, c, m_points[V[i]]))
				return false;
		}

		return true;
	}

	bool InsideTriangle(Vector2 A, Vector2 B, Vector2 C, Vector2 P)
	{
		float crossA = (C.x - B.x) * (P.y - B.y) - (C.y - B.y) * (P.x - B.x);
		float crossC = (B.x - A.x) * (P.y - A.y) - (B.y - A.y) * (P.x - A.x);
		float crossB = (A.x - C.x) * (P.y - C.y) - (A.y - C.y) * (P.x - C.x);

		// A point on an edge counts as inside, so a vertex touching the candidate ear also blocks
		// it.
		return crossA >= 0f && crossB >= 0f && crossC >= 0f;
	}
}
