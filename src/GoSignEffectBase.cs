/*
 * Shared state for the go-sign effects. Subclasses call onAwake and onStart from their own Awake
 * and Start, and onStart runs the virtual reset so a subclass reset takes effect. Play and Stop
 * only show or hide the object.
 */
using UnityEngine;

public class GoSignEffectBase : MonoBehaviourEx
{
	protected bool	isPause;

	public 	int		animationTime;
	protected int	animationTimer;
	protected int	count;
	
	// -----------------------------------------------
	
	protected void onAwake()
	{
		isPause = false;
	}
	
	protected void onStart()
	{
		reset();
	}
	
	public void pause( bool in_isPause )
	{
		isPause = in_isPause;
	}
	
	public virtual void reset()
	{
		count = 0;
		animationTimer = 0;
	}
	
	// 表示
	public void Play()
	{
		gameObject.SetActive(true);
	}
	
	// 非表示
	public void Stop()
	{
		gameObject.SetActive(false);
	}
	
}
