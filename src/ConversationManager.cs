/*
 * Loads conversation lines from the XML config and indexes them twice: by id, and by trigger plus
 * parameter for lines that have a trigger. CheckOpportune looks a trigger up and either opens the
 * conversation panel with the line chain or runs the callback at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConversationManager : ConfigManager {
	private Dictionary<string,ConversationData> oppDict;
	private List<ConversationData> list;

	public ConversationManager() {
		oppDict = new Dictionary<string, ConversationData> ();
		list = new List<ConversationData> ();
		InitByXML<ConversationData> ("XML/Config/All/conversation_config");
	}

	protected override void AddData (ConfigData data)
	{
		base.AddData (data);
		ConversationData d = data as ConversationData;
		if (d.opportune == ConversationData.Opportune.None)
			return;
		string key = GetOpportuneKey (d.opportune, d.param1);
		// Dictionary.Add throws if two lines share the same trigger and param1.
		oppDict.Add (key, d);
	}

	public ConversationData GetData(string id) {
		ConfigData data = null;
		dataDict.TryGetValue (id, out data);
		return data as ConversationData;
	}

	public ConversationData GetData(ConversationData.Opportune opp, string param1) {
		string key = GetOpportuneKey (opp,param1);
		ConversationData data = null;
		oppDict.TryGetValue (key, out data);
		return data;
	}

	/// <summary>
	/// Follows child ids from the root until a line has an empty child. The returned list is the
	/// manager's own list, cleared on every call.
	/// </summary>
	public List<ConversationData> GetList(string rootId) {
		list.Clear ();
		ConversationData c = GetData (rootId);
		list.Add (c);
		while (!StringUtil.Empty(c.child)) {
			c = GetData (c.child);
			list.Add (c);
		}
		return list;
	}

	private static string GetOpportuneKey(ConversationData.Opportune opportune, string param1) {
		// For example, MapLevelEnter with param1 "3" gives the key "MapLevelEnter_3".
		return opportune.ToString () + "_" + param1;
	}

	public static void CheckOpportune(ConversationData.Opportune opportune, string param1, CallBackUtil.SimpleCallBack callBack) {
		ConversationManager manager = ConfigHelper.GetManager<ConversationManager> ();
		ConversationData data = manager.GetData (opportune, param1);
		if (data != null) {
			List<ConversationData> list = manager.GetList (data.id);
			ConversationPanel.Create (list, callBack);
		} else {
			if (callBack != null)
				callBack ();
		}
	}
}
