/*
 * Tank wheel piece: caches its exSprite and sprite animation in Awake, then pauses or resumes the
 * wheel animation on onPause and copies colors passed to onChangeColor onto the sprite.
 */
using UnityEngine;



public class SkeletonTankWheel : MonoBehaviourEx
{
    exSprite m_Sprite;
    exSpriteAnimation m_SpriteAnimation;

    void Awake()
    {
        m_Sprite = GetComponent<exSprite>();
        m_SpriteAnimation = GetComponent<exSpriteAnimation>();
    }


    void onPause( bool is_pause)
    {
        if (is_pause)
        {
            m_SpriteAnimation.Pause();
        }
        else
        {
            m_SpriteAnimation.Resume();
        }
    }

    // 色変更を検知.
    void onChangeColor(Color next_color)
    {
        m_Sprite.color = next_color;
    }
}
