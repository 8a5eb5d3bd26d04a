// Stand-in for Unity's math types: Vector2, Vector3, Quaternion, Color, Mathf, Random, Ray (only what the game and its host call).
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector2
	{
		public const float kEpsilon = 1e-5f;

		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero { get { return new Vector2(0f, 0f); } }
		public static Vector2 one { get { return new Vector2(1f, 1f); } }
		public static Vector2 up { get { return new Vector2(0f, 1f); } }
		public static Vector2 right { get { return new Vector2(1f, 0f); } }

		public float sqrMagnitude { get { return x * x + y * y; } }
		public float magnitude { get { return MathF.Sqrt(x * x + y * y); } }

		public Vector2 normalized
		{
			get
			{
				float mag = magnitude;
				return mag > kEpsilon ? new Vector2(x / mag, y / mag) : zero;
			}
		}

		public void Set(float newX, float newY)
		{
			x = newX;
			y = newY;
		}

		public static float Dot(Vector2 a, Vector2 b)
		{
			return a.x * b.x + a.y * b.y;
		}

		// Unsigned angle in degrees, 0..180; 0 when either vector is (almost) zero.
		public static float Angle(Vector2 from, Vector2 to)
		{
			float denominator = MathF.Sqrt(from.sqrMagnitude * to.sqrMagnitude);
			if (denominator < 1e-15f)
				return 0f;
			float dot = Mathf.Clamp(Dot(from, to) / denominator, -1f, 1f);
			return MathF.Acos(dot) * Mathf.Rad2Deg;
		}

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator -(Vector2 a) { return new Vector2(-a.x, -a.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator *(float d, Vector2 a) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }

		// Unity's approximate equality: squared distance below kEpsilon^2.
		public static bool operator ==(Vector2 a, Vector2 b) { return (a - b).sqrMagnitude < kEpsilon * kEpsilon; }
		public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }

		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }

		public override bool Equals(object other)
		{
			if (!(other is Vector2))
				return false;
			Vector2 v = (Vector2)other;
			return x.Equals(v.x) && y.Equals(v.y);
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ (y.GetHashCode() << 2);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
		}
	}

	public struct Vector3
	{
		public const float kEpsilon = 1e-5f;

		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public Vector3(float x, float y)
		{
			this.x = x;
			this.y = y;
			this.z = 0f;
		}

		public float this[int index]
		{
			get
			{
				switch (index)
				{
					case 0: return x;
					case 1: return y;
					case 2: return z;
					default: throw new IndexOutOfRangeException("Invalid Vector3 index!");
				}
			}
			set
			{
				switch (index)
				{
					case 0: x = value; break;
					case 1: y = value; break;
					case 2: z = value; break;
					default: throw new IndexOutOfRangeException("Invalid Vector3 index!");
				}
			}
		}

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
		public static Vector3 left { get { return new Vector3(-1f, 0f, 0f); } }
		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
		public static Vector3 back { get { return new Vector3(0f, 0f, -1f); } }

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return MathF.Sqrt(x * x + y * y + z * z); } }

		// Vectors shorter than kEpsilon normalize to zero, as in Unity.
		public Vector3 normalized
		{
			get
			{
				float mag = magnitude;
				return mag > kEpsilon ? new Vector3(x / mag, y / mag, z / mag) : zero;
			}
		}

		public void Normalize()
		{
			this = normalized;
		}

		public static float Dot(Vector3 a, Vector3 b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		public static Vector3 Cross(Vector3 a, Vector3 b)
		{
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		// Lands exactly on target once it is within maxDistanceDelta.
		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 toVector = target - current;
			float sqrDist = toVector.sqrMagnitude;
			if (sqrDist == 0f || (maxDistanceDelta >= 0f && sqrDist <= maxDistanceDelta * maxDistanceDelta))
				return target;
			float dist = MathF.Sqrt(sqrDist);
			return current + toVector / dist * maxDistanceDelta;
		}

		// Unsigned angle in degrees, 0..180; 0 when either vector is (almost) zero.
		public static float Angle(Vector3 from, Vector3 to)
		{
			float denominator = MathF.Sqrt(from.sqrMagnitude * to.sqrMagnitude);
			if (denominator < 1e-15f)
				return 0f;
			float dot = Mathf.Clamp(Dot(from, to) / denominator, -1f, 1f);
			return MathF.Acos(dot) * Mathf.Rad2Deg;
		}

		public static Vector3 Scale(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		public static Vector3 Min(Vector3 a, Vector3 b)
		{
			return new Vector3(MathF.Min(a.x, b.x), MathF.Min(a.y, b.y), MathF.Min(a.z, b.z));
		}

		public static Vector3 Max(Vector3 a, Vector3 b)
		{
			return new Vector3(MathF.Max(a.x, b.x), MathF.Max(a.y, b.y), MathF.Max(a.z, b.z));
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

		// Unity's approximate equality: squared distance below kEpsilon^2 (1e-10).
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < kEpsilon * kEpsilon; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

		public override bool Equals(object other)
		{
			if (!(other is Vector3))
				return false;
			Vector3 v = (Vector3)other;
			return x.Equals(v.x) && y.Equals(v.y) && z.Equals(v.z);
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}
	}

	// Unity is left-handed (x right, y up, z forward) but the quaternion algebra is the usual one:
	// Hamilton product, v' = q v q^-1.
	public struct Quaternion
	{
		public const float kEpsilon = 1e-6f;

		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		// Rotation order as Unity: z about Z, then x about X, then y about Y (q = qY * qX * qZ).
		public static Quaternion Euler(float x, float y, float z)
		{
			double hx = x * (Math.PI / 360.0), hy = y * (Math.PI / 360.0), hz = z * (Math.PI / 360.0);
			double sx = Math.Sin(hx), cx = Math.Cos(hx);
			double sy = Math.Sin(hy), cy = Math.Cos(hy);
			double sz = Math.Sin(hz), cz = Math.Cos(hz);
			return new Quaternion(
				(float)(cy * sx * cz + sy * cx * sz),
				(float)(sy * cx * cz - cy * sx * sz),
				(float)(cy * cx * sz - sy * sx * cz),
				(float)(cy * cx * cz + sy * sx * sz));
		}

		public static Quaternion Euler(Vector3 euler)
		{
			return Euler(euler.x, euler.y, euler.z);
		}

		// Each angle in [0, 360); x is taken in [-90, 90] (before wrapping), so Euler(eulerAngles) is the same rotation.
		public Vector3 eulerAngles
		{
			get
			{
				double n = (double)x * x + (double)y * y + (double)z * z + (double)w * w;
				if (n < 1e-20)
					return Vector3.zero;
				double s = 2.0 / n;
				double qx = x, qy = y, qz = z, qw = w;
				// Rotation matrix R = Ry * Rx * Rz; R12 = -sin(ax), R02 = sin(ay)cos(ax), R22 = cos(ay)cos(ax),
				// R10 = cos(ax)sin(az), R11 = cos(ax)cos(az).
				double r00 = 1.0 - s * (qy * qy + qz * qz);
				double r01 = s * (qx * qy - qw * qz);
				double r02 = s * (qx * qz + qw * qy);
				double r10 = s * (qx * qy + qw * qz);
				double r11 = 1.0 - s * (qx * qx + qz * qz);
				double r12 = s * (qy * qz - qw * qx);
				double r22 = 1.0 - s * (qx * qx + qy * qy);
				double cosX = Math.Sqrt(r02 * r02 + r22 * r22);
				double ax = Math.Atan2(-r12, cosX);
				double ay, az;
				if (cosX > 1e-6)
				{
					ay = Math.Atan2(r02, r22);
					az = Math.Atan2(r10, r11);
				}
				else
				{
					// Gimbal lock (x = +-90): only y -/+ z is defined; put it all in y.
					az = 0.0;
					ay = r12 < 0.0 ? Math.Atan2(r01, r00) : Math.Atan2(-r01, r00);
				}
				return new Vector3(WrapDegrees(ax), WrapDegrees(ay), WrapDegrees(az));
			}
			set
			{
				this = Euler(value);
			}
		}

		static float WrapDegrees(double radians)
		{
			double d = radians * (180.0 / Math.PI) % 360.0;
			if (d < 0.0)
				d += 360.0;
			float f = (float)d;
			return (f >= 360f || f == 0f) ? 0f : f; // also turns -0 into 0
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			// v + 2w(u x v) + 2u x (u x v), u = (x, y, z)
			float tx = 2f * (q.y * v.z - q.z * v.y);
			float ty = 2f * (q.z * v.x - q.x * v.z);
			float tz = 2f * (q.x * v.y - q.y * v.x);
			return new Vector3(
				v.x + q.w * tx + (q.y * tz - q.z * ty),
				v.y + q.w * ty + (q.z * tx - q.x * tz),
				v.z + q.w * tz + (q.x * ty - q.y * tx));
		}

		// Unity's equality: Dot > 1 - kEpsilon (q and -q are the same rotation but not ==).
		public static bool operator ==(Quaternion a, Quaternion b) { return Dot(a, b) > 1f - kEpsilon; }
		public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }

		public static float Dot(Quaternion a, Quaternion b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		}

		public static Quaternion Inverse(Quaternion q)
		{
			float n = Dot(q, q);
			if (n < 1e-20f)
				return q;
			return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
		{
			double fl = Math.Sqrt((double)fromDirection.x * fromDirection.x + (double)fromDirection.y * fromDirection.y + (double)fromDirection.z * fromDirection.z);
			double tl = Math.Sqrt((double)toDirection.x * toDirection.x + (double)toDirection.y * toDirection.y + (double)toDirection.z * toDirection.z);
			if (fl < 1e-12 || tl < 1e-12)
				return identity;
			double fx = fromDirection.x / fl, fy = fromDirection.y / fl, fz = fromDirection.z / fl;
			double tx = toDirection.x / tl, ty = toDirection.y / tl, tz = toDirection.z / tl;
			double d = fx * tx + fy * ty + fz * tz;
			if (d >= 1.0 - 1e-12)
				return identity;
			if (d <= -1.0 + 1e-12)
			{
				// Opposite directions: half a turn about any axis perpendicular to from.
				Vector3 axis = Vector3.Cross(Vector3.right, new Vector3((float)fx, (float)fy, (float)fz));
				if (axis.sqrMagnitude < 1e-6f)
					axis = Vector3.Cross(Vector3.up, new Vector3((float)fx, (float)fy, (float)fz));
				axis = axis.normalized;
				return new Quaternion(axis.x, axis.y, axis.z, 0f);
			}
			// Half-way quaternion: (from x to, 1 + from.to), normalized.
			double cx = fy * tz - fz * ty, cy = fz * tx - fx * tz, cz = fx * ty - fy * tx;
			double cw = 1.0 + d;
			double len = Math.Sqrt(cx * cx + cy * cy + cz * cz + cw * cw);
			return new Quaternion((float)(cx / len), (float)(cy / len), (float)(cz / len), (float)(cw / len));
		}

		public static Quaternion LookRotation(Vector3 forward)
		{
			return LookRotation(forward, Vector3.up);
		}

		// Local z goes to forward and local y as close to upwards as possible; zero forward gives identity.
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			Vector3 f = forward.normalized;
			// A zero forward gives identity here without the "Look rotation viewing vector is
			// zero" message that Unity logs for it.
			if (f.sqrMagnitude == 0f)
				return identity;
			Vector3 r = Vector3.Cross(upwards, f);
			if (r.sqrMagnitude < 1e-12f)
				return FromToRotation(Vector3.forward, f);
			r = r.normalized;
			Vector3 u = Vector3.Cross(f, r);
			// Columns of the rotation matrix: r, u, f.
			double m00 = r.x, m01 = u.x, m02 = f.x;
			double m10 = r.y, m11 = u.y, m12 = f.y;
			double m20 = r.z, m21 = u.z, m22 = f.z;
			double trace = m00 + m11 + m22;
			double qx, qy, qz, qw;
			if (trace > 0.0)
			{
				double s = Math.Sqrt(trace + 1.0) * 2.0;
				qw = 0.25 * s; qx = (m21 - m12) / s; qy = (m02 - m20) / s; qz = (m10 - m01) / s;
			}
			else if (m00 > m11 && m00 > m22)
			{
				double s = Math.Sqrt(1.0 + m00 - m11 - m22) * 2.0;
				qw = (m21 - m12) / s; qx = 0.25 * s; qy = (m01 + m10) / s; qz = (m02 + m20) / s;
			}
			else if (m11 > m22)
			{
				double s = Math.Sqrt(1.0 + m11 - m00 - m22) * 2.0;
				qw = (m02 - m20) / s; qx = (m01 + m10) / s; qy = 0.25 * s; qz = (m12 + m21) / s;
			}
			else
			{
				double s = Math.Sqrt(1.0 + m22 - m00 - m11) * 2.0;
				qw = (m10 - m01) / s; qx = (m02 + m20) / s; qy = (m12 + m21) / s; qz = 0.25 * s;
			}
			return Normalized(qx, qy, qz, qw);
		}

		static Quaternion Normalized(double qx, double qy, double qz, double qw)
		{
			double len = Math.Sqrt(qx * qx + qy * qy + qz * qz + qw * qw);
			if (len < 1e-12)
				return identity;
			return new Quaternion((float)(qx / len), (float)(qy / len), (float)(qz / len), (float)(qw / len));
		}

		// Normalized linear interpolation along the short way; t clamped to [0, 1].
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			float sign = Dot(a, b) < 0f ? -1f : 1f;
			float u = 1f - t;
			return Normalized(
				a.x * u + sign * b.x * t,
				a.y * u + sign * b.y * t,
				a.z * u + sign * b.z * t,
				a.w * u + sign * b.w * t);
		}

		// Angle in degrees between two rotations.
		public static float Angle(Quaternion a, Quaternion b)
		{
			float dot = MathF.Min(MathF.Abs(Dot(a, b)), 1f);
			return dot > 1f - kEpsilon ? 0f : MathF.Acos(dot) * 2f * Mathf.Rad2Deg;
		}

		public override bool Equals(object other)
		{
			if (!(other is Quaternion))
				return false;
			Quaternion q = (Quaternion)other;
			return x.Equals(q.x) && y.Equals(q.y) && z.Equals(q.z) && w.Equals(q.w);
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F5}, {1:F5}, {2:F5}, {3:F5})", x, y, z, w);
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public Color(float r, float g, float b)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = 1f;
		}

		public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
		public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }
		public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
		public static Color blue { get { return new Color(0f, 0f, 1f, 1f); } }

		public static Color Lerp(Color a, Color b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}

		public static Color operator +(Color a, Color b) { return new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a); }
		public static Color operator -(Color a, Color b) { return new Color(a.r - b.r, a.g - b.g, a.b - b.b, a.a - b.a); }
		public static Color operator *(Color a, Color b) { return new Color(a.r * b.r, a.g * b.g, a.b * b.b, a.a * b.a); }
		public static Color operator *(Color a, float f) { return new Color(a.r * f, a.g * f, a.b * f, a.a * f); }
		public static Color operator *(float f, Color a) { return new Color(a.r * f, a.g * f, a.b * f, a.a * f); }
		public static Color operator /(Color a, float f) { return new Color(a.r / f, a.g / f, a.b / f, a.a / f); }

		// Unity compares colours as 4-vectors: squared distance below 1e-10.
		public static bool operator ==(Color lhs, Color rhs)
		{
			float dr = lhs.r - rhs.r, dg = lhs.g - rhs.g, db = lhs.b - rhs.b, da = lhs.a - rhs.a;
			return dr * dr + dg * dg + db * db + da * da < 1e-10f;
		}

		public static bool operator !=(Color lhs, Color rhs) { return !(lhs == rhs); }

		public override bool Equals(object other)
		{
			if (!(other is Color))
				return false;
			Color c = (Color)other;
			return r.Equals(c.r) && g.Equals(c.g) && b.Equals(c.b) && a.Equals(c.a);
		}

		public override int GetHashCode()
		{
			return r.GetHashCode() ^ (g.GetHashCode() << 2) ^ (b.GetHashCode() >> 2) ^ (a.GetHashCode() >> 1);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}

	public static class Mathf
	{
		public const float PI = MathF.PI;
		public const float Deg2Rad = MathF.PI / 180f;
		public const float Rad2Deg = 180f / MathF.PI;

		public static float Abs(float f) { return MathF.Abs(f); }
		public static int Abs(int value) { return Math.Abs(value); }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }

		public static float Clamp(float value, float min, float max)
		{
			if (value < min)
				value = min;
			else if (value > max)
				value = max;
			return value;
		}

		public static int Clamp(int value, int min, int max)
		{
			if (value < min)
				value = min;
			else if (value > max)
				value = max;
			return value;
		}

		public static float Clamp01(float value)
		{
			if (value < 0f)
				return 0f;
			if (value > 1f)
				return 1f;
			return value;
		}

		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

		// Interpolates the short way round (350 to 10 goes through 0).
		public static float LerpAngle(float a, float b, float t)
		{
			float delta = Repeat(b - a, 360f);
			if (delta > 180f)
				delta -= 360f;
			return a + delta * Clamp01(t);
		}

		// Shortest signed difference, in (-180, 180].
		public static float DeltaAngle(float current, float target)
		{
			float delta = Repeat(target - current, 360f);
			if (delta > 180f)
				delta -= 360f;
			return delta;
		}

		// Returns target itself once it is within maxDelta.
		public static float MoveTowards(float current, float target, float maxDelta)
		{
			if (MathF.Abs(target - current) <= maxDelta)
				return target;
			return current + Sign(target - current) * maxDelta;
		}

		public static float Repeat(float t, float length)
		{
			return Clamp(t - MathF.Floor(t / length) * length, 0f, length);
		}

		public static float PingPong(float t, float length)
		{
			t = Repeat(t, length * 2f);
			return length - MathF.Abs(t - length);
		}

		// Unity's Sign: 1 for zero and positive values.
		public static float Sign(float f) { return f >= 0f ? 1f : -1f; }

		public static float Ceil(float f) { return MathF.Ceiling(f); }
		public static int FloorToInt(float f) { return (int)MathF.Floor(f); }
		public static int RoundToInt(float f) { return (int)MathF.Round(f); }

		public static float Sqrt(float f) { return MathF.Sqrt(f); }
		public static float Cos(float f) { return MathF.Cos(f); }
		public static float Atan(float f) { return MathF.Atan(f); }
		public static float Atan2(float y, float x) { return MathF.Atan2(y, x); }
		public static float Log(float f) { return MathF.Log(f); }
		public static float Log(float f, float p) { return MathF.Log(f, p); }

	}

	public static class Random
	{
		static readonly System.Random rng = new System.Random();

		// In [0, 1], both ends included.
		public static float value
		{
			get { return rng.Next(0, 16777217) / 16777216f; }
		}

		// Both ends included.
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// max excluded; min when they are equal; (max, min] when max < min.
		public static int Range(int min, int max)
		{
			if (min < max)
				return rng.Next(min, max);
			if (min == max)
				return min;
			return (int)(min - rng.NextInt64(0, (long)min - max));
		}
	}

	public struct Ray
	{
		Vector3 m_Origin;
		Vector3 m_Direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			m_Origin = origin;
			m_Direction = direction.normalized;
		}

		public Vector3 origin
		{
			get { return m_Origin; }
			set { m_Origin = value; }
		}

		public Vector3 direction
		{
			get { return m_Direction; }
			set { m_Direction = value.normalized; }
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "Origin: {0}, Dir: {1}", m_Origin, m_Direction);
		}
	}
}
