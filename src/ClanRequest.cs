/*
 * Builds clan requests that look up a clan by id, search by key and remove a user from a clan.
 * Each factory sets the module, controller and action, sends right away and returns the request
 * whose ResultEvent the caller listens on.
 */
using LitJson;
using UnityEngine;

public class ClanRequest : HttpRequest
{
    public const string MODULE_CLAN = "clan";
    public const string CTRL_INDEX = "index";
    public const string CTRL_MSG = "msg";

    public ClanRequest() { }

    public static ClanRequest Info(int clanId) {
        URLRequestData data = new URLRequestData(true);
        data.Add("id", clanId);

        ClanRequest req = new ClanRequest();
        req.m = MODULE_CLAN;
        req.c = CTRL_INDEX;
        req.a = "info";
        req.Send(data);
        return req;
    }

    public static ClanRequest Find(string key) {
        URLRequestData data = new URLRequestData(true);
        // The key is URL-escaped before it is added, unlike UserRequest.Find, which sends its key
        // as given.
        data.Add("key", WWW.EscapeURL(key));

        ClanRequest req = new ClanRequest();
        req.m = MODULE_CLAN;
        req.c = CTRL_INDEX;
        req.a = "find";
        req.Send(data);
        return req;
    }

    public static ClanRequest Kick(int id, int clanId) {
        URLRequestData data = new URLRequestData(true);
        data.Add("user_id", id);
        data.Add("clan_id", clanId);

        ClanRequest req = new ClanRequest();
        req.m = MODULE_CLAN;
        req.c = CTRL_INDEX;
        // Kick uses the leave action with both the user and the clan id, and shows the progress
        // panel until the reply arrives.
        req.a = "leave";
        req.Send(data, true);
        return req;
    }
}
