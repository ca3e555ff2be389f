// Stand-in for the NGUI 2.x UI library (global namespace, as in NGUI 2.x): only the widgets, buttons,
// panels, tweens and helpers the game's scripts use. Nothing is drawn; widgets keep their state
// (text, sprite name, colour, ...) so the game and tests can read it, and tweens really run over time.
// State Unity would save with a prefab is in [SerializeField] fields (the engine's scene table sets
// them, Instantiate copies them); object fields meaning "own object" when empty are [HideInInspector]
// so the engine does not fill them with placeholders.
using System.Collections.Generic;
using UnityEngine;

/// Base of the drawable UI elements: colour, alpha and pivot.
public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] Color mColor = Color.white;
	[SerializeField] Pivot mPivot = Pivot.Center;

	public Color color { get { return mColor; } set { mColor = value; } }

	public float alpha
	{
		get { return mColor.a; }
		set { Color c = mColor; c.a = value; mColor = c; }
	}

	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }

	/// Snaps the widget to whole pixels (there is no atlas here, so sprites keep their scale).
	public virtual void MakePixelPerfect()
	{
		Vector3 pos = transform.localPosition;
		pos.x = (float)System.Math.Round(pos.x);
		pos.y = (float)System.Math.Round(pos.y);
		transform.localPosition = pos;
	}
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = string.Empty;
	public string text { get { return mText; } set { mText = value ?? string.Empty; } }
}

public class UISprite : UIWidget
{
	[SerializeField] string mSpriteName = string.Empty;
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}

public class UITexture : UIWidget
{
	[SerializeField] Texture mTexture;
	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }

	/// Scales the widget to the texture's size in pixels, as a pixel-perfect texture is drawn.
	public override void MakePixelPerfect()
	{
		Texture tex = mainTexture;
		if (tex != null)
		{
			Vector3 scale = transform.localScale;
			scale.x = tex.width;
			scale.y = tex.height;
			transform.localScale = scale;
		}
		base.MakePixelPerfect();
	}
}

/// Button colouring: OnHover switches the target widget to the hover colour and back.
public class UIButtonColor : MonoBehaviour
{
	[HideInInspector] public GameObject tweenTarget;	// null: its own object
	public Color hover = Color.white;

	bool mHasDefault;
	Color mDefault;

	public void OnHover(bool isOver)
	{
		UIWidget w = (tweenTarget != null ? tweenTarget : gameObject).GetComponent<UIWidget>();
		if (w == null) return;
		if (!mHasDefault) { mDefault = w.color; mHasDefault = true; }
		w.color = isOver ? hover : mDefault;
	}
}

public class UIButton : UIButtonColor
{
	[SerializeField] bool mEnabled = true;

	/// A disabled button takes no touches: its collider is switched off and UIButtonMessage ignores clicks.
	public bool isEnabled
	{
		get { return mEnabled; }
		set { mEnabled = value; NGUITools.SetColliderEnabled(gameObject, value); }
	}
}

public class UIImageButton : MonoBehaviour
{
	[SerializeField] bool mEnabled = true;

	public bool isEnabled
	{
		get { return mEnabled; }
		set { mEnabled = value; NGUITools.SetColliderEnabled(gameObject, value); }
	}
}

/// Sends functionName to target (or its own object) when the button is clicked.
public class UIButtonMessage : MonoBehaviour
{
	[HideInInspector] public GameObject target;	// null: its own object
	public string functionName;

	/// The touch of the button; the start program or a test calls it to press the button.
	public void OnClick()
	{
		if (!enabled || !gameObject.activeInHierarchy || string.IsNullOrEmpty(functionName)) return;
		UIButton b = GetComponent<UIButton>();
		if (b != null && !b.isEnabled) return;
		UIImageButton ib = GetComponent<UIImageButton>();
		if (ib != null && !ib.isEnabled) return;
		GameObject go = target != null ? target : gameObject;
		go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class UICheckbox : MonoBehaviour
{
	[SerializeField] bool mChecked = true;

	public bool isChecked { get { return mChecked; } set { mChecked = value; } }

	/// A touch toggles the box.
	public void OnClick() { mChecked = !mChecked; }
}

public class UISlider : MonoBehaviour
{
	[SerializeField] float mValue = 1f;

	public float sliderValue
	{
		get { return mValue; }
		set { mValue = value < 0f ? 0f : (value > 1f ? 1f : value); }
	}
}

public class UIInput : MonoBehaviour
{
	public enum KeyboardType { Default, EmailAddress }

	public KeyboardType type = KeyboardType.Default;
	public bool isPassword;
	public bool selected;

	[SerializeField] string mText = string.Empty;
	public string text { get { return mText; } set { mText = value ?? string.Empty; } }
}

public class UIPanel : MonoBehaviour
{
	[SerializeField] Vector4 mClipRange;
	public Vector4 clipRange { get { return mClipRange; } set { mClipRange = value; } }
}

/// Scroll view: ResetPosition scrolls back to where the panel started.
public class UIDraggablePanel : MonoBehaviour
{
	bool mSaved;
	Vector3 mStartPos;
	Vector4 mStartClip;

	void Start() { Save(); }

	void Save()
	{
		if (mSaved) return;
		mSaved = true;
		mStartPos = transform.localPosition;
		UIPanel p = GetComponent<UIPanel>();
		if (p != null) mStartClip = p.clipRange;
	}

	public void ResetPosition()
	{
		if (!mSaved) { Save(); return; }
		transform.localPosition = mStartPos;
		UIPanel p = GetComponent<UIPanel>();
		if (p != null) p.clipRange = mStartClip;
	}
}

/// The spring a dragged panel uses to settle; nothing is dragged here, the game only switches it off.
public class SpringPanel : MonoBehaviour
{
}

/// Base of the tweens: runs from 0 to 1 over duration in Update; when a once-only tween ends it
/// disables itself and sends callWhenFinished to eventReceiver.
public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float duration = 1f;
	[HideInInspector] public GameObject eventReceiver;
	public string callWhenFinished;

	float mFactor;
	float mDir = 1f;

	/// Rewinds the tween to its start; it plays from there the next time it is enabled.
	public void Reset()
	{
		mFactor = 0f;
		mDir = 1f;
	}

	void Update()
	{
		float step = duration > 0f ? Time.deltaTime / duration : 1f;
		mFactor += step * mDir;
		bool finished = false;
		if (style == Style.Once)
		{
			if (mFactor >= 1f) { mFactor = 1f; finished = true; }
		}
		else if (style == Style.Loop)
		{
			if (mFactor >= 1f) mFactor -= (float)System.Math.Floor(mFactor);
		}
		else
		{
			if (mFactor >= 1f) { mFactor = 2f - mFactor; mDir = -1f; }
			else if (mFactor <= 0f) { mFactor = -mFactor; mDir = 1f; }
		}
		OnUpdate(mFactor);
		if (finished)
		{
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
		}
	}

	protected abstract void OnUpdate(float factor);
}

/// Fades the widgets on its object (the widget on it, or else those below it).
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIWidget[] Widgets()
	{
		UIWidget w = GetComponent<UIWidget>();
		return w != null ? new UIWidget[] { w } : GetComponentsInChildren<UIWidget>();
	}

	public float alpha
	{
		get { UIWidget[] ws = Widgets(); return ws.Length > 0 ? ws[0].alpha : 1f; }
		set { foreach (UIWidget w in Widgets()) w.alpha = value; }
	}

	protected override void OnUpdate(float factor) { alpha = from + (to - from) * factor; }
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 position { get { return transform.localPosition; } set { transform.localPosition = value; } }

	protected override void OnUpdate(float factor) { position = from * (1f - factor) + to * factor; }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 scale { get { return transform.localScale; } set { transform.localScale = value; } }

	protected override void OnUpdate(float factor) { scale = from * (1f - factor) + to * factor; }
}

public static class NGUITools
{
	static float sVolume = 1f;

	public static float soundVolume { get { return sVolume; } set { sVolume = value; } }

	/// Activating turns on the object and everything below it (so parts hidden earlier come back);
	/// deactivating turns off the object only, its children keep their own state.
	public static void SetActive(GameObject go, bool state)
	{
		if (go == null) return;
		if (!state) { go.SetActive(false); return; }
		go.SetActive(true);
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; i++) SetActive(t.GetChild(i).gameObject, true);
	}

	public static void SetActiveSelf(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	public static bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}

	/// Makes a new child object of parent (same layer, unit transform) carrying a new T.
	public static T AddChild<T>(GameObject parent) where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
			go.layer = parent.layer;
		}
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		return go.AddComponent<T>();
	}

	internal static void SetColliderEnabled(GameObject go, bool state)
	{
		Collider c = go.GetComponent<Collider>();
		if (c != null) c.enabled = state;
	}
}
