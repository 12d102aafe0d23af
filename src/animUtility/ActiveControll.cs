/*
 * Switches a list of GameObjects on or off at three moments (origin, update and destination), each
 * set by its own Tribool, and the caller picks when each Set method runs. A Null setting leaves
 * the objects untouched and returns before ToBool, which throws for anything but True or False.
 */
using System.Collections.Generic;
using UnityEngine;

namespace animUtility
{
    public class ActiveControll
    {
        public List<GameObject> GameObjects = new List<GameObject>();
        public Tribool ActiveAtOrigin;
        public Tribool ActiveAtUpdate;
        public Tribool ActiveAtDestination;

        public void SetOrigin()
        {
            if (ActiveAtOrigin == Tribool.Null) return;

            foreach (var gameObject in GameObjects)
                gameObject.SetActive(ActiveAtOrigin.ToBool());
        }

        public void SetUpdate()
        {
            if (ActiveAtUpdate == Tribool.Null) return;

            foreach (var gameObject in GameObjects)
                gameObject.SetActive(ActiveAtUpdate.ToBool());
        }

        public void SetDestination()
        {
            if (ActiveAtDestination == Tribool.Null) return;

            foreach (var gameObject in GameObjects)
                gameObject.SetActive(ActiveAtDestination.ToBool());
        }
    }
}
