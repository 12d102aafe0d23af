/*
 * Keeps one orbiting particle ball for each action point of a watched hero and moves the balls in
 * a ring around that hero's ap text. SetTarget moves the ApChangedEvent subscription from the old
 * hero to the new one. Each ap change resizes the active ball list. Removed balls are parked in a
 * stop list and reused before new copies of the first child are instantiated. FixedUpdate spreads
 * the active balls evenly around the target and eases each one toward its slot.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleAPFireBallContainer : MonoBehaviour {

    /// <summary>
    /// Balls that are playing now. Awake puts the template child here first, so SetTarget(null)
    /// stops it and moves it to stopList like any other ball.
    /// </summary>
    private List<ParticleSystem> ballList;
    private List<ParticleSystem> stopList;
    private Transform target;
    private GameObject ballPrefab;

    private float theta;

    private float radius = 2f;
    private float thetaSpeed = 2f;
    private float speed = 5f;
    private List<Vector3> circlePosList;

    private Hero hero;

    private void Awake() {
        ballList = new List<ParticleSystem>();
        stopList = new List<ParticleSystem>();
        circlePosList = new List<Vector3>();

        ballPrefab = transform.GetChild(0).gameObject;
        ballList.Add(ballPrefab.GetComponent<ParticleSystem>());
        SetTarget(null);
    }

    public void Display(bool value) {
        gameObject.SetActive(value);

        if (value) {
            for (int i = 0; i < ballList.Count; i++) {
                ballList[i].Play();
            }
        }
    }

    public void SetTarget(Hero hero) {
        if (this.hero != null) {
            this.hero.ApChangedEvent.RemoveListener(OnHeroApChanged);
        }

        this.hero = hero;
        if (this.hero == null) {
            SetAp(0);
        } else {
            this.hero.ApChangedEvent.AddListener(OnHeroApChanged);
            target = hero.apTxt.transform;
            SetAp(this.hero.ap);
        }
    }

    private void OnHeroApChanged(Hero hero) {
        SetAp(hero.ap);
    }

    private void SetAp(int value) {
        // Shrinking starts at the end of the list, so the earliest balls keep their ring slots.
        // Stopped balls stay parented and are the first ones reused when the list grows.
        if (ballList.Count > value) {
            while (ballList.Count > value) {
                int index = ballList.Count - 1;
                ParticleSystem ps = ballList[index];
                ballList.RemoveAt(index);
                ps.Stop();
                stopList.Add(ps);
            }
        } else if (ballList.Count < value) {
            while (ballList.Count < value) {
                ParticleSystem ps = null;
                if (stopList.Count > 0) {
                    ps = stopList[0];
                    stopList.RemoveAt(0);
                } else {
                    ps = Instantiate(ballPrefab).GetComponent<ParticleSystem>();
                }
                PopUpManager.AddToCanvas(ps.gameObject, transform);
                ps.Play();
                ballList.Add(ps);
            }
        }
    }

    void FixedUpdate() {
        if (target == null) {
            return;
        }
        // This is the angle between neighbouring balls. With 4 balls it is 2π/4, about 1.57 rad,
        // so they sit a quarter turn apart.
        float thetaSpace = Mathf.PI / ballList.Count * 2f;
        Vector3 targetPos = target.transform.position;
        theta -= thetaSpeed * GameTime.deltaTime;
        for (int i = 0; i < ballList.Count; i++) {
            ParticleSystem ps = ballList[i];
            Vector3 circlePos = new Vector3();
            // Only x and z of each slot are set, so the ring lies flat and every slot's y stays at
            // zero.
            if (i < circlePosList.Count) {
                circlePos = circlePosList[i];
            } else {
                circlePosList.Add(circlePos);
            }
            float finalTheta = theta + thetaSpace * i;
            circlePos.x = targetPos.x + Mathf.Cos(finalTheta) * radius;
            circlePos.z = targetPos.z + Mathf.Sin(finalTheta) * radius;

            // Lerp by speed times delta covers a fraction of the remaining gap each step. For
            // example, 5 × 0.02 = 0.1, so each ball moves a tenth of the way per step and eases
            // into place.
            ps.transform.position = Vector3.Lerp(ps.transform.position, circlePos, speed * GameTime.deltaTime);
        }
    }
}
