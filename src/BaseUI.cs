/*
 * Base for UI screens driven by an Animator with "UIShow" and "UIHide" states; a display flag
 * keeps Hide from replaying the hide clip on a screen already hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class BaseUI : MonoBehaviour {
	public UnityEvent Disappear = new UnityEvent ();

	private Animator m_Animator;
	protected Animator animator {
		get {
			if (m_Animator == null) {
				m_Animator = GetComponent<Animator>();
			}
			return m_Animator;
		}
	}

	private bool display = false;
	public void Show() {
		display = true;
		try{
			animator.Play("UIShow",0,0);	
		}catch(System.Exception) {
		}
	}

	public void Hide() {
		if (!display)
			return;
		display = false;
		try{
			animator.Play("UIHide",0,0);
		}catch(System.Exception) {
		}
	}

	public void Hidden() {
		display = false;
		try{
			// Starts at 90 percent of the hide clip, so the screen snaps almost hidden whatever
			// the flag was.
			animator.Play("UIHide",0,0.9f);
		}catch(System.Exception) {
		}
	}

	protected bool isFirstTime = true;

	/// <summary>
	/// The first call only clears isFirstTime; every later call also deactivates the GameObject.
	/// Disappear fires each time.
	/// </summary>
	public void OnHidden() {
		Disappear.Invoke ();
		if (isFirstTime) {
			isFirstTime = false;
		} else {
			gameObject.SetActive (false);
		}
	}
}
