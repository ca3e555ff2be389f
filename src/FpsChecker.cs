/*
 * Shows frames per second on this object's UILabel, recomputed after every half second or more of
 * real time.
 */
using UnityEngine;

public class FpsChecker : MonoBehaviourEx
{
	
	private const float INTERVAL = 0.5f;
	
	private float oldTime;
	private int frame;
	private float frameRate;
	
	void Start()
	{
		oldTime = Time.realtimeSinceStartup;
	}
	
	void Update()
	{
		frame++;
		float now = Time.realtimeSinceStartup;
		float delta = now - oldTime;
		if (delta >= INTERVAL) {
			// Example: 31 frames over 0.52 s gives 59.6, shown as 59.
			frameRate = frame / delta;
			gameObject.GetComponent<UILabel>().text = string.Format("{0}", (int)frameRate);
			oldTime = Time.realtimeSinceStartup;
			frame = 0;
		}
	}
}
