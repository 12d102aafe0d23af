using LitJson;
using UnityEngine;

/// <summary>
/// The form fields of a request; JsonData values are sent as their JSON text.
/// </summary>
public class URLRequestData
{
    public WWWForm form;

    // every caller passes true; its meaning is not known, so it changes nothing here
    public URLRequestData(bool flag)
    {
        form = new WWWForm();
    }

    public void Add(string key, object value)
    {
        JsonData json = value as JsonData;
        form.AddField(key, json != null ? json.ToJson() : value.ToString());
    }
}
