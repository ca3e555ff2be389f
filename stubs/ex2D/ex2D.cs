// Stand-in for the ex2D 1.x sprite library: the sprite plane's settings and the frame animation
// player the game's scripts use. Nothing is drawn; the player keeps its clip, frame and playing state,
// runs clips over time in Update and sends a clip's events (the "animation callbacks" such as
// onAttackEnd) to its object with SendMessage when playback passes them.
using System.Collections.Generic;
using UnityEngine;

public class exPlane : MonoBehaviour
{
	[SerializeField] Vector2 mOffset;
	[SerializeField] float mWidth;
	[SerializeField] float mHeight;
	[SerializeField] Color mColor = Color.white;

	public Vector2 offset { get { return mOffset; } set { mOffset = value; } }
	public float width { get { return mWidth; } set { mWidth = value; } }
	public float height { get { return mHeight; } set { mHeight = value; } }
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
	/// The clips as one line, for the engine's scene table (which sets only plain fields), added to
	/// animations on first use: clips separated by ",", each "name frames fps" followed by any of
	/// "loop", "default" (play the default clip when done), "destroy" (destroy the object when done)
	/// and events "method@seconds". The first clip is the default one.
	public string clipTable;
	string mTableRead;	// the clipTable text already added
	HashSet<string> mMissing;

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

	void Awake()
	{
		ReadTable();
	}

	void Start()
	{
		if (playAutomatically && !mPlaying) PlayDefault();
	}

	void ReadTable()
	{
		if (string.IsNullOrEmpty(clipTable) || clipTable == mTableRead) return;
		mTableRead = clipTable;
		// A copy made by Instantiate shares the original's list and may have its clips already.
		animations = new List<exSpriteAnimClip>(animations);
		foreach (string spec in clipTable.Split(','))
		{
			string[] w = spec.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
			if (w.Length < 3 || animations.Exists(c => c != null && c.name == w[0])) continue;
			exSpriteAnimClip clip = new exSpriteAnimClip();
			clip.name = w[0];
			clip.frameCount = int.Parse(w[1]);
			clip.frameRate = float.Parse(w[2], System.Globalization.CultureInfo.InvariantCulture);
			for (int i = 3; i < w.Length; i++)
			{
				int at = w[i].IndexOf('@');
				if (w[i] == "loop") clip.wrapMode = exSpriteAnimClip.WrapMode.Loop;
				else if (w[i] == "default") clip.stopAction = exSpriteAnimClip.StopAction.DefaultAnim;
				else if (w[i] == "destroy") clip.stopAction = exSpriteAnimClip.StopAction.Destroy;
				else if (at > 0)
				{
					exSpriteAnimClip.EventInfo e = new exSpriteAnimClip.EventInfo();
					e.methodName = w[i].Substring(0, at);
					e.time = float.Parse(w[i].Substring(at + 1), System.Globalization.CultureInfo.InvariantCulture);
					clip.eventInfos.Add(e);
				}
			}
			if (defaultAnimation == null) defaultAnimation = clip;
			animations.Add(clip);
		}
	}

	exSpriteAnimClip Find(string name)
	{
		ReadTable();
		foreach (exSpriteAnimClip c in animations)
		{
			if (c != null && c.name == name) return c;
		}
		// Warned once per name: a placeholder object has no clips and is asked again every frame.
		if (mMissing == null) mMissing = new HashSet<string>();
		if (mMissing.Add(name)) Debug.LogWarning("exSpriteAnimation: no clip " + name + " on " + gameObject.name);
		return null;
	}

	int ClampFrame(exSpriteAnimClip clip, int frame)
	{
		return frame < 0 ? 0 : (frame >= clip.frameCount ? clip.frameCount - 1 : frame);
	}

	public void Play(string name) { Play(name, 0); }

	public void Play(string name, int frame) { Show(name, frame, true); }

	public void PlayDefault()
	{
		ReadTable();
		exSpriteAnimClip clip = defaultAnimation != null ? defaultAnimation : (animations.Count > 0 ? animations[0] : null);
		if (clip != null) Play(clip.name);
	}

	/// Shows one frame of a clip, standing still.
	public void SetFrame(string name, int frame) { Show(name, frame, false); }

	void Show(string name, int frame, bool playing)
	{
		exSpriteAnimClip clip = Find(name);
		if (clip == null) return;
		mSerial++;
		mCurrent = clip;
		mFrame = ClampFrame(clip, frame);
		mTime = clip.frameRate > 0f ? mFrame / clip.frameRate : 0f;
		mPlaying = playing;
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
