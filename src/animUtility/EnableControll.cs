/*
 * Sets the enabled flag of Renderers and Behaviours together at origin, update and destination,
 * each chosen by its own Tribool through the matching Set method. A Null setting skips both lists;
 * otherwise every item in each list gets the same value.
 */
using System.Collections.Generic;
using UnityEngine;

namespace animUtility
{
    public class EnableControll
    {
        public List<Renderer> Renderers = new List<Renderer>();
        public List<Behaviour> Behaviours = new List<Behaviour>();
        public Tribool EnableAtOrigin;
        public Tribool EnableAtUpdate;
        public Tribool EnableAtDestination;

        public void SetOrigin()
        {
            if (EnableAtOrigin == Tribool.Null) return;

            foreach (var renderer in Renderers)
                renderer.enabled = EnableAtOrigin.ToBool();

            // Renderer isn't a Behaviour in Unity, so it has its own list; both lists get the same
            // value, renderers first.
            foreach (var behaviour in Behaviours)
                behaviour.enabled = EnableAtOrigin.ToBool();
        }

        public void SetUpdate()
        {
            if (EnableAtUpdate == Tribool.Null) return;

            foreach (var renderer in Renderers)
                renderer.enabled = EnableAtUpdate.ToBool();

            foreach (var behaviour in Behaviours)
                behaviour.enabled = EnableAtUpdate.ToBool();
        }

        public void SetDestination()
        {
            if (EnableAtDestination == Tribool.Null) return;

            foreach (var renderer in Renderers)
                renderer.enabled = EnableAtDestination.ToBool();

            foreach (var behaviour in Behaviours)
                behaviour.enabled = EnableAtDestination.ToBool();
        }
    }
}
