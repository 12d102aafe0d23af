/*
 * Sets raycastTarget on UI Graphics at origin, update and destination, each through its own
 * Tribool; that flag decides whether a Graphic can receive pointer raycasts. A Null setting leaves
 * every Graphic as it is.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace animUtility
{
    public class RaycastControll
    {
        public List<Graphic> Graphics = new List<Graphic>();
        public Tribool RaycastAtOrigin;
        public Tribool RaycastAtUpdate;
        public Tribool RaycastAtDestination;

        public void SetOrigin()
        {
            // Returning on Null keeps ToBool, which throws for that value, from being called.
            if (RaycastAtOrigin == Tribool.Null) return;

            foreach (var graphic in Graphics)
                graphic.raycastTarget = RaycastAtOrigin.ToBool();
        }

        public void SetUpdate()
        {
            if (RaycastAtUpdate == Tribool.Null) return;

            foreach (var graphic in Graphics)
                graphic.raycastTarget = RaycastAtUpdate.ToBool();
        }

        public void SetDestination()
        {
            if (RaycastAtDestination == Tribool.Null) return;

            foreach (var graphic in Graphics)
                graphic.raycastTarget = RaycastAtDestination.ToBool();
        }
    }
}
