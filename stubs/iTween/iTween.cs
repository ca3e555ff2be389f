// Stand-in for the iTween tweening library: ValueTo, ScaleTo, AudioTo and Stop as the game's scripts
// use them. Each tween is a component added to its target that advances in Update, reports through
// SendMessage ("onupdate" with the current value, "oncomplete" at the end) and removes itself when done.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutCubic }

	enum Kind { Value, Scale, Audio }

	static List<iTween> sRunning = new List<iTween>();

	Kind mKind;
	float mTime = 1f;
	float mElapsed;
	EaseType mEase = EaseType.linear;
	bool mIgnoreTimeScale;
	bool mDone;
	float mLastReal = -1f;
	float mFrom, mTo;					// ValueTo
	Vector3 mFromV, mToV;				// ScaleTo: localScale; AudioTo: x volume, y pitch
	AudioSource mAudio;
	string mOnUpdate, mOnComplete;
	GameObject mOnUpdateTarget, mOnCompleteTarget;
	object mOnCompleteParams;
	bool mHasCompleteParams;

	/// Tweens a number from "from" to "to", sending it each frame to "onupdate".
	public static void ValueTo(GameObject target, Hashtable args)
	{
		iTween t = Launch(target, args, Kind.Value);
		t.mFrom = Convert.ToSingle(args["from"]);
		t.mTo = Convert.ToSingle(args["to"]);
	}

	/// Tweens the target's localScale to the given "x", "y" (and "z"); missing axes keep their value.
	public static void ScaleTo(GameObject target, Hashtable args)
	{
		iTween t = Launch(target, args, Kind.Scale);
		Vector3 s = target.transform.localScale;
		t.mFromV = s;
		if (args.ContainsKey("x")) s.x = Convert.ToSingle(args["x"]);
		if (args.ContainsKey("y")) s.y = Convert.ToSingle(args["y"]);
		if (args.ContainsKey("z")) s.z = Convert.ToSingle(args["z"]);
		t.mToV = s;
	}

	/// Tweens the target's AudioSource volume and pitch over time seconds (linearly).
	public static void AudioTo(GameObject target, float volume, float pitch, float time)
	{
		Hashtable args = new Hashtable();
		args["time"] = time;
		iTween t = Launch(target, args, Kind.Audio);
		t.mAudio = target.GetComponent<AudioSource>();
		if (t.mAudio != null) t.mFromV = new Vector3(t.mAudio.volume, t.mAudio.pitch, 0f);
		t.mToV = new Vector3(volume, pitch, 0f);
	}

	/// Stops every running tween.
	public static void Stop()
	{
		foreach (iTween t in sRunning.ToArray()) t.Finish();
	}

	/// Stops the tweens running on target.
	public static void Stop(GameObject target)
	{
		foreach (iTween t in sRunning.ToArray())
		{
			if (t == null || t.gameObject == target) t.Finish();
		}
	}

	static iTween Launch(GameObject target, Hashtable args, Kind kind)
	{
		iTween t = target.AddComponent<iTween>();
		t.mKind = kind;
		if (args.ContainsKey("time")) t.mTime = Convert.ToSingle(args["time"]);
		if (args.ContainsKey("easetype")) t.mEase = (EaseType)args["easetype"];
		if (args.ContainsKey("ignoretimescale")) t.mIgnoreTimeScale = (bool)args["ignoretimescale"];
		t.mOnUpdate = args["onupdate"] as string;
		t.mOnUpdateTarget = args["onupdatetarget"] as GameObject;
		t.mOnComplete = args["oncomplete"] as string;
		t.mOnCompleteTarget = args["oncompletetarget"] as GameObject;
		t.mHasCompleteParams = args.ContainsKey("oncompleteparams");
		t.mOnCompleteParams = args["oncompleteparams"];
		sRunning.Add(t);
		return t;
	}

	void Update()
	{
		if (mDone) return;
		mElapsed += Delta();
		float f = mTime > 0f ? mElapsed / mTime : 1f;
		if (f > 1f) f = 1f;
		float e = mEase == EaseType.easeOutCubic ? 1f - (1f - f) * (1f - f) * (1f - f) : f;
		Apply(e);
		if (f >= 1f)
		{
			Finish();
			if (!string.IsNullOrEmpty(mOnComplete))
			{
				GameObject to = mOnCompleteTarget != null ? mOnCompleteTarget : gameObject;
				if (mHasCompleteParams) to.SendMessage(mOnComplete, mOnCompleteParams, SendMessageOptions.DontRequireReceiver);
				else to.SendMessage(mOnComplete, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	// Seconds since the last frame; with ignoretimescale, not slowed or stopped by Time.timeScale.
	float Delta()
	{
		float real = Time.realtimeSinceStartup;
		float last = mLastReal;
		mLastReal = real;
		if (!mIgnoreTimeScale || Time.timeScale == 1f) return Time.deltaTime;
		if (Time.timeScale > 0f) return Time.deltaTime / Time.timeScale;
		return last < 0f ? 0f : real - last;
	}

	void Apply(float e)
	{
		switch (mKind)
		{
			case Kind.Value:
				if (!string.IsNullOrEmpty(mOnUpdate))
				{
					GameObject to = mOnUpdateTarget != null ? mOnUpdateTarget : gameObject;
					to.SendMessage(mOnUpdate, mFrom + (mTo - mFrom) * e, SendMessageOptions.DontRequireReceiver);
				}
				break;
			case Kind.Scale:
				transform.localScale = mFromV + (mToV - mFromV) * e;
				break;
			case Kind.Audio:
				if (mAudio != null)
				{
					mAudio.volume = mFromV.x + (mToV.x - mFromV.x) * e;
					mAudio.pitch = mFromV.y + (mToV.y - mFromV.y) * e;
				}
				break;
		}
	}

	void Finish()
	{
		if (mDone) return;
		mDone = true;
		sRunning.Remove(this);
		if (this != null) Destroy(this);
	}

	void OnDestroy()
	{
		mDone = true;
		sRunning.Remove(this);
	}
}
