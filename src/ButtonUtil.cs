/*
 * Marks tab selection through opacity alone. The selected tab gets full alpha on its Images and
 * Texts, and the others are dimmed to 97/255. The three TabSelected overloads pick the
 * selected child by object, by SelectItemRenderer or by index. TabUnselect clears all tabs, using
 * the selected property when a child has a SelectItemRenderer and the alpha styling otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonUtil
{
    public static void TabSelected(GameObject btn, Transform container)
    {
        int num = container.childCount;

        for (int i = 0; i < num; i++)
        {
            GameObject child = container.GetChild(i).gameObject;

            if (child == btn)
            {
                Selected(child);
            }
            else
            {
                Unselect(child);
            }
        }
    }

    public static void TabSelected(SelectItemRenderer item, Transform container)
    {
        int num = container.childCount;

        for (int i = 0; i < num; i++)
        {
            // Every child must carry a SelectItemRenderer, or the assignment throws. If item is
            // not among the children, every child ends up unselected.
            SelectItemRenderer child = container.GetChild(i).GetComponent<SelectItemRenderer>();

            child.selected = child == item;
        }
    }

    public static void TabSelected(int index, Transform container)
    {
        int num = container.childCount;

        for (int i = 0; i < num; i++)
        {
            GameObject child = container.GetChild(i).gameObject;

            // An index outside the range, such as -1, leaves every child unselected.
            if (i == index)
            {
                Selected(child);
            }
            else
            {
                Unselect(child);
            }
        }
    }

    public static void TabUnselect(Transform container)
    {
        int num = container.childCount;

        for (int i = 0; i < num; i++)
        {
            Transform child = container.GetChild(i);
            SelectItemRenderer item = child.GetComponent<SelectItemRenderer>();
            if (item != null)
            {
                item.selected = false;
            }
            else
            {
                Unselect(child.gameObject);
            }
        }
    }

    public static void Selected(GameObject btn)
    {
        // Only alpha changes; the RGB values set in the prefab are kept.
        Color color = Color.white;

        Image img = btn.GetComponent<Image>();
        if (img != null)
        {
            color = img.color;
            color.a = 1;
            img.color = color;
        }

        Image[] images = btn.GetComponentsInChildren<Image>();
        foreach (Image image in images)
        {
            color = image.color;
            color.a = 1;
            image.color = color;
        }

        // GetComponentsInChildren also returns a Text on btn itself, but skips Texts on inactive
        // children, which keep their old alpha.
        Text[] texts = btn.GetComponentsInChildren<Text>();
        foreach (Text text in texts)
        {
            color = text.color;
            color.a = 1;
            text.color = color;
        }
    }

    public static void Unselect(GameObject btn)
    {
        // 97/255 gives roughly 38% opacity for unselected tabs.
        float alpha = 97 / 255.0f;
        Color color = Color.white;

        Image img = btn.GetComponent<Image>();
        if (img != null)
        {
            color = img.color;
            color.a = alpha;
            img.color = color;
        }

        Image[] images = btn.GetComponentsInChildren<Image>();
        foreach (Image image in images)
        {
            color = image.color;
            color.a = alpha;
            image.color = color;
        }

        Text[] texts = btn.GetComponentsInChildren<Text>();
        foreach (Text text in texts)
        {
            color = text.color;
            color.a = alpha;
            text.color = color;
        }
    }
}
