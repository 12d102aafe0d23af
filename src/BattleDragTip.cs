/*
 * Draws a drag indicator from a start point to an end point along its local x axis, with a trail
 * of dots that scroll toward the end. SetColor picks a tint from colors by the DragColor value. It
 * applies only that tint's RGB, keeping each alpha, to the four particle systems and the dots
 * already shown. FixedUpdate advances a wrapped offset and places a dot every space units up to
 * the end marker's x. It makes new dots from dotPrefab when the container runs short and
 * deactivates the leftovers.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class BattleDragTip : MonoBehaviour {
    public enum DragColor {
        None = 0,
        Move,
        Attack
    }

    public Color[] colors;
    private Color dragColor;

    public RectTransform rectTrans;
    public RectTransform startRectTrans;
    public ParticleSystem startPS1;
    public ParticleSystem startPS2;
    public RectTransform endRectTrans;
    public ParticleSystem endPS1;
    public ParticleSystem endPS2;
    private float startX;

    public RectTransform trailContainer;
    public Image dotPrefab;

    private List<Image> dotList;
    private List<Image> cacheList;

    public float speed = 200f;
    public float space = 80f;

    private float lastCreateTime;

    private void Awake() {
        rectTrans = transform as RectTransform;
        dotList = new List<Image>();
        cacheList = new List<Image>();
        gameObject.SetActive(false);
    }

    public void Show() {
        gameObject.SetActive(true);
        // Hides every dot and moves the end marker back to x 0, so the trail starts empty until
        // the marker is moved.
        HideDotsBehind(0);
        Vector2 pos = endRectTrans.anchoredPosition;
        pos.x = 0;
        endRectTrans.anchoredPosition = pos;
    }

	public bool IsShown () {
		return gameObject.activeSelf;
	}

    public void SetColor(DragColor color) {
        // GetHashCode on the enum gives its integer, so None, Move and Attack read colors[0],
        // colors[1] and colors[2].
        dragColor = colors[color.GetHashCode()];
        SetPSColor(startPS1);
        SetPSColor(endPS1);
        SetPSColor(startPS2);
        SetPSColor(endPS2);
        for (int i = 0; i < trailContainer.childCount; i++) {
            Transform child = trailContainer.GetChild(i);
            // Active dots are kept together at the front of the container, so the first inactive
            // child ends the walk.
            if (!child.gameObject.activeSelf) {
                break;
            }
            Image img = child.GetComponent<Image>();
            SetImageColor(img);
        }
    }

    public void Hide() {
        gameObject.SetActive(false);
    }

    void FixedUpdate() {
        float endX = endRectTrans.anchoredPosition.x;
        startX += GameTime.deltaTime * speed;
        // Wrapping keeps the first dot within one gap of the start. For example, with space 80, an
        // offset of 85 becomes 5, so the dots seem to flow toward the end without jumping.
        startX %= space;
        float tx = startX;
        int dotIndex = 0;
        // For example, if endX is 250 and the offset is 5, dots go at 5, 85, 165 and 245.
        // HideDotsBehind(4) then hides the rest.
        while (tx < endX) {
            SetDot(dotIndex, tx);
            dotIndex++;
            tx += space;
        }
        HideDotsBehind(dotIndex);
    }

    private void HideDotsBehind(int index) {
        for (int i = index; i < trailContainer.childCount; i++) {
            Transform child = trailContainer.GetChild(i);
            if (!child.gameObject.activeSelf) {
                break;
            }
            child.gameObject.SetActive(false);
        }
    }

    private Image SetDot(int index, float x) {
        Image dot = null;
        if (index < trailContainer.childCount) {
            dot = trailContainer.GetChild(index).GetComponent<Image>();
        } else {
            GameObject copy = Instantiate(dotPrefab.gameObject);
            PopUpManager.AddToCanvas(copy, trailContainer);
            dot = copy.GetComponent<Image>();
        }
        Vector2 pos = dot.rectTransform.anchoredPosition;
        pos.x = x;
        dot.rectTransform.anchoredPosition = pos;
        // Only dots being shown again are tinted here; dots already active got their tint from
        // SetColor.
        if (!dot.gameObject.activeSelf) {
            SetImageColor(dot);
            dot.gameObject.SetActive(true);
        }
        return dot;
    }

    private void SetImageColor(Image img) {
        Color color = img.color;
        color.r = dragColor.r;
        color.g = dragColor.g;
        color.b = dragColor.b;
        img.color = color;
    }

    private void SetPSColor(ParticleSystem ps) {
        // MinMaxGradient is a struct, so the edited copy has to be assigned back to mm.startColor
        // to take effect.
        ParticleSystem.MainModule mm = ps.main;
        ParticleSystem.MinMaxGradient colorRange = mm.startColor;
        Color minColor = colorRange.colorMin;
        minColor.r = dragColor.r;
        minColor.g = dragColor.g;
        minColor.b = dragColor.b;
        colorRange.colorMin = minColor;
        minColor = colorRange.colorMax;
        minColor.r = dragColor.r;
        minColor.g = dragColor.g;
        minColor.b = dragColor.b;
        colorRange.colorMax = minColor;
        mm.startColor = colorRange;
    }

    
}
