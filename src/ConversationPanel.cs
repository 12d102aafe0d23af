/*
 * Pop-up that plays a conversation line by line. SetIndex sets up each line's portraits, names and
 * mask, FixedUpdate types the text, and OnClick first completes the text, then moves on; passing
 * the last line closes the panel and CloseComplete runs the caller's callback. Create reuses the
 * one panel kept in currentPanel.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ConversationPanel : Panel {
	public enum State {
		TextProgress,
		Waiting,
		Closing,
	}

	private const float interval = 0.05f;

	public ConversationChar leftChar;
	public ConversationChar rightChar;
	public Text leftNameTxt;
	public Text rightNameTxt;
	public Text contentTxt;
	public Image blackMask;

	private List<ConversationData> list;
	private CallBackUtil.SimpleCallBack callBack;

	private float startTime;

	private int index;
	private ConversationData currentData;
	private State state;
	private int contentLength;

	public static ConversationPanel currentPanel;

	private void Awake() {
		Closed.AddListener (CloseComplete);
	}

	private void OnDestroy() {
		Closed.RemoveAllListeners ();
		currentPanel = null;
	}

	private void Init(List<ConversationData> list,CallBackUtil.SimpleCallBack callBack) {
		this.list = list;
		this.callBack = callBack;
		currentData = null;
		SetIndex (0);
	}

	/// <summary>
	/// An index at or past the end closes the panel instead of showing a line.
	/// </summary>
	private void SetIndex(int index) {
		this.index = index;
		if (index >= list.Count) {
			Skip ();
			return;
		}
		ConversationData cData = list [index];
		// On the first line both sides are set from scratch; afterwards a side only slides in when
		// its witch id changes and slides out when it becomes empty, so a speaker kept across
		// lines stays put.
		if (currentData == null) {
			if (cData.HasLeft ()) {
				leftChar.SetWitch (cData.left);
				leftChar.state = ConversationChar.State.In;
			} else {
				leftChar.state = ConversationChar.State.Hidden;
			}
			if (cData.HasRight ()) {
				rightChar.SetWitch (cData.right);
				rightChar.state = ConversationChar.State.In;
			} else {
				rightChar.state = ConversationChar.State.Hidden;
			}
		} else {
			if (cData.HasLeft ()) {
				if (!cData.left.Equals(currentData.left)) {
					leftChar.SetWitch (cData.left);
					leftChar.state = ConversationChar.State.In;
				}
			} else {
				if (currentData.HasLeft ()) {
					leftChar.state = ConversationChar.State.Out;
				}
			}
			if (cData.HasRight ()) {
				if (!cData.right.Equals(currentData.right)) {
					rightChar.SetWitch (cData.right);
					rightChar.state = ConversationChar.State.In;
				}
			} else {
				if (currentData.HasRight ()) {
					rightChar.state = ConversationChar.State.Out;
				}
			}
		}
		currentData = cData;
		CheckCharEffect(leftChar,currentData.leftEffect);
		CheckCharEffect(rightChar,currentData.rightEffect);

		leftNameTxt.text = currentData.GetLeftName ();
		rightNameTxt.text = currentData.GetRightName ();

		// Mask opacity is set only on the first line: transparent when noMask is above zero,
		// otherwise half opaque.
		if (index == 0) {
			Color color = blackMask.color;
			color.a = currentData.noMask>0?0:0.5f;
			blackMask.color = color;
		}

		state = State.TextProgress;
		contentTxt.text = string.Empty;
		contentLength = 0;
	}

	private void CheckCharEffect(ConversationChar conChar,ConversationData.Effect effect) {
		if (effect == ConversationData.Effect.Shake) {
			conChar.state = ConversationChar.State.Shake;
		}
	}

	public void OnClick() {
		// A click while typing shows the whole text at once; a click while waiting moves to the
		// next line.
		if (state == State.TextProgress) {
			state = State.Waiting;
			contentTxt.text = currentData.GetContent ();
		} else if (state == State.Waiting) {
			SetIndex (index+1);
		}
	}

	public void Skip() {
		state = State.Closing;
		Close ();
	}

	private void FixedUpdate() {
		if (state == State.TextProgress) {
			if (GameTime.time - startTime > interval) {
				startTime = GameTime.time;
				string content = currentData.GetContent ();
				if (contentLength < content.Length) {
					string c = content.Substring (contentLength,1);
					// A rich-text tag is typed in one step by running past two '>' characters. For
					// "a<b>c</b>", at position 1 the loop stops on the final '>' at 8, the
					// increment below makes 9, and the whole string shows.
					if (c.Equals ("<")) {
						int step = 0;
						while (step < 2 && contentLength + 1 < content.Length) {
							contentLength ++;
							c = content.Substring (contentLength,1);
							if (c.Equals(">")){
								step++;
							}
						}
					}
				}
				contentLength ++;
				// Becomes Waiting one tick after the last character has been shown.
				if (contentLength > content.Length) {
					state = State.Waiting;
				} else {
					contentTxt.text = currentData.GetContent ().Substring (0, contentLength);
					SoundManager.PlayEffect ("SE_OK");
				}
			}
		}
	}

	private void CloseComplete() {
		leftChar.SetWitch (null);
		rightChar.SetWitch (null);
		// The callback leaves the field before it runs, so a callback that calls Create again,
		// which reuses this panel and sets a new callback, keeps that new callback.
		CallBackUtil.SimpleCallBack callBack = this.callBack;
		this.callBack = null;
		Disable ();
		if (callBack != null) {
			callBack ();
		}
	}

	public static ConversationPanel Create(List<ConversationData> list,CallBackUtil.SimpleCallBack callBack) {
		if (currentPanel == null) {
			currentPanel = GameObjectPool.Instantiate<ConversationPanel> ("Prefabs/UI/ConversationPanel");
		} else {
			currentPanel.Enable ();
		}
		PopUpManager.AddToCanvas (currentPanel.gameObject);
		currentPanel.Init (list, callBack);
		currentPanel.Show ();
		return currentPanel;
	}
}
