// Stand-in for the ex2D 1.x sprite library: the sprite plane's settings and the frame animation
// player the game's scripts use. Nothing is drawn; the player keeps its clip, frame and playing state,
// runs clips over time in Update and sends a clip's events (the "animation callbacks" such as
// onAttackEnd) to its object with SendMessage when playback passes them.
using System.Collections.Generic;
using UnityEngine;

public class exPlane : MonoBehaviour
{
	public Vector2 offset { get; set; }
	public float width { get; set; }
	public float height { get; set; }

	Color mColor = Color.white;
	public Color color { get { return mColor; } set { mColor = value; } }

	/// Applies changed settings to the mesh; there is no mesh here, the settings are already in effect.
	public void Commit()
	{
	}
}

public class exSprite : exPlane
{
}

/// One animation: frameCount frames at frameRate frames a second, played once or looped.
public class exSpriteAnimClip
{
	public enum WrapMode { Once, Loop }
	public enum StopAction { DoNothing, DefaultAnim, Destroy }

	/// A message sent to the animation's object when playback reaches time (seconds from the start).
	public class EventInfo
	{
		public float time;
		public string methodName;
		public object param;
	}

	public string name;
	public int frameCount = 1;
	public float frameRate = 60f;
	public float speed = 1f;
	public WrapMode wrapMode = WrapMode.Once;
	public StopAction stopAction = StopAction.DoNothing;
	public List<EventInfo> eventInfos = new List<EventInfo>();

	public float length { get { return frameRate > 0f ? frameCount / frameRate : 0f; } }
}

public class exSpriteAnimation : MonoBehaviour
{
	public List<exSpriteAnimClip> animations = new List<exSpriteAnimClip>();
	public exSpriteAnimClip defaultAnimation;
	public bool playAutomatically;

	exSpriteAnimClip mCurrent;
	float mTime;
	int mFrame;
	bool mPlaying;
	bool mPaused;
	int mSerial;	// changes on every Play/SetFrame/Stop, so an event handler's call ends the running step

	/// The clip last played or set, its current frame, and whether it is playing (a once-only clip
	/// stops after its length).
	public exSpriteAnimClip current { get { return mCurrent; } }
	public int frame { get { return mFrame; } }
	public bool isPlaying { get { return mPlaying; } }
	public bool isPaused { get { return mPaused; } }

	void Start()
	{
		if (playAutomatically && !mPlaying) PlayDefault();
	}

	exSpriteAnimClip Find(string name)
	{
		foreach (exSpriteAnimClip c in animations)
		{
			if (c != null && c.name == name) return c;
		}
		Debug.LogWarning("exSpriteAnimation: no clip " + name + " on " + gameObject.name);
		return null;
	}

	int ClampFrame(exSpriteAnimClip clip, int frame)
	{
		return frame < 0 ? 0 : (frame >= clip.frameCount ? clip.frameCount - 1 : frame);
	}

	public void Play(string name) { Play(name, 0); }

	public void Play(string name, int frame)
	{
		exSpriteAnimClip clip = Find(name);
		if (clip == null) return;
		mSerial++;
		mCurrent = clip;
		mFrame = ClampFrame(clip, frame);
		mTime = clip.frameRate > 0f ? mFrame / clip.frameRate : 0f;
		mPlaying = true;
		mPaused = false;
	}

	public void PlayDefault()
	{
		exSpriteAnimClip clip = defaultAnimation != null ? defaultAnimation : (animations.Count > 0 ? animations[0] : null);
		if (clip != null) Play(clip.name);
	}

	/// Shows one frame of a clip, standing still.
	public void SetFrame(string name, int frame)
	{
		exSpriteAnimClip clip = Find(name);
		if (clip == null) return;
		mSerial++;
		mCurrent = clip;
		mFrame = ClampFrame(clip, frame);
		mTime = clip.frameRate > 0f ? mFrame / clip.frameRate : 0f;
		mPlaying = false;
		mPaused = false;
	}

	public void Pause() { mPaused = true; }

	public void Resume() { mPaused = false; }

	public void Stop()
	{
		mSerial++;
		mPlaying = false;
		mPaused = false;
	}

	void Update()
	{
		if (!mPlaying || mPaused || mCurrent == null) return;
		exSpriteAnimClip clip = mCurrent;
		float length = clip.length;
		float prev = mTime;
		float now = prev + Time.deltaTime * clip.speed;
		int serial = mSerial;

		if (now < length)
		{
			mTime = now;
			SetFrameFromTime();
			SendEvents(clip, prev, now, false, serial);
			return;
		}
		if (clip.wrapMode == exSpriteAnimClip.WrapMode.Loop && length > 0f)
		{
			now -= length * (float)System.Math.Floor(now / length);
			mTime = now;
			SetFrameFromTime();
			if (!SendEvents(clip, prev, length, false, serial)) return;
			SendEvents(clip, 0f, now, false, serial);
			return;
		}
		// A once-only clip ends on its last frame.
		mTime = length;
		mFrame = clip.frameCount - 1;
		mPlaying = false;
		if (!SendEvents(clip, prev, length, true, serial)) return;
		if (clip.stopAction == exSpriteAnimClip.StopAction.DefaultAnim) PlayDefault();
		else if (clip.stopAction == exSpriteAnimClip.StopAction.Destroy) Destroy(gameObject);
	}

	void SetFrameFromTime()
	{
		mFrame = ClampFrame(mCurrent, (int)(mTime * mCurrent.frameRate));
	}

	/// Sends the events with from <= time < to (time <= to at the end of a clip); false when a
	/// handler played, set or stopped an animation, which ends this step.
	bool SendEvents(exSpriteAnimClip clip, float from, float to, bool atEnd, int serial)
	{
		foreach (exSpriteAnimClip.EventInfo e in clip.eventInfos.ToArray())
		{
			if (e.time < from || e.time > to || (e.time == to && !atEnd)) continue;
			if (e.param != null) gameObject.SendMessage(e.methodName, e.param);
			else gameObject.SendMessage(e.methodName);
			if (mSerial != serial || this == null) return false;
		}
		return true;
	}
}
