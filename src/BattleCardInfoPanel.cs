/*
 * Shows a pooled detail panel for one battle card and lets the owning side either move or attack
 * with it, or use its skill. Create reuses the single static panel, fills it through Init and
 * shows it. The buttons raise MovAtkSelectedEvent or SkillSelectedEvent and then close the panel.
 * Skills that need a crystal amount first open BattleCrystalPanel and continue only when a
 * positive amount comes back. Closing disables the panel instead of destroying it.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleCardInfoPanel : Panel {
    public Animator animator;

    public Button helpBtn;
    public Button movAtkBtn;
    public Text movLabel;

    public GameObject atkLayoutObj;
    public Text atkCrystalTxt;
    public Text atkLabel;

    public Button skillBtn;
    public Text skillCrystalTxt;
    public Text skillLabel;

    public CardBig cardBig;

    public GameObject crystalTipObj;
	public Text crystalTipTxt;

    public Text factionTipTxt;

    public Text attackTipTxt;
	
    public Text hpTxt;

    public GameObject skillTipObj;
    public Text skillTipTxt;

    public GameObject attackBtnTipObj;
    public Text attackBtnTipTxt;

    public GameObject skillBtnTipObj;
    public Text skillBtnTipTxt;

    public GameEvent MovAtkSelectedEvent = new GameEvent();
    public GameEvent SkillSelectedEvent = new GameEvent();

    private Card card;
    private Player player;
    private BattleCrystalPanel crystalPanel;

    /// <summary>
    /// Shared instance reused by Create. OnDestroy clears it, so the next Create instantiates a
    /// fresh panel.
    /// </summary>
    public static BattleCardInfoPanel currentPanel;

    private void Awake() {
        Closed.AddListener(CloseComplete);
        skillLabel.text = Language.GetStr("Card", "useSkill");
    }

    private void OnDestroy() {
        MovAtkSelectedEvent.RemoveAllListeners();
        SkillSelectedEvent.RemoveAllListeners();
        Closed.RemoveAllListeners();
        currentPanel = null;
    }

    private void Init(Card card, Player player) {
        this.player = player;
        this.card = card;
        cardBig.Init(card);

        // Text keys are built from the enum's hash code, which is its underlying integer. For
        // example, faction value 2 looks up the key faction2.
        string factionTip = Language.GetStr("Card", "faction") + Language.GetStr("Card", "faction" + card.cardData.faction.GetHashCode());
        factionTip += "\n";
        factionTip += Language.GetStr("Card", "type") + Language.GetStr("Card", "type" + card.cardData.cardType.GetHashCode());
        factionTipTxt.text = factionTip;

        movAtkBtn.gameObject.SetActive(true);
        skillBtn.gameObject.SetActive(true);

        attackBtnTipObj.gameObject.SetActive(true);
        skillBtnTipObj.gameObject.SetActive(true);

		string atkDamage = card.atk.ToString();
		string atkCrystal = card.atkCrystal.ToString();
		atkCrystalTxt.text = atkCrystal;
		attackTipTxt.text = Language.GetStr("Card", "atkTip").Replace("%DMG%",atkDamage).Replace("%NUM%",atkCrystal);
        // The attack row is hidden for cards with zero or negative attack, while movAtkBtn itself
        // stays active.
        atkLayoutObj.SetActive(card.atk > 0);

        // Without a skill, the skill button, its tip and both skill explanation tips are hidden.
        if (card.skill == null) {
            skillBtn.gameObject.SetActive(false);
            skillBtnTipObj.gameObject.SetActive(false);

            skillTipObj.gameObject.SetActive(false);
            crystalTipObj.gameObject.SetActive(false);
        } else {
            skillBtn.gameObject.SetActive(true);
            skillCrystalTxt.text = card.skill.crystalStr;
            skillBtnTipObj.gameObject.SetActive(true);

            skillTipObj.gameObject.SetActive(true);
            crystalTipObj.gameObject.SetActive(true);
            crystalTipTxt.text = Language.GetStr("Card", "skillTip").Replace("%NUM%",card.skill.crystalStr);
            skillBtnTipTxt.text = card.skill.desc;
        }

        // Cards not on the Self side are view-only. This step hides both action buttons and their
        // tips after the steps above enabled them.
        if (card.side != Player.Side.Self) {
            movAtkBtn.gameObject.SetActive(false);
            skillBtn.gameObject.SetActive(false);

            attackBtnTipObj.gameObject.SetActive(false);
            skillBtnTipObj.gameObject.SetActive(false);
        }
    }

    public void OnHelpClick() {
        animator.Play("ShowHelp");
    }

    public void OnMovAtkClick() {
        MovAtkSelectedEvent.Invoke();
        Close();
    }

    public void OnSkillClick() {
        // Init hides the skill button when card.skill is null, so this click depends on a skill
        // being present.
        if (card.skill.NeedSelectCrystal()) {
            crystalPanel = BattleCrystalPanel.Create(player);
            crystalPanel.SelectCrystalEvent.AddListener(OnCrystalSelected);
        } else {
            SkillSelected();
        }
    }

    private void OnCrystalSelected(int value) {
        // Unsubscribes first, so the pooled crystal panel does not call back into this panel when
        // it is used again.
        crystalPanel.SelectCrystalEvent.RemoveListener(OnCrystalSelected);
        crystalPanel = null;
        // A value of zero or less cancels. Otherwise the chosen amount is written onto the skill
        // as its cost before the crystal check.
        if (value > 0) {
            card.skill.crystal = value;
            SkillSelected();
        }
    }

    private void SkillSelected() {
        // For example, with 3 crystals and a skill cost of 4, the toast shows and the panel stays
        // open for another choice.
        if (player.crystal < card.skill.crystal) {
            Toast.MakeText(Language.GetStr("Card", "noCrystal"));
            return;
        }
        SkillSelectedEvent.Invoke();
        Close();
    }

    public void OnHelpMaskClick() {
        animator.Play("HideHelp");
    }

    private void CloseComplete() {
        Disable();
    }

    public static BattleCardInfoPanel Create(Card card, Player player) {
        if (currentPanel == null) {
            currentPanel = GameObjectPool.Instantiate<BattleCardInfoPanel>("Prefabs/Battle/BattleCardInfoPanel", null);
        } else {
            currentPanel.Enable();
        }
        PopUpManager.AddToCanvas(currentPanel.gameObject, null);
        currentPanel.Init(card, player);
        currentPanel.Show();
        return currentPanel;
    }
}
