/*
 * Portrait slot in a conversation: assigning state plays the animator state of the same name, and
 * SetWitch swaps the witch figure shown in it, posed for this slot's side.
 */
using UnityEngine;


public class ConversationChar : MonoBehaviour {
	public Animator animator;

	public enum Side
	{
		Left,
		Right,
	}

	public Side side;

	public enum State  {
		In,
		Out,
		Shown,
		Hidden,
		Shake,
	}
	private State _state;
	public State state  {
		get  {
			return _state;
		}
		set  {
			_state = value;
			animator.Play (value.ToString (), 0, 0);
		}
	}

	public GameEvent ShownEvent = new GameEvent ();
	public GameEvent HiddenEvent = new GameEvent ();

	private WitchChar witchChar;
	/// <summary>
	/// Removes any previous witch first; if NewInstance returns null, the slot is left empty and no
	/// pose is set.
	/// </summary>
	public void SetWitch(string id)  {
		if (witchChar != null) {
			witchChar.Remove ();
		}
		witchChar = WitchChar.NewInstance (id, this.transform);
		if(witchChar == null) return;
		if (side == Side.Left) {
			witchChar.state = WitchChar.State.ConversationLeft;
		} else if (side == Side.Right) {
			witchChar.state = WitchChar.State.ConversationRight;
		}
	}

	public void OnShown() {
		ShownEvent.Invoke ();
	}

	public bool IsShow() {
		return state == State.In || state == State.Shown || state == State.Shake;
	}

	public void OnHidden() {
		HiddenEvent.Invoke ();
	}

	public void OnShaked() {
		// After a shake the portrait returns to the Shown state.
		state = State.Shown;
	}
}
