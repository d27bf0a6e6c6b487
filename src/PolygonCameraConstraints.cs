/*
 * Keeps the camera target inside a polygon from the scene settings, with each vertex shifted by an
 * offset scaled to the camera's half-view size. Init must run first to capture the controller and
 * settings. Update then rebuilds the current polygon for the present orthographic size.
 * ClampTargetPosition tests a point against that polygon and, when the point is outside, moves it
 * to the closest point on an edge.
 */
using UnityEngine;

public class PolygonCameraConstraints : ICameraConstraints
{
	CameraController _cameraController;
	float _aspectRatio;
	Vector2[] _cameraVisiblePoly;
	Vector2[] _cameraPolygonOffsets;
	bool _testMode;
	Vector2[] _curentCameraVisiblePoly = new Vector2[4];

	public Vector2[] CurrentCameraVisiblePoly
	{
		get { return _curentCameraVisiblePoly; }
	}

	public void Init(CameraController cameraController)
	{
		var settings = ResourceManager.GetSceneSettings();
		// Aspect is captured once, so later screen size changes do not reach the half width.
		_aspectRatio = (float)Screen.width / Screen.height;
		_cameraController = cameraController;
		_cameraVisiblePoly = settings.cameraPolygon;
		_cameraPolygonOffsets = settings.cameraPolygonOffsets;
		// Update indexes cameraPolygonOffsets with the same i, so it needs at least as many
		// entries as cameraPolygon.
		_curentCameraVisiblePoly = new Vector2[_cameraVisiblePoly.Length];
	}

	public void Update()
	{
		// In test mode the polygon is re-read from the scene settings on every update, so edits
		// show immediately.
		if (_testMode)
		{
			_cameraVisiblePoly = ResourceManager.GetSceneSettings().cameraPolygon;
			_cameraPolygonOffsets = ResourceManager.GetSceneSettings().cameraPolygonOffsets;
			_curentCameraVisiblePoly = new Vector2[_cameraVisiblePoly.Length];
		}

		// Half extents of the orthographic view: height is orthographicSize, width is that times
		// the aspect.
		var halfSize = new Vector2(
			_cameraController.MainCamera.orthographicSize * _aspectRatio,
			_cameraController.MainCamera.orthographicSize);

		for (int i = 0; i < _curentCameraVisiblePoly.Length; i++)
		{
			// Offsets are in half-view units: offset (1, -1) with half size (8, 4.5) moves the
			// vertex by (8, -4.5).
			_curentCameraVisiblePoly[i] = _cameraVisiblePoly[i] + Vector2.Scale(_cameraPolygonOffsets[i], halfSize);
		}
	}

	public Vector2 ClampTargetPosition(Vector2 position)
	{
		if (!IsPointInPolygon(position, _curentCameraVisiblePoly))
			return GetNearestPointToPolygon(_curentCameraVisiblePoly, position);

		return position;
	}

	bool IsPointInPolygon(Vector2 point, Vector2[] polygon)
	{
		int count = polygon.Length;
		int index = 0;
		bool inside = false;
		float x = point.x;
		float y = point.y;
		// Seeding with the last vertex makes the first edge the closing one, from the last vertex
		// back to vertex 0.
		Vector2 vertex = polygon[count - 1];
		float currentX = vertex.x;
		float currentY = vertex.y;

		while (index < count)
		{
			float prevX = currentX;
			float prevY = currentY;
			vertex = polygon[index++];
			currentX = vertex.x;
			currentY = vertex.y;
			// Even-odd ray cast: each edge whose ends straddle the point's y and whose crossing
			// lies to the point's right flips the result. The straddle check also keeps prevY −
			// currentY from being zero.
			inside ^= currentY > y ^ prevY > y
				&& x - currentX < (y - currentY) * (prevX - currentX) / (prevY - currentY);
		}

		return inside;
	}

	Vector2 GetNearestPointToPolygon(Vector2[] vertexes, Vector2 cameraPos)
	{
		var edgePoints = new PolyVertex[vertexes.Length];
		var nearest = Vector2.zero;

		for (int i = 0; i < vertexes.Length; i++)
		{
			// Wraps to 0 so the closing edge is measured too.
			int next = i >= vertexes.Length - 1 ? 0 : i + 1;
			edgePoints[i].pos = GetClosestPointOnLineSegment(vertexes[i], vertexes[next], cameraPos);
			edgePoints[i].distanceToCamera = Vector2.Distance(cameraPos, edgePoints[i].pos);
		}

		float minDistance = float.MaxValue;
		for (int i = 0; i < edgePoints.Length; i++)
		{
			// Strict less-than keeps the first edge on ties.
			if (edgePoints[i].distanceToCamera < minDistance)
			{
				minDistance = edgePoints[i].distanceToCamera;
				nearest = edgePoints[i].pos;
			}
		}

		// While dragging, the result is pulled back toward the requested position. With tolerance
		// 1 and the point 4 units outside, t = 0.25 moves a quarter of the way back. When the
		// point is within tolerance, t clamps to 1 and the point is kept.
		if (!_testMode && _cameraController.Drag)
		{
			return Vector2.Lerp(
				nearest,
				cameraPos,
				Mathf.Clamp01(_cameraController.maxToleranceForCameraMovement / minDistance));
		}

		return nearest;
	}

	Vector2 GetClosestPointOnLineSegment(Vector2 A, Vector2 B, Vector2 P)
	{
		var toPoint = P - A;
		var segment = B - A;
		float sqrLength = segment.sqrMagnitude;
		float dot = Vector2.Dot(toPoint, segment);
		// t is the projection of P onto AB as a fraction of its length, clamped to the endpoints.
		// For A(0,0), B(4,0) and P(1,3), t = 4/16 = 0.25, giving (1,0).
		float t = dot / sqrLength;

		if (t < 0f)
			return A;

		if (t > 1f)
			return B;

		return A + segment * t;
	}

	/// <summary>
	/// Pairs an edge's closest point with its distance to the requested position.
	/// </summary>
	struct PolyVertex
	{
		public Vector2 pos;
		public float distanceToCamera;
	}
}
