using System;
using UnityEngine;

namespace Assets.External_Assets.Utils {
	public static class MathHelper {
		private const float TOLERANCE = 0.0001f;

		/// <summary>
		/// Rounds to the given count of significant digits, halves away from zero, e.g. 12,345.6 to
		/// 2 digits gives 12,000 and 1,234,567 to 4 digits gives 1,235,000.
		/// </summary>
		public static double RoundToSignificantDigits(double value, int digits) {
			if (value == 0 || double.IsNaN(value) || double.IsInfinity(value)) {
				return value;
			}

			int magnitude = (int) Math.Floor(Math.Log10(Math.Abs(value))) + 1 - digits;
			if (magnitude > 0) {
				double step = Math.Pow(10, magnitude);
				return Math.Round(value / step, MidpointRounding.AwayFromZero) * step;
			}

			double scale = Math.Pow(10, -magnitude);
			return Math.Round(value * scale, MidpointRounding.AwayFromZero) / scale;
		}

		public static bool IsEquel(float a, float b) {
			return Mathf.Approximately(a, b);
		}

		public static bool EqualsInTolerance(float a, float b, float tolerance = TOLERANCE) {
			return Math.Abs(a - b) <= tolerance;
		}

		/// <summary>
		/// True when the intervals [a1, a2] and [b1, b2] on one axis overlap; touching ends do not
		/// count.
		/// </summary>
		public static bool FasterLineSegmentIntersectionPlane(float a1, float a2, float b1, float b2) {
			return Math.Max(a1, a2) > Math.Min(b1, b2) && Math.Max(b1, b2) > Math.Min(a1, a2);
		}

		/// <summary>
		/// How far value has got towards end, as a fraction not below 0; with endTTo1 it stops at 1.
		/// </summary>
		public static float _getTBasic(float value, float end, bool endTTo1 = false) {
			float t = end == 0 ? 1f : Math.Max(0f, value / end);
			return endTTo1 ? Math.Min(1f, t) : t;
		}

		/// <summary>
		/// Smallest difference between two angles in degrees, 0 to 180.
		/// </summary>
		public static float AnleDiff(float a, float b) {
			float diff = ((b - a) % 360f + 360f) % 360f;
			return diff > 180f ? 360f - diff : diff;
		}

		/// <summary>
		/// Unit vector in the xy plane pointing at the angle in degrees, 0 along +x.
		/// </summary>
		public static Vector3 VectorFromAngle(float degrees) {
			float radians = degrees * Mathf.Deg2Rad;
			return new Vector3((float) Math.Cos(radians), (float) Math.Sin(radians), 0);
		}

		public static Vector3 VectorDirectionFromPosition(Vector3 from, Vector3 to) {
			return (to - from).normalized;
		}

		/// <summary>
		/// Rotation about z that turns +x towards the line from `from` to `to`, plus offset degrees.
		/// </summary>
		public static Quaternion RotationFromVectors(Vector3 from, Vector3 to, float offset) {
			float angle = Mathf.Atan2(to.y - from.y, to.x - from.x) * Mathf.Rad2Deg;
			return Quaternion.Euler(0, 0, angle + offset);
		}

		public static Vector3 _pointOnLine(Vector3 start, Vector3 end, float t) {
			return start + (end - start) * t;
		}
	}
}
