/*
 * Board layout settings, defaulting to a 5 by 5 grid of 120-unit tiles spaced 5 apart.
 */
using UnityEngine;

public class GridMapConfig
{
	public Vector3 centerPosition;
	public int numColumns = 5;
	public int numRows = 5;
	public float columnWidth = 120;
	public float rowHeight = 120;
	public float space = 5;

	public GridMapConfig()
	{
	}
}
