/*
 * Reads left-button mouse input for battles through one lazily created shared instance.
 * UpdateInput copies the pointer position into a field, while the three button queries read Input
 * directly each time they are called.
 */
using UnityEngine;

public class BattleInput
{
    private static BattleInput instance;

    public Vector2 position;

    public static BattleInput GetInstance()
    {
        if (instance == null)
        {
            instance = new BattleInput();
        }
        return instance;
    }

    public void UpdateInput()
    {
        position = Input.mousePosition;
    }

    public static bool GetMouseDown()
    {
        return Input.GetMouseButtonDown(0);
    }

    public static bool GetMouseUp()
    {
        return Input.GetMouseButtonUp(0);
    }

    public static bool GetMouse()
    {
        return Input.GetMouseButton(0);
    }
}
