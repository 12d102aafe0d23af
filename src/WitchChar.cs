using UnityEngine;

/// <summary>
/// 女巫角色（骨骼动画），每个女巫一个预设 Prefabs/Witch/{witchId}
/// </summary>
public class WitchChar : MonoBehaviour
{
    public enum State
    {
        Battle,
        BattleEnd,
        ConversationLeft,
        ConversationRight,
    }

    public enum BoneAnim
    {
        wait,
        hit,
        result_win,
        result_lose,
        win,
        lose,
    }

    public State state;

    /// <summary>
    /// Plays the skeletal animation loopCount times (-1 loops). The skeleton is art, so nothing plays here.
    /// </summary>
    public void PlayBoneAnim(BoneAnim anim, int loopCount)
    {
    }

    public void Remove()
    {
        GameObjectPool.Recycle(gameObject);
    }

    public static WitchChar NewInstance(string witchId, Transform parent)
    {
        if (StringUtil.Empty(witchId))
        {
            return null;
        }
        WitchChar witchChar = GameObjectPool.Instantiate<WitchChar>("Prefabs/Witch/" + witchId, parent);
        witchChar.transform.localPosition = Vector3.zero;
        return witchChar;
    }
}
