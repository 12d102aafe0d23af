/*
 * Node of a path search: the tile reached, the node it came from, and the step count.
 */
using UnityEngine;

//路径数据
public class AIPathData
{
    public Tile tile;
    public AIPathData parent;
    public Card nearCard;
    public int step;

    public AIPathData(Tile tile, AIPathData parent, int step)
    {
        this.tile = tile;
        this.parent = parent;
        this.step = step;
    }
}
