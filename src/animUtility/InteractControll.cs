/*
 * Sets the interactable flag on UI Selectables and CanvasGroups at origin, update and destination,
 * each driven by its own Tribool. A Null setting skips both lists; otherwise every Selectable and
 * then every CanvasGroup gets the same value.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace animUtility
{
    public class InteractControll
    {
        public List<Selectable> Selectables = new List<Selectable>();
        public List<CanvasGroup> CanvasGroups = new List<CanvasGroup>();
        public Tribool InteractAtOrigin;
        public Tribool InteractAtUpdate;
        public Tribool InteractAtDestination;

        public void SetOrigin()
        {
            if (InteractAtOrigin == Tribool.Null) return;

            foreach (var selectable in Selectables)
                selectable.interactable = InteractAtOrigin.ToBool();

            // A CanvasGroup's interactable flag also affects the Selectables below it in the
            // hierarchy, so the two lists can act on a whole UI subtree.
            foreach (var canvasGroup in CanvasGroups)
                canvasGroup.interactable = InteractAtOrigin.ToBool();
        }

        public void SetUpdate()
        {
            if (InteractAtUpdate == Tribool.Null) return;

            foreach (var selectable in Selectables)
                selectable.interactable = InteractAtUpdate.ToBool();

            foreach (var canvasGroup in CanvasGroups)
                canvasGroup.interactable = InteractAtUpdate.ToBool();
        }

        public void SetDestination()
        {
            if (InteractAtDestination == Tribool.Null) return;

            foreach (var selectable in Selectables)
                selectable.interactable = InteractAtDestination.ToBool();

            foreach (var canvasGroup in CanvasGroups)
                canvasGroup.interactable = InteractAtDestination.ToBool();
        }
    }
}
