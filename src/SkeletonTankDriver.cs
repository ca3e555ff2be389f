/*
 * Driver-face sprite of the tank: caches its exSprite in Awake and applies any color passed to
 * onChangeColor.
 */
using UnityEngine;



public class SkeletonTankDriver : MonoBehaviourEx
{
    exSprite m_Sprite;

    void Awake()
    {
        m_Sprite = GetComponent<exSprite>();
    }

    // 色変更を検知.
    protected virtual void onChangeColor(Color next_color)
    {
        m_Sprite.color = next_color;
    }
}
