/*
 * A highlight square placed at a tile's position, with its border tinted to show whether it marks
 * a move, attack or skill.
 */
using UnityEngine;
using UnityEngine.UI;

public class TileSelectionItem : MonoBehaviour
{
    public enum ItemColor
    {
        Move,
        Attack,
        Skill
    }

    public Tile tile;
    public Image borderImg;
    public Color[] colors;
    private ItemColor _itemColor;

    public ItemColor itemColor
    {
        set
        {
            _itemColor = value;
            // An enum's hash code is its underlying value, so Move, Attack and Skill pick
            // colors[0], [1] and [2].
            borderImg.color = colors[value.GetHashCode()];
        }
    }

    public void Init(Tile tile, ItemColor color)
    {
        this.tile = tile;
        this.itemColor = color;
        (transform as RectTransform).anchoredPosition3D = tile.position;
    }
}
