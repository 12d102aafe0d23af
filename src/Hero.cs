/*
 * Drives a hero card's on-screen side. It holds an action-point value: the setter notifies
 * ApChangedEvent subscribers and refreshes apTxt. It owns at most one witch character, spawned
 * under charContainer, and maps the shared Anim values onto that character's bone animations. The
 * buff overrides show buffTipTrans after any add and hide it once the base buff list empties or
 * all buffs are cleared. SetWitch must run before PlayAnim has any effect, because animation
 * requests are ignored while no character exists.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class HeroEvent : UnityEvent<Hero> { }

public class Hero : Card
{        
    public Text crystalExtraTxt;
    public Text apTxt;
    public Transform buffTipTrans;
    public Transform charContainer;

    public HeroEvent ApChangedEvent = new HeroEvent();

    string witchId;
    WitchChar witchChar;
    int m_Ap;

    public int ap
    {
        set
        {
            // The backing field is written before the event fires, so listeners that read ap see
            // the new value. The text update is skipped when apTxt is unassigned.
            m_Ap = value;
            ApChangedEvent.Invoke(this);
            if (apTxt)
                apTxt.text = value.ToString();
        }
        get
        {
            return m_Ap;
        }
    }

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Clears subscribers after the base teardown, so no later ap assignment can call them.
        ApChangedEvent.RemoveAllListeners();
    }

    public void SetWitch(string id)
    {
        // Any previous character is removed first, so repeated calls replace characters instead of
        // stacking them. The new instance starts in the idle animation.
        if(witchChar != null)
        {
            witchChar.Remove();
        }

        witchId = id;
        witchChar = WitchChar.NewInstance(id, charContainer);
        PlayAnim(Anim.Idle);
    }

    public string GetWitchId()
    {
        return witchId;
    }

    public void RemoveWitch()
    {
        if (witchChar != null)
        {
            witchChar.Remove();
            witchChar = null;
        }
    }

    public override void PlayAnim(Anim anim)
    {
        // Nothing plays until SetWitch has created a character. Anim values with no case below are
        // ignored as well.
        if (witchChar == null)             
            return;

        switch (anim)
        {
            case Anim.Idle:
                {
                    witchChar.state = WitchChar.State.Battle;
                    witchChar.PlayBoneAnim(WitchChar.BoneAnim.wait, -1);
                }
                break;
            case Anim.Hit:
                {
                    witchChar.state = WitchChar.State.Battle;
                    witchChar.PlayBoneAnim(WitchChar.BoneAnim.hit, 1);
                }
                break;
            case Anim.Win:
            case Anim.Lose:
                {
                    // For results the character is moved out of charContainer onto the hero
                    // itself, with unit scale and zero anchored position, so it sits at the hero's
                    // origin. The cast assumes the character uses a RectTransform.
                    witchChar.transform.SetParent(this.transform);
                    witchChar.transform.localScale = Vector3.one;
                    (witchChar.transform as RectTransform).anchoredPosition3D = Vector3.zero;
                    witchChar.state = WitchChar.State.BattleEnd;
                    witchChar.PlayBoneAnim(anim == Anim.Win ? WitchChar.BoneAnim.result_win : 
                                                            WitchChar.BoneAnim.result_lose, -1);
                }
                break;
        }
    }

    public override int finalCrystalModify
    {
        get
        {
            // Returns the raw crystalModify with no further adjustment.
            return crystalModify;
        }
    }

    protected override void DealDead()
    {

    }

    public override void AddBuff(Buff buff)
    {
        base.AddBuff(buff);
        buffTipTrans.gameObject.SetActive(true);
    }

    public override void RemoveAllBuff()
    {
        base.RemoveAllBuff();
        buffTipTrans.gameObject.SetActive(false);
    }

    public override void RemoveBuff(Buff buff)
    {
        base.RemoveBuff(buff);
        // The tip is hidden only once the last buff is gone; removing one of several buffs keeps
        // it visible.
        if(buffList.Count == 0)
        {
            buffTipTrans.gameObject.SetActive(false);
        }
    }

    public override Transform GetBuffTrans()
    {
        return buffTipTrans;
    }
}
