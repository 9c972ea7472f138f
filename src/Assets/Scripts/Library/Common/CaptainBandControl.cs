/*
 * Mirrors an avatar's Animation onto this object's own Animation. CopyAnimationList adds every
 * avatar clip, starts the ones the avatar is playing with the same wrap mode, speed and time, and
 * sets the sync flag. While that flag is set, Update copies those settings once more and then
 * clears the flag. Enabling the object also sets the flag, so playback catches up after being
 * disabled.
 */
using UnityEngine;

public class CaptainBandControl : MonoBehaviour
{
    Animation m_avatarAnimation;
    bool m_needToSyncAnimation;

    public Animation AvatarAnimation
    {
        get { return m_avatarAnimation; }
        set { m_avatarAnimation = value; }
    }
    public bool NeedToSyncAnimation
    {
        get { return m_needToSyncAnimation; }
        set { m_needToSyncAnimation = value; }
    }

    void Update()
    {
        if (m_needToSyncAnimation && m_avatarAnimation != null)
        {
            foreach (AnimationState state in m_avatarAnimation)
            {
                if (m_avatarAnimation.IsPlaying(state.name))
                {
                    animation[state.name].wrapMode = state.wrapMode;
                    animation[state.name].speed = state.speed;
                    animation[state.name].normalizedTime = state.normalizedTime;
                    animation.Play(state.name);
                }
            }
            // Cleared after one pass, so the copy happens once per request and not every frame.
            m_needToSyncAnimation = false;
        }
    }

    /// <summary>
    /// アバターのアニメーションをコピー
    /// クリップとして追加後、再生中であれば再生
    /// </summary>
    public void CopyAnimationList()
    {
        if (m_avatarAnimation == null)
        {
            return;
        }

        foreach (AnimationState state in m_avatarAnimation)
        {
            animation.AddClip(m_avatarAnimation.GetClip(state.name), state.name);
            if (m_avatarAnimation.IsPlaying(state.name))
            {
                animation[state.name].wrapMode = state.wrapMode;
                animation[state.name].speed = state.speed;
                animation[state.name].normalizedTime = state.normalizedTime;
                animation.Play(state.name);
            }
            // Set inside the loop, so an avatar with no states leaves the flag unchanged.
            m_needToSyncAnimation = true;
        }
    }

    void OnEnable()
    {
        m_needToSyncAnimation = true;
    }
}
