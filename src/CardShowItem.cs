/*
 * One card slot of CardShowContainer. Show restarts its show animation. OnStartHide starts a fall
 * effect and makes FixedUpdate ease the slot toward the container centre. OnHidden stops that
 * easing, returns the slot to the container's hidden pool and plays a vortex effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardShowItem : MonoBehaviour {

    public CardShowContainer container;
    public CardBig cardBig;
    public Animator animator;



    bool isHiding;

    public void Show()
    {
        animator.Play("CardShowItemShow",0, 0);
    }

    public void OnStartHide()
    {
        isHiding = true;
        Effect.Create("CardBigFall", transform.position);
    }

    public void OnHidden()
    {
        isHiding = false;
        container.OnItemHidden(this);
        Effect.Create("CardBigShowHitVortex", transform.position);
    }

    void FixedUpdate()
    {
        if (isHiding)
        {
            RectTransform rectTrans = transform as RectTransform;
            // Each step covers a fraction of the remaining distance; with deltaTime 0.02, the slot
            // moves 20% closer.
            rectTrans.anchoredPosition = Vector2.Lerp(rectTrans.anchoredPosition, Vector2.zero, GameTime.deltaTime * 10);
        }
    }



}
