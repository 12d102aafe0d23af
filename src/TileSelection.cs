/*
 * Holds board tiles and the overlay that highlights the tiles a selected card may use. A Tile
 * knows its grid coordinates, its card and, through the grid map, its neighbours.
 * TileSelection.Show does nothing unless the selected card belongs to the acting player. Otherwise
 * it fills a keyed set and a list of selectable tiles, reuses or clones highlight items, and
 * disables the cards on all other tiles except the selected card's own. Hide re-enables every card
 * and clears the set.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A board cell; once PlaceCard runs, its card field and the card's tile field point at each other.
/// </summary>
public class Tile
{
	public int col;
	public int row;
	public Vector3 position;
	public Card card;
	private GridMap gridMap;

	public Tile(GridMap gridMap)
	{
		this.gridMap = gridMap;
	}

	public Tile left
	{
		get
		{
			return gridMap.GetTile(col - 1, row);
		}
	}
	public Tile right
	{
		get
		{
			return gridMap.GetTile(col + 1, row);
		}
	}
	public Tile top
	{
		get
		{
			// Rows grow upward: top is row + 1 and bottom is row - 1.
			return gridMap.GetTile(col, row + 1);
		}
	}
	public Tile bottom
	{
		get
		{
			return gridMap.GetTile(col, row - 1);
		}
	}

	public bool IsHeroTile()
	{
		// A column of int.MinValue marks a hero tile rather than a grid cell.
		return col == int.MinValue;
	}

	public bool IsNearCross(Tile tile, bool includeCenter = false)
	{
		if (tile == null)
		{
			return false;
		}

		if (tile.col == col && tile.row == row)
		{
			return includeCenter;
		}

		// Counts orthogonal neighbours only, at Manhattan distance 1: (2,3) to (2,4) is true, and
		// (2,3) to (3,4) is false.
		var dx = Mathf.Abs(tile.col - col);
		var dy = Mathf.Abs(tile.row - row);
		return dx + dy == 1;
	}

	public void PlaceCard(Card card, Transform parent = null)
	{
		this.card = card;
		if (card != null)
		{
			// A card not yet in the UI hierarchy is added under the given parent, or under the
			// battle canvas container by default.
			if (card.transform.parent == null)
			{
				if (parent == null)
				{
					parent = BattleCanvas.GetInstance().container;
				}
				PopUpManager.AddToCanvas(card.gameObject, parent);
			}

			card.rectTrans.anchoredPosition3D = this.position;
			card.tile = this;
		}
	}

	public void RemoveCard()
	{
		// Only the tile's reference is cleared; the card's own tile field stays until the next
		// PlaceCard overwrites it.
		if (this.card != null)
		{
			this.card = null;
		}
	}

	public override string ToString ()
	{
		return string.Format ("[Tile: col={0}, row={1}]", col, row);
	}
}

public class TileEvent : UnityEngine.Events.UnityEvent<Tile>
{
}

public class TileSelection : MonoBehaviour
{
	public enum SelectionType
	{
		MoveAttack,
		Skill
	}

    private TileSelectionItem itemPrefab;
    private Dictionary<string, Tile> selectionTileDict;
	private List<Tile> selectionTileList;

    void Awake()
    {
        // The first child is the template for cloning and, as child 0, is also reused as the first
        // highlight.
        itemPrefab = transform.GetChild(0).GetComponent<TileSelectionItem>();
        itemPrefab.gameObject.SetActive(false);
        selectionTileDict = new Dictionary<string, Tile>();
		selectionTileList = new List<Tile>();
    }

	public void Show(BattleController battleController, SelectionType selectionType)
    {
		Card card = battleController.selectedCard;
		if (card == null || card.side != battleController.GetActionPlayer().side)
		{
			return;
		}

		gameObject.SetActive(true);
		// Both collections are cleared so a new Show never keeps tiles from an earlier selection.
		selectionTileDict.Clear();
		selectionTileList.Clear();

		if (selectionType == SelectionType.MoveAttack)
		{
			ShowMoveAtkTiles(battleController);
		}
		else if (selectionType == SelectionType.Skill)
		{
			ShowSkillTiles(battleController);
		}
    }

	public int tileCount
	{
		get
		{
			return selectionTileDict.Count;
		}
	}

	private string GetTileKey(Tile tile)
	{
		// Keys look like "3_5" for column 3, row 5.
		return string.Empty + tile.col + "_" + tile.row;
	}

	public bool IsSelectableTile(Tile tile)
    {
		if (tile == null)
		{
			return false;
		}

		return selectionTileDict.ContainsKey(GetTileKey(tile));
    }

	public List<Tile> GetSelectableTiles()
	{
		return selectionTileList;
	}

	TileSelectionItem SetItem(int index, Tile tile, TileSelectionItem.ItemColor color)
    {
        TileSelectionItem item = null;
        // Existing children are reused by index, and the template is cloned under this transform
        // only once they run out.
        if (index < transform.childCount)
        {
            item = transform.GetChild(index).GetComponent<TileSelectionItem>();
			item.gameObject.SetActive(true);
		}
        else
        {
			GameObject obj = Object.Instantiate(itemPrefab.gameObject);
			PopUpManager.AddToCanvas(obj, transform);
            item = obj.GetComponent<TileSelectionItem>();
        }

        item.Init(tile, color);
		// The same tile added twice throws here, because Dictionary.Add rejects duplicate keys.
		selectionTileDict.Add(GetTileKey(tile), tile);
		return item;
    }

	void DisableUnusedItems(int index)
	{
		// Hides items left over from an earlier, larger selection.
		for (int i = index, n = transform.childCount; i < n; i++)
		{
			transform.GetChild(i).gameObject.SetActive(false);
		}
	}

	void DisableOtherTile(BattleController battleController)
	{
		GridMap gridMap = battleController.GetGridMap();
		Card card = battleController.selectedCard;
		for (int row = 0; row < gridMap.numRows; row++)
		{
			for (int col = 0; col < gridMap.numColumns; col++)
			{
				Tile tile = gridMap.GetTile(col, row);
				// Cards on highlighted tiles and on the selected card's own tile stay enabled; all
				// others are disabled.
				if (this.IsSelectableTile(tile))
				{
					continue;
				}

				if (tile == card.tile)
				{
					continue;
				}

				Card c = tile.card;
				if (c != null)
				{
					c.Disable();
				}
			}
		}
	}

	void EnableAllTile(BattleController battleController)
	{
		GridMap gridMap = battleController.GetGridMap();
		for (int row = 0; row < gridMap.numRows; row++)
		{
			for (int col = 0; col < gridMap.numColumns; col++)
			{
				Tile tile = gridMap.GetTile(col, row);
				Card c = tile.card;
				if (c != null)
				{
					c.Enable();
				}
			}
		}

		// After Hide, IsSelectableTile is false for every tile, while the list from
		// GetSelectableTiles is kept until the next Show.
		this.selectionTileDict.Clear();
	}

	private void ShowMoveAtkTiles(BattleController battleController)
	{
		Card card = battleController.selectedCard;
		// One index runs across both loops, so the attack items follow the move items among the
		// children.
		int index = 0;
		List<Tile> tileList = battleController.GetMovableTiles(card);
		for (int i = 0; i < tileList.Count; i++)
		{
			SetItem(index, tileList[i], TileSelectionItem.ItemColor.Move);
			++index;
		}
		selectionTileList.AddRange(tileList);

		tileList = battleController.GetAttackableTiles(card);
		for (int i = 0; i < tileList.Count; i++)
		{
			SetItem(index, tileList[i], TileSelectionItem.ItemColor.Attack);
			++index;
		}
		selectionTileList.AddRange(tileList);
		DisableUnusedItems(index);
		DisableOtherTile(battleController);
	}

	private void ShowSkillTiles(BattleController battleController)
	{
		Skill skill = battleController.activeSkill;
		int index = 0;
		List<Tile> tileList = battleController.GetSkillManager().GetSkillAvailableTiles(skill, battleController);
		for (int i = 0; i < tileList.Count; i++)
		{
			SetItem(index, tileList[i], TileSelectionItem.ItemColor.Skill);
			++index;
		}
		selectionTileList.AddRange(tileList);
		DisableUnusedItems(index);
		DisableOtherTile(battleController);
	}

	public void Hide(BattleController battleController)
    {
        // Unlike Show, Hide always runs, with no check on the selected card.
        gameObject.SetActive(false);
		EnableAllTile(battleController);
    }
}
