/*
 * Plays the battle intro in steps driven by UI events and fixed updates. Begin shows the battle
 * UI. When the board is up, every self, enemy and neutral card info is flashed in turn, then a
 * shuffle effect plays, then the actual battle cards fly out of a vortex one at a time in random
 * order. When the last card lands the BattleShow animation runs, and its completion event moves
 * the game to the Battle state.
 */
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 战斗开场动画
/// </summary>
public class GameBattleShowHandler : GameHandler
{
    public enum Step {
        ShowBoard,
        ShowCardBig,
        Shuffle,
        ShowCard,
        ShowUI,
    }

    private BattleUI battleUI;
    private GameController gameController;
    private Step step;
    private List<CardInfo> cardInfoList = new List<CardInfo>();
    private List<Card> cardList = new List<Card>();
    /// <summary>
    /// Counts up as card infos are flashed, then counts back down as each card lands, so it reaches
    /// zero once as many cards have landed as infos were shown.
    /// </summary>
    private int cardIndex;
    /// <summary>
    /// Both timed phases share this as the time the last card was shown.
    /// </summary>
    private float lastCardShowTime;
    private float cardInfoShowInterval = 0.33f;
    private float cardInfoShowIntervalCurrent;
    private float cardShowInterval = 0.05f;

    public GameBattleShowHandler() { }

    public override void Begin(GameController gameController)
    {
        this.gameController = gameController;
        battleUI = BattleUI.GetInstance();
        battleUI.ShowBoardCompleteEvent.AddListener(OnShowBoardComplete);
        battleUI.ShowCompleteEvent.AddListener(OnShowComplete);

        battleUI.Show();
        // ShowUI and Shuffle have no fixed-update work, so the handler idles until a UI or effect
        // event moves it to the next step.
        step = Step.ShowUI;
    }

    void OnShowBoardComplete() {
        cardInfoList.Clear();
        cardIndex = 0;
        BattleController battleController = gameController.GetBattleController();
        Player self = battleController.GetPlayer(Player.Side.Self);
        cardInfoList.AddRange(self.cardInfoList);
        Player enemy = battleController.GetPlayer(Player.Side.Enemy);
        cardInfoList.AddRange(enemy.cardInfoList);
        cardInfoList.AddRange(battleController.neutralCardInfos);

        BattleUI.GetInstance().vortexPS.Play(true);
        step = Step.ShowCardBig;
        battleUI.cardShowContainer.ResetItemSpeed();
        cardInfoShowIntervalCurrent = cardInfoShowInterval;
    }

    private void OnShowComplete() {
        gameController.SetState(GameController.State.Battle);
    }

    public override void HandleFixedUpdate(GameController gameController)
    {
        switch (step) {
            case Step.ShowCardBig:
                ShowCardBig();
                break;
            case Step.ShowCard:
                ShowCard();
                break;
        }
    }

    void ShowCardBig() {
        if (cardIndex < cardInfoList.Count) {
            // A card is shown only when the wait has passed and the container accepts it; a
            // refused card is retried on a later update without advancing the index.
            if (GameTime.time - lastCardShowTime > cardInfoShowIntervalCurrent) {
                if (battleUI.cardShowContainer.AttemptShow(cardInfoList[cardIndex])) {
                    lastCardShowTime = GameTime.time;
                    // Each accepted card shortens the wait by 0.02 s, with a floor of 0.1 s: 0.33,
                    // 0.31 and so on, which reaches 0.1 at the twelfth card.
                    cardInfoShowIntervalCurrent -= 0.02f;
                    cardInfoShowIntervalCurrent = Mathf.Max(cardInfoShowIntervalCurrent, 0.1f);
                    cardIndex++;
                    SoundManager.PlayEffect("SE_CARD_SLIDE");
                }
            }
        } else {
            // Waits for the last flashed card to finish before it stops the vortex and starts the
            // shuffle.
            if (!battleUI.cardShowContainer.IsShowing()) {
                cardList.Clear();
                cardList.AddRange(gameController.GetBattleController().allCards);
                BattleUI.GetInstance().vortexPS.Stop(true);
                Effect shuffleEffect = Effect.Create("CardShuffle", battleUI.cardShowContainer.transform.position);
                shuffleEffect.EndEvent.AddListener(OnShuffleEnd);
                step = Step.Shuffle;
                SoundManager.PlayEffect("CardShuffle");
            }
        }
    }

    /// <summary>
    /// The shuffle effect's end event starts the card fly-out and plays the shuffle sound a second
    /// time.
    /// </summary>
    void OnShuffleEnd(Effect effect) {
        step = Step.ShowCard;
        SoundManager.PlayEffect("CardShuffle");
    }

    void ShowCard() {
        if (cardList.Count > 0) {
            if (GameTime.time - lastCardShowTime > cardShowInterval) {
                lastCardShowTime = GameTime.time;
                // A card is taken at random every 0.05 s. Its fly effect targets the card's
                // transform, which OnHitCard later makes visible.
                Card card = cardList.RemoveRandom<Card>();

                Effect.Create("CardBigShowHitVortex", battleUI.cardShowContainer.transform.position);
                Effect cardEffect = Effect.Create("CardFlyFromVortex", battleUI.cardShowContainer.transform.position, card.transform);
                cardEffect.HitEvent.AddListener(OnHitCard);
            }
        }
    }

    void OnHitCard(Effect effect)
    {
        Transform cardTransForm = effect.GetTarget();
        cardTransForm.gameObject.SetActive(true);
        SoundManager.PlayEffect("SE_OK");
        
        // The intro animation starts only when this countdown reaches zero.
        cardIndex--;
        if (cardIndex == 0)
        {
            battleUI.Play("BattleShow");
        }
    }

    public override void End(GameController gameController)
    {
        this.gameController = null;
        // Removing both listeners here stops the shared BattleUI from calling back into this
        // handler after it has ended.
        battleUI.ShowBoardCompleteEvent.RemoveListener(OnShowBoardComplete);
        battleUI.ShowCompleteEvent.RemoveListener(OnShowComplete);
        battleUI = null;
    }
}
