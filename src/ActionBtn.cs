/*
 * Plays the show or hide animation on this object's Animator from its first frame on layer 0.
 */
using UnityEngine;

public class ActionBtn : MonoBehaviour
{
    public const string ANIM_NORMAL = "ActionBtnNormal";
    public const string ANIM_SHOW = "ActionBtnShow";
    public const string ANIM_HIDE = "ActionBtnHide";


    public void Show() {
        GetComponent<Animator>().Play(ANIM_SHOW, 0, 0f);
    }

    public void Hide() {
        GetComponent<Animator>().Play(ANIM_HIDE, 0, 0f);
    }
}
