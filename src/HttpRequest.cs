/*
 * Base for every server call. A subclass sets the module, controller and action, Send posts the
 * form data to the built URL, and Received unpacks the JSON reply and fires ResultEvent with a
 * success flag and the payload.
 */
using LitJson;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;

/// <summary>
/// 网络请求事件
/// </summary>
public class HttpRequestEvent : UnityEvent<bool, JsonData>
{
    public HttpRequestEvent() : base() { }
}

public class HttpRequest
{
    public static string urlAddress = "http://203.0.113.10/";
    public static string versionLabel = "1_0_0";
    protected const string resCodeKey = "c";
    protected const string resDataKey = "d";
    protected string m;
    protected string c;
    protected string a;
    public HttpRequestEvent ResultEvent;
    private bool showPending;
    public HttpRequest() {
        ResultEvent = new HttpRequestEvent();
    }

    protected void Send(URLRequestData data, bool showPending = false) {
        this.showPending = showPending;
        if (showPending)
        {
            ProgressPanel.Show();
        }
        URLRequest.CreateURLRequest(GetURL(), data, Received, URLRequest.Method.POST);
    }

    protected void Received(JsonData data) {
        if(showPending)
        {
            ProgressPanel.Hide();
        }
        // A reply needs a c field, where 0 means success; the d field is passed on either way.
        // Without c, the event gets false and null.
        if(JsonUtil.ContainKey(data, resCodeKey)) {
            int resultCode = JsonUtil.ToInt(data[resCodeKey]);
            if (resultCode == 0) {
                ResultEvent.Invoke(true, data[resDataKey]);
            } else {
                Debuger.LogError("Error code : "+resultCode);
                ResultEvent.Invoke(false, data[resDataKey]);
            }
        } else {
            Debuger.LogError("invilid data : " + data);
            ResultEvent.Invoke(false, null);
        }
        // Listeners are cleared after firing, so each request object reports its result only once.
        ResultEvent.RemoveAllListeners();
    }

    protected string GetURL() { 
        // Example: module battle, controller index and action start give urlAddress +
        // game/1_0_0/index.php?m=battle&c=index&a=start.
        return urlAddress + "game/" + versionLabel + "/index.php?m=" + m + "&c=" + c + "&a="+a;
    }
}
