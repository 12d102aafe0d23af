/*
 * Sends the jewel purchase request for the current user with a type and an item list, sends it
 * immediately and returns the request.
 */
using LitJson;

public class ShopRequest : HttpRequest
{
    public const string MODULE = "shop";
    public const string CTRL_INDEX = "index";

    public ShopRequest() { }

    /// <summary>
    /// 购买宝石
    /// </summary>
    /// <param name="type">day</param>
    /// <param name="items">物品，将变成物品ID加上世界旅行卡状态的字符串，如:1000000;1 表示购买gold周卡</param>
    /// <returns></returns>
    public static ShopRequest BuyJewel(string type, JsonData items) {
        URLRequestData data = new URLRequestData(true);
        data.Add("user_id", Session.myUserId);
        data.Add("type", type);
        data.Add("items", items);

        ShopRequest req = new ShopRequest();
        req.m = MODULE;
        req.c = CTRL_INDEX;
        req.a = "buy_jewel";
        // No progress panel is shown while the purchase is pending.
        req.Send(data);
        return req;
    }
}
