/*
 * Pairs a buff gen id with a rate as a plain data holder.
 */
using UnityEngine;

public class BuffJewelData {
	public string genId;
	public int rate;
}
