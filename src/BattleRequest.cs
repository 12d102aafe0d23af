/*
 * Sends the three battle calls to the server: starting a battle on a map, then reporting it as won
 * with its rewards or as lost. Each factory fills the form fields, points the request at the
 * battle module's index controller with its action, sends it at once and returns the request so
 * the caller can attach listeners to ResultEvent.
 */
using LitJson;
using UnityEngine;
using UnityEngine.Events;

public class BattleRequest:HttpRequest
{
	public const string MODULE = "battle";
	public const string CTRL_INDEX = "index";

	public BattleRequest () { }

    public static BattleRequest Start(int mapId) {
        URLRequestData data = new URLRequestData(true);
        data.Add("user_id", Session.myUserId);
        data.Add("map_id", mapId);

        BattleRequest req = new BattleRequest();
        req.m = MODULE;
        req.c = CTRL_INDEX;
        req.a = "start";
        req.Send(data);
        return req;
    }

    /// <summary>
    /// A win report carries the battle id, the map and root ids and the rewards as JSON data, while
    /// Lose sends only the battle and user ids.
    /// </summary>
    public static BattleRequest Win(long battleId, int mapId, int mapRootId, JsonData rewards) {
        URLRequestData data = new URLRequestData(true);
        data.Add("battle_id", battleId);
        data.Add("user_id", Session.myUserId);
        data.Add("rewards", rewards);
        data.Add("map_id", mapId);
        data.Add("root_id", mapRootId);
        BattleRequest req = new BattleRequest();
        req.m = MODULE;
        req.c = CTRL_INDEX;
        req.a = "win";
        req.Send(data);
        return req;
    }

    public static BattleRequest Lose(long battleId) {
        URLRequestData data = new URLRequestData(true);
        data.Add("battle_id", battleId);
        data.Add("user_id", Session.myUserId);
        BattleRequest req = new BattleRequest();
        req.m = MODULE;
        req.c = CTRL_INDEX;
        req.a = "lose";
        req.Send(data);
        return req;
    }
}
