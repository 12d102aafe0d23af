/*
 * Base for one reward with a type, id and amount, plus counters for stepping its value from origin
 * toward target; the virtual display members return null or do nothing here.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardData {
	public const int DIVIDE = 6;

	public enum ItemType {
		Coin,
		Diamond,
		Exp,
		Fragment,
		Jewel,
	}

	public string id;
	public ItemType itemType;
	public int num;

	protected int current;
	protected int origin;
	protected int target;
	protected int step;

	public RewardData(ItemType itemType, string id, int num) {
		this.itemType = itemType;
		this.id = id;
		this.num = num;
	}

	public virtual string GetName() {
		return null;
	}

	public virtual Sprite GetIcon() {
		return null;
	}

	public virtual Sprite GetIconBg() {
		return null;
	}

	public virtual void UpdateProgress(Text nameTxt, Text progressTxt, Image barImg) {
	}

	public virtual bool NextStep() {
		// For example current 8, step 5, target 10 gives 10 and returns true.
		current = Mathf.Clamp (current + step, 0, target);
		if (current == target) {
			return true;
		}
		return false;
	}

	public virtual string GetNumIncrease() {
		return (target - origin).ToString ();
	}
}
