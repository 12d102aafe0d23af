/*
 * Remove lets an animation event destroy the object it plays on. The static helpers read the
 * current state and clip of layer 0 of an Animator.
 */
using UnityEngine;

/// <summary>
/// 动画事件工具类
/// </summary>
public class AnimationUtil : MonoBehaviour
{
    public void Remove()
    {
        Destroy(gameObject);
    }

    public static bool IsPlaying(Animator anim)
    {
        AnimatorStateInfo info = anim.GetCurrentAnimatorStateInfo(0);
        Debuger.LogWarning(anim.name + " loop:" + info.loop + " normalizedTime:" + info.normalizedTime);
        // A looping state always counts as playing. A one-shot state counts as playing until
        // normalizedTime reaches 1, so 0.6 is still playing and 1.0 is finished.
        return info.loop || info.normalizedTime < 1f;
    }

    public static string CurrentName(Animator anim)
    {
        AnimatorClipInfo[] clipInfos = anim.GetCurrentAnimatorClipInfo(0);
        if (clipInfos.Length > 0)
        {
            string clipName = clipInfos[0].clip.name;
            Debuger.LogWarning(anim.name + " clipName:" + clipName + " length:" + clipInfos.Length);
            return clipName;
        }
        // Returns an empty string when layer 0 has no clip playing.
        return string.Empty;
    }
}
