/*
 * Recomputes PopUpManager's modal flag whenever the object carrying this component is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopUpUtil : MonoBehaviour
{
    public PopUpUtil() { }

    void OnDestroy()
    {
        PopUpManager.UpdateModal();
    }
}
