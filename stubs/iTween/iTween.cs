// Replacement for iTween (global namespace): tweens that run over simulated time. Each call adds an iTween
// component to the target, which advances in Update by Time.deltaTime over "time" seconds (eased:
// "easetype" "linear", else ease-out), calls "onupdate" by name on every step (ValueTo passes the current
// value) and "oncomplete" by name at the end (with "oncompleteparams"), each through SendMessage to
// "onupdatetarget"/"oncompletetarget" or else the tweened object, then removes itself. Hash keys are
// read case-insensitively, as the game writes e.g. "onComplete" and "easeType".
// Kinds: MoveBy (localPosition by x/y/z), ScaleTo (localScale to x/y/z), ColorTo (the object's
// SpriteRenderer colour to "color" or to r/g/b/a), ValueTo (from -> to), ShakePosition (localPosition by
// random offsets up to x/y/z, fading, put back at the end), ShakeRotation (the same as rotation about x/y/z
// in degrees). A new tween of a kind replaces one of the same kind on that object; Stop ends all of them
// without their oncomplete.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	private static readonly List<iTween> s_running = new List<iTween>();
	private static readonly System.Random s_shakeRandom = new System.Random(1);

	private string m_kind;
	[NonSerialized]
	private Hashtable m_args;
	private float m_time;
	private float m_elapsed;
	private bool m_linear;
	private bool m_started;
	private bool m_stopped;

	// MoveBy / ScaleTo / shakes: per-axis amount (NaN = axis not given); what was applied so far.
	private float[] m_amount;
	private float[] m_from;
	private readonly float[] m_applied = new float[3];
	// ColorTo
	private SpriteRenderer m_renderer;
	private Color m_colorFrom;
	private Color m_colorTo;
	// ValueTo
	private float m_valueFrom;
	private float m_valueTo;

	public static Hashtable Hash(params object[] args)
	{
		var hash = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, "moveby"); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scaleto"); }
	public static void ColorTo(GameObject target, Hashtable args) { Launch(target, args, "colorto"); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, "valueto"); }
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, "shakeposition"); }
	public static void ShakeRotation(GameObject target, Hashtable args) { Launch(target, args, "shakerotation"); }

	public static void ColorTo(GameObject target, Color color, float time)
	{
		ColorTo(target, Hash("color", color, "time", time));
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in Running(target, null))
			tween.Finish(false);
	}

	private static List<iTween> Running(GameObject target, string kind)
	{
		s_running.RemoveAll(t => !t);
		return s_running.FindAll(t => t.gameObject == target && (kind == null || t.m_kind == kind));
	}

	private static void Launch(GameObject target, Hashtable args, string kind)
	{
		foreach (iTween old in Running(target, kind))
			old.Finish(false);

		var lower = new Hashtable();
		foreach (DictionaryEntry e in args)
			lower[e.Key.ToString().ToLowerInvariant()] = e.Value;

		iTween tween = target.AddComponent<iTween>();
		tween.m_kind = kind;
		tween.m_args = lower;
		tween.m_time = lower.Contains("time") ? Convert.ToSingle(lower["time"]) : 1f;
		tween.m_linear = string.Equals(lower["easetype"] as string, "linear", StringComparison.OrdinalIgnoreCase)
			|| kind == "shakeposition" || kind == "shakerotation";
		s_running.Add(tween);
	}

	private float Arg(string key, float fallback)
	{
		return m_args.Contains(key) ? Convert.ToSingle(m_args[key]) : fallback;
	}

	private float[] Axes()
	{
		return new[] { Arg("x", float.NaN), Arg("y", float.NaN), Arg("z", float.NaN) };
	}

	private void Begin()
	{
		switch (m_kind) {
		case "moveby":
		case "shakeposition":
		case "shakerotation":
			m_amount = Axes();
			break;
		case "scaleto":
			m_amount = Axes();
			Vector3 s = transform.localScale;
			m_from = new[] { s.x, s.y, s.z };
			break;
		case "colorto":
			m_renderer = GetComponent<SpriteRenderer>();
			m_colorFrom = m_renderer ? m_renderer.color : new Color(1f, 1f, 1f, 1f);
			m_colorTo = m_args.Contains("color") ? (Color)m_args["color"] : new Color(
				Arg("r", m_colorFrom.r), Arg("g", m_colorFrom.g), Arg("b", m_colorFrom.b), Arg("a", m_colorFrom.a));
			break;
		case "valueto":
			m_valueFrom = Arg("from", 0f);
			m_valueTo = Arg("to", 0f);
			break;
		}
	}

	void Update()
	{
		if (m_stopped)
			return;
		if (m_args == null) {
			// A copy made by Instantiate carries no tween.
			m_stopped = true;
			Destroy(this);
			return;
		}
		if (!m_started) {
			m_started = true;
			Begin();
		}
		m_elapsed += Time.deltaTime;
		float t = m_time > 0f ? Math.Min(1f, m_elapsed / m_time) : 1f;
		float eased = m_linear ? t : (t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t));
		Apply(eased, t >= 1f);

		if (m_args.Contains("onupdate")) {
			object param = m_kind == "valueto" ? (object)Lerp(m_valueFrom, m_valueTo, eased) : m_args["onupdateparams"];
			Send(m_args["onupdatetarget"] as GameObject, (string)m_args["onupdate"], param);
		}
		if (t >= 1f)
			Finish(true);
	}

	private void Apply(float eased, bool done)
	{
		switch (m_kind) {
		case "moveby": {
			var step = new float[3];
			for (int i = 0; i < 3; i++) {
				float target = float.IsNaN(m_amount[i]) ? 0f : m_amount[i] * eased;
				step[i] = target - m_applied[i];
				m_applied[i] = target;
			}
			Vector3 p = transform.localPosition;
			transform.localPosition = new Vector3(p.x + step[0], p.y + step[1], p.z + step[2]);
			break;
		}
		case "scaleto": {
			var v = new float[3];
			for (int i = 0; i < 3; i++)
				v[i] = float.IsNaN(m_amount[i]) ? m_from[i] : Lerp(m_from[i], m_amount[i], eased);
			transform.localScale = new Vector3(v[0], v[1], v[2]);
			break;
		}
		case "colorto":
			if (m_renderer)
				m_renderer.color = new Color(Lerp(m_colorFrom.r, m_colorTo.r, eased), Lerp(m_colorFrom.g, m_colorTo.g, eased),
					Lerp(m_colorFrom.b, m_colorTo.b, eased), Lerp(m_colorFrom.a, m_colorTo.a, eased));
			break;
		case "shakeposition":
		case "shakerotation": {
			var step = new float[3];
			for (int i = 0; i < 3; i++) {
				float range = float.IsNaN(m_amount[i]) || done ? 0f : m_amount[i] * (1f - eased);
				float offset = range * (float)(s_shakeRandom.NextDouble() * 2.0 - 1.0);
				step[i] = offset - m_applied[i];
				m_applied[i] = offset;
			}
			if (m_kind == "shakeposition") {
				Vector3 p = transform.localPosition;
				transform.localPosition = new Vector3(p.x + step[0], p.y + step[1], p.z + step[2]);
			} else {
				transform.Rotate(step[0], step[1], step[2]);
			}
			break;
		}
		}
	}

	private void Finish(bool complete)
	{
		if (m_stopped)
			return;
		m_stopped = true;
		s_running.Remove(this);
		if (m_started && !complete && (m_kind == "shakeposition" || m_kind == "shakerotation"))
			Apply(1f, true);
		Destroy(this);
		if (complete && m_args.Contains("oncomplete"))
			Send(m_args["oncompletetarget"] as GameObject, (string)m_args["oncomplete"], m_args["oncompleteparams"]);
	}

	private void Send(GameObject target, string method, object param)
	{
		if (target == null)
			target = gameObject;
		if (param == null)
			target.SendMessage(method);
		else
			target.SendMessage(method, param);
	}

	private static float Lerp(float a, float b, float t)
	{
		return a + (b - a) * t;
	}
}
