/*
 * Sends item sale and compose requests for the current user. Each request is built, sent and
 * returned so the caller can listen on ResultEvent.
 */
using LitJson;
using UnityEngine;

public class ItemRequest : HttpRequest
{
    public const string MODULE = "item";
    public const string CTRL_INDEX = "index";

    public ItemRequest() { }

    /// <summary>
    /// 出售物品
    /// </summary>
    /// <param name="itemId"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public static ItemRequest Sell(long itemId, int level) {
        // The user id is read from Session, which the login reply fills.
        URLRequestData data = new URLRequestData(true);
        data.Add("user_id", Session.myUserId);
        data.Add("item_id", itemId);
        data.Add("level", level);

        ItemRequest req = new ItemRequest();
        req.m = MODULE;
        req.c = CTRL_INDEX;
        req.a = "sell";
        req.Send(data);
        return req;
    }

    /// <summary>
    /// Compose sends only the user and item ids, and neither call here shows the progress panel.
    /// </summary>
    public static ItemRequest Compose(long itemId) {
        URLRequestData data = new URLRequestData(true);
        data.Add("user_id", Session.myUserId);
        data.Add("item_id", itemId);

        ItemRequest req = new ItemRequest();
        req.m = MODULE;
        req.c = CTRL_INDEX;
        req.a = "compose";
        req.Send(data);
        return req;
    }
}
