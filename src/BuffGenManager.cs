/*
 * Loads the buff gen XML config when constructed and returns entries by id. GetData gives null for
 * an unknown id or for an entry that is not a BuffGenData.
 */
using UnityEngine;

public class BuffGenManager : ConfigManager {

	public BuffGenManager() {
		InitByXML<BuffGenData>("XML/Config/All/buff_gen_config");
	}

	public BuffGenData GetData(string id) {
		ConfigData config = null;
		if(dataDict.TryGetValue(id, out config)) {
			return config as BuffGenData;
		} else {
			return null;
		}
	}
}
