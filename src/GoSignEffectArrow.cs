/*
 * Lights a row of arrows one more at a time, each step adding one active object. The fully lit row
 * is held for twice the step time, then all arrows switch off and the cycle restarts; while paused
 * the timer and the lit state freeze.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GoSignEffectArrow : GoSignEffectBase
{
	public List<GameObject>			animationObjects;
	
	void Awake()
	{
		onAwake();
	}
	
	void Start()
	{
		onStart();
	}
	
	void Update()
	{
		int animationT = animationTime;
		// With 3 objects the count cycles 1, 2, 3, 0, 1, and the wait is doubled only while all 3
		// are lit.
		if(count >= animationObjects.Count){
			animationT = animationTime*2;
		}

		if( !isPause )
		{
			if( animationTimer > animationT )
			{
				animationTimer = 0;
				
				count++;
				if(count > animationObjects.Count){
					count = 0;
				}

				if( count <= animationObjects.Count )
				{
					for( int i = 0; i < count; i++ ){
						animationObjects[i].SetActive( true );
					}
					for( int i = count; i < animationObjects.Count; i++ ){
						animationObjects[i].SetActive( false );
					}
				}
			}
			else
			{
				animationTimer++;
			}
		}
	}
	
	public override void reset()
	{
		base.reset();
		for( int i = 0; i < animationObjects.Count; i++ )
		{
			animationObjects[i].SetActive( false );
		}
		// Starting the timer at animationTime instead of 0 makes the first arrow appear on the
		// second update rather than after a full step.
		animationTimer = animationTime;
	}

}
