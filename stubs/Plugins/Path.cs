// Replacement for the DOTween plug-in: a path through waypoints, walked at constant speed.
using System;
using UnityEngine;

namespace DG.Tweening
{
	sealed class Path
	{
		readonly Vector3[] points;
		readonly bool curve;
		readonly int resolution;
		readonly float[] lengths;

		// The path starts at the target's position, then goes through the waypoints.
		internal Path(PathType type, Vector3 start, Vector3[] waypoints, int resolution)
		{
			points = new Vector3[waypoints.Length + 1];
			points[0] = start;
			waypoints.CopyTo(points, 1);
			curve = type == PathType.CatmullRom;
			this.resolution = curve ? Math.Max(1, resolution) : 1;
			lengths = new float[(points.Length - 1) * this.resolution + 1];
			for (int i = 1; i < lengths.Length; i++)
				lengths[i] = lengths[i - 1] + Vector3.Distance(At((i - 1) / (float)this.resolution), At(i / (float)this.resolution));
		}

		internal Vector3 GetPoint(float percentage)
		{
			float total = lengths[lengths.Length - 1];
			if (percentage >= 1 || total <= 0)
				return points[points.Length - 1];
			float d = Math.Max(0, percentage) * total;
			int k = 0;
			while (lengths[k + 1] < d || lengths[k + 1] == lengths[k])
				k++;
			return At((k + (d - lengths[k]) / (lengths[k + 1] - lengths[k])) / resolution);
		}

		// u runs from 0 to the number of segments; segment i goes from points[i] to points[i + 1].
		Vector3 At(float u)
		{
			int n = points.Length - 1, i = Math.Min((int)u, n - 1);
			float t = u - i;
			Vector3 p1 = points[i], p2 = points[i + 1];
			if (!curve)
				return p1 * (1 - t) + p2 * t;
			Vector3 p0 = i > 0 ? points[i - 1] : p1 * 2 - p2;
			Vector3 p3 = i + 2 <= n ? points[i + 2] : p2 * 2 - p1;
			return (p1 * 2 + (p2 - p0) * t + (p0 * 2 - p1 * 5 + p2 * 4 - p3) * (t * t) + (p1 * 3 - p0 - p2 * 3 + p3) * (t * t * t)) * 0.5f;
		}
	}
}
