/*
 * Keeps a static list of open pop-up panels and a global modal flag derived from it. AddPopUp
 * instantiates a panel prefab through GameObjectPool, parents it via AddToCanvas, records it and
 * sets modal. ClosePopUp starts the panel's close, drops it from the list and recomputes modal.
 * AddToCanvas is also used on its own to reparent any object while keeping its local layout.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopUpManager : MonoBehaviour
{
    private static List<PopUpPanel> popUpPanels = new List<PopUpPanel>();

    private static bool _modal = false;
    public static bool modal
    {
        get
        {
            return _modal;
        }
    }

    /// <summary>
    /// modal is true while at least one tracked panel is active in the hierarchy; panels that are
    /// listed but hidden don't count.
    /// </summary>
    public static void UpdateModal()
    {
        for (int i = 0; i < popUpPanels.Count; i++)
        {
            PopUpPanel panel = popUpPanels[i];
            if (panel.gameObject.activeInHierarchy)
            {
                _modal = true;
                return;
            }
        }
        _modal = false;
    }

    public static T AddPopUp<T>(string path, Transform parent = null) where T : PopUpPanel
    {
        // An empty path returns null without instantiating, so callers that use the result must
        // check it.
        if (StringUtil.Empty(path))
        {
            return null;
        }

        T panel = GameObjectPool.Instantiate<T>(path, parent);

        AddToCanvas(panel.gameObject, parent);

        popUpPanels.Add(panel);

        // Set directly without a scan, since the panel just added counts as visible.
        _modal = true;

        return panel;
    }

    public static void AddToCanvas(GameObject gameObj, Transform parent = null)
    {
        // For UI objects, the local position and sizeDelta are saved before reparenting and
        // restored after, scale is forced to 1 and rotation is cleared, so the prefab's rect size
        // survives the change of parent.
        RectTransform trans = gameObj.GetComponent<RectTransform>();
        if (trans != null)
        {
            Vector3 oldPos = trans.localPosition;
            Vector3 oldSize = trans.sizeDelta;
            // With no parent given, the first MainCanvas found in the scene is used, so one must
            // exist.
            if (parent == null)
            {
                var canvas = UnityEngine.Object.FindObjectOfType<MainCanvas>();
                parent = canvas.transform;
            }

            if (trans.parent != parent)
            {
                gameObj.transform.SetParent(parent);
            }
            else
            {
                // An object already under the target parent is moved to the last sibling, so it
                // draws above its siblings.
                gameObj.transform.SetAsLastSibling();
            }

            gameObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            trans.localPosition = oldPos;
            trans.sizeDelta = oldSize;
            trans.localEulerAngles = Vector3.zero;
        }
        else
        {
            // Non-UI objects keep their own local scale and position across the reparent.
            var oldPos = gameObj.transform.localPosition;
            var oldScale = gameObj.transform.localScale;
            if (parent == null)
            {
                var canvas = UnityEngine.Object.FindObjectOfType<MainCanvas>();
                parent = canvas.transform;
            }
            gameObj.transform.SetParent(parent);
            gameObj.transform.localScale = oldScale;
            gameObj.transform.localPosition = oldPos;
            gameObj.transform.localEulerAngles = Vector3.zero;
        }
    }

    public static void ClosePopUp(PopUpPanel panel)
    {
        panel.Close();

        // The panel leaves the list at once even when Close only starts a hide animation, so modal
        // can turn false while the panel is still animating out.
        popUpPanels.Remove(panel);
        UpdateModal();
    }
}
