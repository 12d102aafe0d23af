/*
 * Groups the delegate signatures used for callbacks, including RequestCallBack, which pairs a
 * success flag with LitJson data.
 */
using LitJson;

public class CallBackUtil {
	public delegate void SimpleCallBack ();

	public delegate void RequestCallBack (bool success, JsonData data);

	public delegate void ObjectCallBack (object value);

	public delegate void IntegerCallBack (int value);

	public delegate void StringCallBack (string value);

	public delegate void JsonCallBack (JsonData value);

	public delegate void BoolCallBack (bool value);
}
