/*
 * Builds user requests for the login, info, find, friend and nick actions. Each one sets the user
 * module's index controller and an action, sends immediately and returns the request for
 * ResultEvent listeners.
 */
using LitJson;
using UnityEngine;

public class UserRequest : HttpRequest
{
    public const string MODULE = "user";
    public const string CTRL_INDEX = "index";

	public UserRequest () { }

    /// <summary>
    /// 登录
    /// </summary>
    /// <param name="id"></param>
    /// <param name="device"></param>
    /// <param name="port"></param>
    /// <returns></returns>
    public static UserRequest Login(int id, string device, string port) {
        URLRequestData data = new URLRequestData(true);
        data.Add("id", id);
        data.Add("device", device);
        data.Add("port", port);
        
        UserRequest req = new UserRequest();
        req.m = MODULE;
        req.c = CTRL_INDEX;
        req.a = "login";
        req.Send(data);
        return req;
    }

    public static UserRequest Info(int id) {
        URLRequestData data = new URLRequestData(true);
        data.Add("id", id);

        UserRequest req = new UserRequest();
        req.m = MODULE;
        req.c = CTRL_INDEX;
        req.a = "info";
        req.Send(data);
        return req;
    }

    public static UserRequest Find(string key) {
        URLRequestData data = new URLRequestData(true);
        // The key is sent as given without URL escaping, unlike the nickname below and
        // ClanRequest.Find.
        data.Add("key", key);

        UserRequest req = new UserRequest();
        req.m = MODULE;
        req.c = CTRL_INDEX;
        req.a = "find";
        // Find and Nick show the progress panel until the reply arrives; the other calls send
        // without it.
        req.Send(data, true);
        return req;
    }

    public static UserRequest Friend(int id) {
        URLRequestData data = new URLRequestData(true);
        data.Add("id", id);

        UserRequest req = new UserRequest();
        req.m = MODULE;
        req.c = CTRL_INDEX;
        req.a = "friend";
        req.Send(data);
        return req;
    }

    public static UserRequest Nick(int id, string nick) {
        URLRequestData data = new URLRequestData(true);
        data.Add("id", id);
        data.Add("nick", WWW.EscapeURL(nick));//这里需要URL编码

        UserRequest req = new UserRequest();
        req.m = MODULE;
        req.c = CTRL_INDEX;
        req.a = "nick";
        req.Send(data, true);
        return req;
    }
}
