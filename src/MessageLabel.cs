/*
 * Short key names for message payloads; each handler's CreateMessage writes and its Deal reads
 * through these same constants.
 */
using Sfs2X.Entities.Data;
using UnityEngine;
public class MessageLabel
{
	
	public const string SIDE_ID = "si";
    public const string SKILL_ID = "ski";
    public const string SKILL_DATA = "skd";
    public const string TILE_COL = "tc";
    public const string TILE_ROW = "tr";
    public const string CARD_DRIVE_COL = "dc";
    public const string CARD_DRIVE_ROW = "dr";
    public const string CARD_PASSIVE_COL = "pc";
    public const string CARD_PASSIVE_ROW = "pr";
	public const string WITCH_ID = "wi";
	public const string TILE_INDEX = "ti";
	public const string CARDINFO_ID = "ci";
	public const string HP_LIMIT = "hi";
	public const string MESSAGE_TYPE = "my";
}
