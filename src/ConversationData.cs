/*
 * One line of a conversation read from an XML element: the speakers on each side, their display
 * names and effects, the spoken text, an optional trigger with its parameter, and the id of the
 * next line in the chain.
 */
using UnityEngine;
using System.Xml;

public class ConversationData : ConfigData {
	public string child;

	public enum Opportune {
		None,
		Tutorial,
		MapLevelEnter,
		MapLevelWin,
	}
	public Opportune opportune;
	public string param1;

	public int noMask;

	public string left;
	public ConfigWord leftName;
	public enum Effect{
		None,
		Shake,
	}
	public Effect leftEffect;

	public string right;
	public ConfigWord rightName;
	public Effect rightEffect;

	public string talk;
	public ConfigWord content;

	public override void Init (XmlElement xml)
	{
		id = xml.GetAttribute ("id");
		child = xml.GetAttribute ("child");
		opportune = GetEnum<Opportune> (xml,"opportune");
		param1 = xml.GetAttribute ("param1");
		// A value above zero makes the conversation panel's background mask transparent when this
		// is the first line.
		noMask = GetInt (xml, "no_mask");
		left = xml.GetAttribute ("left");
		right = xml.GetAttribute ("right");
		leftName = new ConfigWord ("left_name", xml);
		rightName = new ConfigWord ("right_name", xml);
		leftEffect = GetEnum<Effect> (xml, "left_eff");
		rightEffect = GetEnum<Effect> (xml, "right_eff");
		talk = xml.GetAttribute ("talk");
		content = new ConfigWord ("content", xml);
	}

	public bool HasLeft() {
		return !StringUtil.Empty (left);
	}

	public bool HasRight() {
		return !StringUtil.Empty (right);
	}

	/// <summary>
	/// An explicit left_name wins; otherwise the left witch's configured name is shown only when
	/// she is the speaker (talk equals left), else the name is empty.
	/// </summary>
	public string GetLeftName() {
		if (!StringUtil.Empty (leftName.GetValue ())) {
			return leftName.GetValue ();
		} else if (!StringUtil.Empty (left) && talk.Equals(left)) {
			return ConfigHelper.GetManager<WitchManager> ().GetData (left).GetName ();
		} else {
			return string.Empty;
		}
	}

	/// <summary>
	/// Mirrors GetLeftName for the right side.
	/// </summary>
	public string GetRightName() {
		if (!StringUtil.Empty (rightName.GetValue ())) {
			return rightName.GetValue ();
		} else if (!StringUtil.Empty (right) && talk.Equals(right)) {
			return ConfigHelper.GetManager<WitchManager> ().GetData (right).GetName ();
		} else {
			return string.Empty;
		}
	}

	public string GetContent() {
		return content.GetValue ();
	}
}
