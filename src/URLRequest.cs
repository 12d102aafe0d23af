using System.Collections;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Posts a form and hands the parsed JSON reply to the callback. A failed request (no answer, not JSON)
/// hands over the error or the body as a JSON string, which has no result code; never null.
/// </summary>
public class URLRequest : MonoBehaviour
{
    public enum Method
    {
        POST,
    }

    private static URLRequest instance;

    public static void CreateURLRequest(string url, URLRequestData data, CallBackUtil.JsonCallBack callback, Method method)
    {
        if (instance == null)
        {
            GameObject go = new GameObject("URLRequest");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<URLRequest>();
        }
        instance.StartCoroutine(instance.Send(url, data, callback));
    }

    private IEnumerator Send(string url, URLRequestData data, CallBackUtil.JsonCallBack callback)
    {
        Debuger.Log("URLRequest " + url);
        UnityWebRequest request = UnityWebRequest.Post(url, data.form);
        yield return request.SendWebRequest();
        Debuger.Log("URLRequest reply " + (request.error != null ? request.error : request.downloadHandler.text));
        JsonData json;
        if (request.error != null)
        {
            json = new JsonData(request.error);
        }
        else
        {
            string text = request.downloadHandler.text;
            try
            {
                json = JsonMapper.ToObject(text);
            }
            catch (JsonException)
            {
                json = new JsonData(text);
            }
        }
        request.Dispose();
        callback(json);
    }
}
