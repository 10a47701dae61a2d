/*
 * Data asset describing a purchasable item, with separate cost fields and display strings for iOS.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchaseInfo : ScriptableObject
{
	public string id;
	public string name;
	public string key;
	public Sprite icon;
	public string description;
	public float cost;
	public string costString;

	public float iosCost;
	public string iosCostString;
	public string item;
	public int amount;
	public string currency;
}
