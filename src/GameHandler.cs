/*
 * Each hook takes the GameController and does nothing unless a subclass overrides it, so handlers
 * implement only the phases they use.
 */
using UnityEngine;

public class GameHandler
{
	public GameHandler()
    { }

	public virtual void Begin(GameController gameController) { }

	public virtual void HandleUpdate(GameController gameController) { }

	public virtual void HandleFixedUpdate(GameController gameController) { }

	public virtual void End(GameController gameController) { }
}
