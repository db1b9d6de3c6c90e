// Stand-in for the Unity engine: a 3D vector with Unity's math.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) { this.x = x; this.y = y; z = 0f; }

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }

		// Interpolates from a to b; t is clamped to [0, 1].
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }

		public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
		{
			return SmoothDamp(current, target, ref currentVelocity, smoothTime, Mathf.Infinity, Time.deltaTime);
		}

		// Unity's critically damped spring: moves towards target without overshooting it.
		public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
		{
			smoothTime = Mathf.Max(0.0001f, smoothTime);
			float omega = 2f / smoothTime;
			float k = omega * deltaTime;
			float exp = 1f / (1f + k + 0.48f * k * k + 0.235f * k * k * k);
			Vector3 change = current - target;
			Vector3 originalTo = target;
			float maxChange = maxSpeed * smoothTime;
			float sqrMag = change.sqrMagnitude;
			if (sqrMag > maxChange * maxChange)
			{
				float mag = (float)Math.Sqrt(sqrMag);
				change = new Vector3(change.x / mag * maxChange, change.y / mag * maxChange, change.z / mag * maxChange);
			}
			target = current - change;
			Vector3 temp = new Vector3((currentVelocity.x + omega * change.x) * deltaTime,
				(currentVelocity.y + omega * change.y) * deltaTime, (currentVelocity.z + omega * change.z) * deltaTime);
			currentVelocity = new Vector3((currentVelocity.x - omega * temp.x) * exp,
				(currentVelocity.y - omega * temp.y) * exp, (currentVelocity.z - omega * temp.z) * exp);
			Vector3 output = new Vector3(target.x + (change.x + temp.x) * exp,
				target.y + (change.y + temp.y) * exp, target.z + (change.z + temp.z) * exp);
			Vector3 origMinusCurrent = originalTo - current;
			Vector3 outMinusOrig = output - originalTo;
			if (origMinusCurrent.x * outMinusOrig.x + origMinusCurrent.y * outMinusOrig.y + origMinusCurrent.z * outMinusOrig.z > 0f)
			{
				output = originalTo;
				currentVelocity = new Vector3((output.x - originalTo.x) / deltaTime,
					(output.y - originalTo.y) / deltaTime, (output.z - originalTo.z) / deltaTime);
			}
			return output;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

		// Approximate, as in Unity: equal when the difference is shorter than 1e-5.
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 9.99999944E-11f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

		public override bool Equals(object other)
		{
			if (!(other is Vector3)) return false;
			Vector3 v = (Vector3)other;
			return x.Equals(v.x) && y.Equals(v.y) && z.Equals(v.z);
		}

		/// <summary>
		/// Unity combines the component hashes with shifts and xor, so these hash values differ
		/// from Unity's. HashCode.Combine is also seeded per process, so a vector's hash can change
		/// between runs.
		/// </summary>
		public override int GetHashCode() { return HashCode.Combine(x, y, z); }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}
}
