/*
 * Marks the main UI canvas and exposes the last awakened one statically, clearing the reference
 * when that canvas is destroyed. PopUpManager finds the canvas by searching the scene rather than
 * through this accessor.
 */
using UnityEngine;

public class MainCanvas : MonoBehaviour
{
    private static MainCanvas instance;
    
    public static MainCanvas GetInstance()
    {
        return instance;
    }


    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (MainCanvas.instance == this)
        {
            MainCanvas.instance = null;
        }
    }
}
