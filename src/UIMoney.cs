/*
 * Shows the player's gold and dake balances and animates each display counting toward the value in
 * PlayerInfo. UpdateCurrency resets a currency's timer, pops its icon when the shown amount
 * differs from the balance, and starts a spin coroutine only if none is running. A running spin
 * reads the reset timer, so repeated calls extend the count instead of stacking coroutines. Each
 * spin moves the shown amount toward the balance for about a second and then writes the exact
 * balance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIMoney : MonoBehaviour
{
    public static UIMoney instance;

    public Text gold;
    public Text dake;

    /// <summary>
    /// The amounts currently displayed, not the balances; Start copies the balances so the first
    /// update does not pop the icons.
    /// </summary>
    public int goldAmt;
    public int dakeAmt;

    public bool spinningGold;
    public bool spinningDake;

    public float goldTimer;
    public float DakeTimer;

    public GameObject dakeIcon;
    public GameObject goldIcon;

    /// <summary>
    /// Extra labels that mirror the gold count during and after each spin.
    /// </summary>
    public List<Text> otherGold = new List<Text>();

    public void Awake()
    {
        instance = this;
    }

    public void Start()
    {
        goldAmt = PlayerInfo.instance.gold;
        dakeAmt = PlayerInfo.instance.dake;

        UpdateCurrency();
    }

    // A hidden counter's spins stop with it, so the next UpdateCurrency starts them again.
    public void OnDisable()
    {
        spinningGold = false;
        spinningDake = false;
    }
    

    public void UpdateCurrency()
    {
        // One table is cleared and refilled for each icon, since the two tweens use the same
        // settings.
        Hashtable hash = new Hashtable();
        if (gold)
        {
            goldTimer = 0;
            if (goldIcon && goldAmt != PlayerInfo.instance.gold)
            {
                goldIcon.transform.localScale = new Vector3(1, 1, 1);
                hash.Clear();
                hash.Add("scale", new Vector3(0, 0, 0));
                hash.Add("time", .5f);
                hash.Add("easetype", "easeOutBack");
                iTween.ScaleFrom(goldIcon, hash);
            }
            if (!spinningGold)
            {
                StartCoroutine(DoSpinGold());
            }
        }
        if (dake)
        {
            DakeTimer = 0;
            if (dakeIcon && dakeAmt != PlayerInfo.instance.dake)
            {
                dakeIcon.transform.localScale = new Vector3(1, 1, 1);
                hash.Clear();
                hash.Add("scale", new Vector3(0, 0, 0));
                hash.Add("time", .5f);
                hash.Add("easetype", "easeOutBack");
                iTween.ScaleFrom(dakeIcon, hash);
            }
            if (!spinningDake)
            {
                StartCoroutine(DoSpinDake());
            }
        }
    }

    /// <summary>
    /// The shown amount is fed back as the lerp start while the factor grows, so the count speeds
    /// up as it nears the target: from 100 toward 200, a timer of 0.1 gives 110, then 0.2 gives
    /// 128. The loop stops once about a second of frame time has passed, and the exact balance is
    /// written afterwards.
    /// </summary>
    public IEnumerator DoSpinGold()
    {
        spinningGold = true;
        while (goldTimer < 1)
        {
            goldTimer += Time.deltaTime;
            goldAmt = Mathf.RoundToInt(Mathf.Lerp(goldAmt, PlayerInfo.instance.gold, goldTimer));
            gold.text = PlayerInfo.instance.GetCommas(goldAmt);

            foreach (Text t in otherGold)
            {
                t.text = PlayerInfo.instance.GetCommas(goldAmt);
            }

            yield return new WaitForEndOfFrame();
        }
        gold.text = PlayerInfo.instance.GetCommas(PlayerInfo.instance.gold);
        foreach (Text t in otherGold)
        {
            t.text = PlayerInfo.instance.GetCommas(PlayerInfo.instance.gold);
        }
        spinningGold = false;
    }

    /// <summary>
    /// Same as DoSpinGold for dake, without mirror labels.
    /// </summary>
    public IEnumerator DoSpinDake()
    {
        spinningDake = true;
        while (DakeTimer < 1)
        {
            DakeTimer += Time.deltaTime;
            dakeAmt = Mathf.RoundToInt(Mathf.Lerp(dakeAmt, PlayerInfo.instance.dake, DakeTimer));
            dake.text = PlayerInfo.instance.GetCommas(dakeAmt);
            yield return new WaitForEndOfFrame();
        }
        dake.text = PlayerInfo.instance.GetCommas(PlayerInfo.instance.dake);
        spinningDake = false;
    }
}
