// Replacement for iTween: each call adds a tween to the GameObject that moves its position, scale, rotation or colour toward the given values over "time" seconds after "delay", along an easing curve, driven by the frame loop.
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeInBack,
		easeOutBack,
		easeInOutBack,
		easeOutExpo,
		easeInOutQuad,
		easeOutQuart,
		spring
	}

	// What a tween changes and how its target is found. A new tween of the same kind on the same
	// object stops the running one when it starts.
	private enum eKind
	{
		MoveTo,
		MoveFrom,
		MoveAdd,
		MoveBy,
		ScaleTo,
		ScaleAdd,
		RotateAdd,
		FadeTo
	}

	private const float c_defaultTime = 1f;
	// Slack for time summed frame by frame: a tween of 0.75 s ends after 45 frames of 1/60 s.
	private const float c_timeEpsilon = 1e-4f;
	private const float c_backOvershoot = 1.70158f;

	private eKind m_kind;
	private Hashtable m_args;
	private float m_time = c_defaultTime;
	private float m_delay;
	private EaseType m_easeType = EaseType.linear;
	private float m_elapsed;
	private bool m_hasBegun;
	private bool m_isDone;

	// Which axes the tween touches, and their values at the start and the end.
	private bool m_hasX;
	private bool m_hasY;
	private bool m_hasZ;
	private Vector3 m_from;
	private Vector3 m_to;
	private Color m_fromColor;
	private Color m_toColor;

	#region Calls
	// A hashtable of the key/value pairs given one after the other.
	public static Hashtable Hash(params object[] args)
	{
		if (args.Length % 2 != 0)
		{
			throw new ArgumentException("iTween.Hash needs key/value pairs.");
		}
		Hashtable table = new Hashtable(args.Length / 2);
		for (int i = 0; i < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	// To "x", "y", "z" in world position.
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, eKind.MoveTo, args); }

	// Jumps at once to "x", "y", "z" in world position, then goes back to where it was.
	public static void MoveFrom(GameObject target, Hashtable args)
	{
		Vector3 current = target.transform.position;
		iTween tween = Launch(target, eKind.MoveFrom, args);
		target.transform.position = tween.WithAxes(current, tween.ReadAxes());
		tween.m_to = current;
	}

	// By "x", "y", "z" added to the world position.
	public static void MoveAdd(GameObject target, Hashtable args) { Launch(target, eKind.MoveAdd, args); }

	// By "x", "y", "z" added to the world position.
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, eKind.MoveBy, args); }

	// To "x", "y", "z" in local scale.
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, eKind.ScaleTo, args); }

	// By "x", "y", "z" added to the local scale.
	public static void ScaleAdd(GameObject target, Hashtable args) { Launch(target, eKind.ScaleAdd, args); }

	// By "x", "y", "z" degrees added to the local Euler angles.
	public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, eKind.RotateAdd, args); }

	// To "color" on the sprite's colour, else the renderer's material colour.
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, eKind.FadeTo, args); }

	private static iTween Launch(GameObject target, eKind kind, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.m_kind = kind;
		tween.m_args = args;
		if (args.ContainsKey("time"))
		{
			tween.m_time = ToFloat(args["time"]);
		}
		if (args.ContainsKey("delay"))
		{
			tween.m_delay = ToFloat(args["delay"]);
		}
		if (args.ContainsKey("easetype"))
		{
			tween.m_easeType = (EaseType)args["easetype"];
		}
		tween.m_hasX = args.ContainsKey("x");
		tween.m_hasY = args.ContainsKey("y");
		tween.m_hasZ = args.ContainsKey("z");
		return tween;
	}
	#endregion

	#region Frame loop
	private void Update()
	{
		if (m_isDone)
		{
			return;
		}

		m_elapsed += Time.deltaTime;
		if (!m_hasBegun)
		{
			if (m_elapsed + c_timeEpsilon < m_delay)
			{
				return;
			}
			Begin();
		}

		float running = m_elapsed - m_delay;
		float t = (m_time <= 0f || running + c_timeEpsilon >= m_time) ? 1f : Mathf.Clamp01(running / m_time);
		Apply(Ease(m_easeType, t));

		if (t >= 1f)
		{
			m_isDone = true;
			Destroy(this);
		}
	}

	// The delay is over: a running tween of the same kind on this object stops, and the start and end
	// values are taken from the object as it is now.
	private void Begin()
	{
		m_hasBegun = true;

		foreach (iTween other in GetComponentsInChildren<iTween>())
		{
			if (other != this && other.gameObject == gameObject && other.m_kind == m_kind && other.m_hasBegun && !other.m_isDone)
			{
				other.m_isDone = true;
				Destroy(other);
			}
		}

		Vector3 amounts = ReadAxes();
		switch (m_kind)
		{
			case eKind.MoveTo:
				m_from = transform.position;
				m_to = WithAxes(m_from, amounts);
				break;
			case eKind.MoveFrom:
				m_from = transform.position;
				break;
			case eKind.MoveAdd:
			case eKind.MoveBy:
				m_from = transform.position;
				m_to = m_from + amounts;
				break;
			case eKind.ScaleTo:
				m_from = transform.localScale;
				m_to = WithAxes(m_from, amounts);
				break;
			case eKind.ScaleAdd:
				m_from = transform.localScale;
				m_to = m_from + amounts;
				break;
			case eKind.RotateAdd:
				m_from = transform.localEulerAngles;
				m_to = m_from + amounts;
				break;
			case eKind.FadeTo:
				m_fromColor = ReadColor();
				m_toColor = (Color)m_args["color"];
				break;
		}
	}

	// Sets the touched axes (or the colour) to their value at that point of the curve.
	private void Apply(float progress)
	{
		if (m_kind == eKind.FadeTo)
		{
			WriteColor(new Color(
				Interpolate(m_fromColor.r, m_toColor.r, progress),
				Interpolate(m_fromColor.g, m_toColor.g, progress),
				Interpolate(m_fromColor.b, m_toColor.b, progress),
				Interpolate(m_fromColor.a, m_toColor.a, progress)));
			return;
		}

		Vector3 value = new Vector3(
			Interpolate(m_from.x, m_to.x, progress),
			Interpolate(m_from.y, m_to.y, progress),
			Interpolate(m_from.z, m_to.z, progress));

		switch (m_kind)
		{
			case eKind.ScaleTo:
			case eKind.ScaleAdd:
				transform.localScale = WithAxes(transform.localScale, value);
				break;
			case eKind.RotateAdd:
				transform.localEulerAngles = WithAxes(transform.localEulerAngles, value);
				break;
			default:
				transform.position = WithAxes(transform.position, value);
				break;
		}
	}
	#endregion

	#region Values
	// The "x", "y", "z" values given (0 for an axis not given).
	private Vector3 ReadAxes()
	{
		return new Vector3(
			m_hasX ? ToFloat(m_args["x"]) : 0f,
			m_hasY ? ToFloat(m_args["y"]) : 0f,
			m_hasZ ? ToFloat(m_args["z"]) : 0f);
	}

	// baseValue with the touched axes taken from values.
	private Vector3 WithAxes(Vector3 baseValue, Vector3 values)
	{
		return new Vector3(
			m_hasX ? values.x : baseValue.x,
			m_hasY ? values.y : baseValue.y,
			m_hasZ ? values.z : baseValue.z);
	}

	private Color ReadColor()
	{
		SpriteRenderer sprite = GetComponent<SpriteRenderer>();
		if (sprite != null)
		{
			return sprite.color;
		}
		return renderer != null ? renderer.material.color : Color.white;
	}

	// An object with neither a sprite nor a renderer has no colour to change.
	private void WriteColor(Color color)
	{
		SpriteRenderer sprite = GetComponent<SpriteRenderer>();
		if (sprite != null)
		{
			sprite.color = color;
		}
		else if (renderer != null)
		{
			renderer.material.color = color;
		}
	}

	// float, int or double.
	private static float ToFloat(object value)
	{
		return Convert.ToSingle(value, CultureInfo.InvariantCulture);
	}

	private static float Interpolate(float from, float to, float progress)
	{
		return from + (to - from) * progress;
	}
	#endregion

	#region Easing
	// How far along (0 at the start, 1 at the end; the back and spring curves overshoot) the value is at
	// time fraction t. Penner's easing equations, normalised to a start of 0 and a change of 1.
	private static float Ease(EaseType easeType, float t)
	{
		switch (easeType)
		{
			case EaseType.easeInBack:
				return t * t * ((c_backOvershoot + 1f) * t - c_backOvershoot);

			case EaseType.easeOutBack:
			{
				float u = t - 1f;
				return u * u * ((c_backOvershoot + 1f) * u + c_backOvershoot) + 1f;
			}

			case EaseType.easeInOutBack:
			{
				float s = c_backOvershoot * 1.525f;
				float u = t * 2f;
				if (u < 1f)
				{
					return 0.5f * (u * u * ((s + 1f) * u - s));
				}
				u -= 2f;
				return 0.5f * (u * u * ((s + 1f) * u + s) + 2f);
			}

			case EaseType.easeOutExpo:
				return t >= 1f ? 1f : 1f - (float)Math.Pow(2.0, -10.0 * t);

			case EaseType.easeInOutQuad:
			{
				float u = t * 2f;
				if (u < 1f)
				{
					return 0.5f * u * u;
				}
				u -= 1f;
				return -0.5f * (u * (u - 2f) - 1f);
			}

			case EaseType.easeOutQuart:
			{
				float u = t - 1f;
				return 1f - u * u * u * u;
			}

			case EaseType.spring:
			{
				// A damped spring: overshoots the target by about a third, swings back, and settles at 1.
				float rest = 1f - t;
				return 1f - rest * rest * (float)Math.Cos(2.5 * Math.PI * t);
			}

			default:
				return t;
		}
	}
	#endregion
}
