using UnityEngine;
using UnityEngine.UI;

public class CardShowItem : MonoBehaviour {

    public CardShowContainer container;
    public CardBig cardBig;
    public Animator animator;



    bool isHidding;

    public void Show()
    {
        animator.Play("CardShowItemShow",0, 0);
    }

    public void OnStartHide()
    {
        isHidding = true;
        Effect.Create("CardBigFall", transform.position);
    }

    public void OnHidden()
    {
        isHidding = false;
        container.OnItemHidden(this);
        Effect.Create("CardBigShowHitVortex", transform.position);
    }

    void FixedUpdate()
    {
        if (isHidding)
        {
            RectTransform rectTrans = transform as RectTransform;
            rectTrans.anchoredPosition = Vector2.Lerp(rectTrans.anchoredPosition, Vector2.zero, GameTime.deltaTime * 10);
        }
    }



}
