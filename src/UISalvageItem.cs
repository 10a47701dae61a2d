/*
 * Shows one salvaged token row: its icon, its name and the count with a leading plus and thousands
 * separators, keeping the raw count in amt.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISalvageItem : MonoBehaviour {

    public Image icon;
    public Text itemName;
    public Text amount;
    public int amt;

    public void SetUp(TokenInfo token, int number)
    {
        amt = number;
        icon.sprite = token.icon;
        itemName.text = token.name;
        amount.text = "+" + PlayerInfo.instance.GetCommas(number);
    }

}
