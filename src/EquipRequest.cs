/*
 * Requests the equipment inventory and upgrades an item by id, and each request is sent as soon as
 * it is built.
 */
using LitJson;
using UnityEngine;

public class EquipRequest : HttpRequest
{
    public const string MODULE = "equip";
    public const string CTRL_INDEX = "index";

    public EquipRequest() { }

    public static EquipRequest Inventory() {
        URLRequestData data = new URLRequestData(true);

        EquipRequest req = new EquipRequest();
        req.m = MODULE;
        req.c = CTRL_INDEX;
        req.a = "inventory";
        req.Send(data);
        return req;
    }

    public static EquipRequest Upgrade(int id) {
        URLRequestData data = new URLRequestData(true);
        data.Add("id", id);

        EquipRequest req = new EquipRequest();
        req.m = MODULE;
        req.c = CTRL_INDEX;
        req.a = "upgrade";
        // Upgrade passes true so the progress panel stays up until the server answers, while
        // Inventory sends without it.
        req.Send(data, true);
        return req;
    }
}
