/*
 * Drives the tutorial as a state machine. Each State maps to a handler class named Tuto plus the
 * state name plus Handler, which is created by reflection on first use and then cached. SetState
 * ends the current handler before beginning the next one. Update and FixedUpdate forward to
 * whichever handler is current.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class TutorialManager : MonoBehaviour {
    public enum State {
        FirstTalk = 0,
        UIIntro,
        FirstFlip,
        CardIntro,
        SecFlip,
        CardInfo,
        GuildHit
    }

    private GameController gameController;
    private Dictionary<State, TutoHandler> handlerDict;

    private TutoHandler currentHandler;
    public State state;

    private void Awake() {
        handlerDict = new Dictionary<State, TutoHandler>();
        gameController = GetComponent<GameController>();
        SetState(State.FirstTalk);
    }

    public GameController GetGameController() {
        return gameController;
    }

    public BattleController GetBattleController() {
        return gameController.GetBattleController();
    }

    public void SetState(State state) {
        this.state = state;
        if (currentHandler != null) {
            currentHandler.End(this);
        }
        currentHandler = null;
        handlerDict.TryGetValue(state, out currentHandler);
        if (currentHandler == null) {
            // For example, State.UIIntro resolves TutoUIIntroHandler. A state with no such type
            // leaves no handler active, so the update calls do nothing.
            string typeStr = "Tuto" + state.ToString() + "Handler";
            Debuger.Log("Create game hander : " + typeStr);
            Type type = System.Type.GetType(typeStr);

            if (type != null) {
                currentHandler = System.Activator.CreateInstance(type) as TutoHandler;
                // Cached handlers are reused if a state is entered again, so one handler instance
                // can receive Begin more than once.
                handlerDict.Add(state, currentHandler);
            }
        }
        if (currentHandler != null) {
            currentHandler.Begin(this);
        }
    }

    public void Remove() {
        if (currentHandler != null) {
            currentHandler.End(this);
            currentHandler = null;
        }
        // Destroys only this component, not its GameObject.
        Destroy(this);
    }

    private void Update() {
        if (currentHandler != null) {
            currentHandler.HandleUpdate(this);
        }
    }

    private void FixedUpdate() {
        if (currentHandler != null) {
            currentHandler.HandleFixedUpdate(this);
        }
    }
}
