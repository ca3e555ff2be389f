/*
 * On onStartRestrictPlayer it asks the scene manager to restrict the player, then marks itself
 * killed.
 */
using UnityEngine;

public class BulletSpiderLine : EnemyBullet
{
	void	onStartRestrictPlayer		( )
	{
		ObjectManager.m_ParentSceneManager.SendMessage( "onRestrictPlayer" );
		isKilled		= true;
		return;
	}
}
