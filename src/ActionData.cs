/*
 * Base record of an action: the acting card and its target tile.
 */
using UnityEngine;

public class ActionData
{
	public Card owner;
	public Tile targetTile;
}
