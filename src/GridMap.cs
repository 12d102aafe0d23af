/*
 * Builds a rows-by-columns board of tiles from a GridMapConfig and maps between tiles, flat
 * indices, grid coordinates and positions. Two hero tiles sit outside the grid, marked by col
 * int.MinValue with rows -1 and -2, so the index and coordinate lookups reach them too. InitCard
 * puts a pooled or cleared card on every grid tile and collects them for GetRandomUninfoCard to
 * draw from. CreateMap must run first, since the config it stores sizes every lookup.
 */
using System.Collections.Generic;
using UnityEngine;

public class GridMap
{
	public const int SELF_HERO_TILE_INDEX = -1;
	public const int ENEMY_HERO_TILE_INDEX = -2;

	/// <summary>
	/// Cards collected by InitCard for GetRandomUninfoCard; cleared and refilled on each InitCard.
	/// </summary>
	List<Card> uninfoCardList;
	List<Tile> tileList;
	GridMapConfig config;

	Tile selfHeroTile;
	Tile enemyHeroTile;

	public GridMap()
	{
		tileList = new List<Tile>();
		uninfoCardList = new List<Card>();
	}

	public void CreateMap(GridMapConfig config = null)
	{
		if (config == null)
		{
			config = new GridMapConfig();
		}

		this.config = config;

		// These are the first tile's center, so the grid is centered: 5 columns of 120 with
		// spacing 5 give a pitch of 125, and center x 0 puts columns at -250 through 250.
		float beginX = config.centerPosition.x - (config.numColumns - 1) * (config.columnWidth + config.space) / 2;
		float beginY = config.centerPosition.z - (config.numRows - 1) * (config.rowHeight + config.space) / 2;

		tileList.Clear();

		for (int i = 0; i < config.numRows; i++)
		{
			for (int j = 0; j < config.numColumns; j++)
			{
				Tile tile = new Tile(this);
				tile.col = j;
				tile.row = i;
				tile.position = new Vector3(beginX + j * (config.columnWidth + config.space), beginY + i * (config.rowHeight + config.space), config.centerPosition.z);
				tileList.Add(tile);
			}
		}

		// Hero tiles are kept out of tileList; col int.MinValue marks them and row holds their
		// index.
		selfHeroTile = new Tile(this);
		selfHeroTile.col = int.MinValue;
		selfHeroTile.row = SELF_HERO_TILE_INDEX;

		enemyHeroTile = new Tile(this);
		enemyHeroTile.col = int.MinValue;
		enemyHeroTile.row = ENEMY_HERO_TILE_INDEX;
	}

	public Tile GetTile(int index)
	{
		if (index == SELF_HERO_TILE_INDEX)
		{
			return selfHeroTile;
		}
		if (index == ENEMY_HERO_TILE_INDEX)
		{
			return enemyHeroTile;
		}
		return tileList[index];
	}

	/// <summary>
	/// Grid tiles are row-major: col 3, row 2 on 5 columns gives 13; hero tiles return their row,
	/// -1 or -2.
	/// </summary>
	public int GetTileIndex(Tile tile)
	{
		if (tile.col == int.MinValue)
		{
			return tile.row;
		}
		return tile.row * config.numColumns + tile.col;
	}

	public Tile GetTile(int col, int row)
	{
		if (col == int.MinValue)
		{
			if (row == SELF_HERO_TILE_INDEX)
			{
				return selfHeroTile;
			}
			if (row == ENEMY_HERO_TILE_INDEX)
			{
				return enemyHeroTile;
			}
		}
		// Coordinates off the grid give null instead of throwing.
		if (col >= 0 && col < config.numColumns && row >= 0 && row < config.numRows)
		{
			int index = row * config.numColumns + col;
			return tileList[index];
		}
		return null;
	}

	/// <summary>
	/// Here the begin values are the grid's outer edge: with the defaults and center x 0, beginX is
	/// -312.5 and x = 0 gives floor(2.5) = 2, the middle column.
	/// </summary>
	public Tile GetTile(Vector2 pos)
	{
		float colWidth = config.columnWidth + config.space;
		float rowHeight = config.rowHeight + config.space;
		float beginX = config.centerPosition.x - config.numColumns * colWidth / 2;
		float beginY = config.centerPosition.z - config.numRows * rowHeight / 2;

		int col = Mathf.FloorToInt((pos.x - beginX) / colWidth);
		int row = Mathf.FloorToInt((pos.y - beginY) / rowHeight);

		return GetTile(col, row);
	}

	public List<Tile> GetTileListBySide(Player.Side side)
	{
		List<Tile> list = new List<Tile>();
		for (int i = 0; i < tileList.Count; i++)
		{
			var tile = tileList[i];
			if (tile.card != null && tile.card.IsPositive() && tile.card.side == side)
			{
				list.Add(tile);
			}
		}
		return list;
	}

	public List<Tile> GetReverseCardTileList()
	{
		List<Tile> list = new List<Tile>();
		for (int i = 0; i < tileList.Count; i++)
		{
			var tile = tileList[i];
			if (tile.card != null && !tile.card.IsPositive())
			{
				list.Add(tile);
			}
		}
		return list;
	}

	/// <summary>
	/// not empty
	/// </summary>
	public List<Tile> GetNotEmptyTileList()
	{
		List<Tile> list = new List<Tile>();
		for (int i = 0; i < tileList.Count; i++)
		{
			var tile = tileList[i];
			if (tile.card != null)
			{
				list.Add(tile);
			}
		}
		return list;
	}

	/// <summary>
	/// Unlike GetTile(int) there is no hero index handling, so the index must lie in the grid.
	/// </summary>
	public Tile GetTileByIndex(int tileIndex)
	{
		return tileList[tileIndex];
	}

	/// <summary>
	/// Every grid index from 0 to the tile count minus 1, passed through GetDisturbedList.
	/// </summary>
	public List<int> GetRandomTileIndices()
	{
		List<int> indexList = new List<int>();
		for (int i = 0; i < tileList.Count; i++)
		{
			indexList.Add(i);
		}

		indexList = indexList.GetDisturbedList();

		return indexList;
	}

	/// <summary>
	/// Any side but Self, Neutral included, gets the enemy hero tile.
	/// </summary>
	public Tile GetHeroTile(Player.Side side)
	{
		return side== Player.Side.Self ? selfHeroTile : enemyHeroTile;
	}

	public int numColumns
	{
		get
		{
			return config.numColumns;
		}
	}

	public int numRows
	{
		get
		{
			return config.numRows;
		}
	}

	public Card GetCard(int col, int row)
	{
		Tile tile = GetTile(col, row);
		return tile != null ? tile.card : null;
	}

	/// <summary>
	/// Existing cards are cleared for reuse rather than recreated; new ones are named by their
	/// coordinates.
	/// </summary>
	public void InitCard()
	{
		uninfoCardList.Clear();

		for (int i = 0; i < numRows; i++)
		{
			for (int j = 0; j < numColumns; j++)
			{
				var tile = GetTile(j, i);
				if (tile.card == null)
				{
					Card card = GameObjectPool.Instantiate<Card>("Prefabs/Battle/Card");
					card.name = "Card_" + tile.col + "_" + tile.row;

					tile.PlaceCard(card);
				}
				else
				{
					tile.card.Clear();
				}

				uninfoCardList.Add(tile.card);
			}
		}
	}

	public Card GetRandomUninfoCard()
	{
		return uninfoCardList.RemoveRandom();
	}
}
