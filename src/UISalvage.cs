/*
 * Keeps running totals of collected coins and tokens and makes two labels tick up toward them, one
 * step every 0.05 seconds. AddCoins and AddTokens raise the total and start a counting coroutine
 * only when none is running for that label. A running loop re-reads the total on each step, so
 * amounts added mid-count simply extend it. Disabling clears both flags, because Unity stops the
 * coroutines, and the next add restarts counting.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class UISalvage : MonoBehaviour {

    public static UISalvage instance;

    public int coinsCollected;
    public int tokensColleted;
    public Text coinText;
    public Text tokenText;

    public bool coinsSpinning;
    public bool tokensSpinning;

	public void Awake()
    {
        // A single static handle; whichever instance ran Awake last is the one it points to.
        instance = this;
    }

    // A hidden counter's spins stop with it, so the next add starts them again.
    public void OnDisable()
    {
        coinsSpinning = false;
        tokensSpinning = false;
    }

    public void AddCoins(int amt)
    {
        coinsCollected += amt;

        // The flag stops a second coroutine from stepping the same label, which would double its
        // speed.
        if(!coinsSpinning)
        {
            StartCoroutine(SpinUpCoins());
        }
    }

    public void AddTokens(int amt)
    {
        tokensColleted += amt;

        if(!tokensSpinning)
        {
            StartCoroutine(SpinUpTokens());
        }
    }

    IEnumerator SpinUpCoins()
    {
        coinsSpinning = true;

        // The label must hold a plain integer. It only counts up, so a label already above the
        // total stays as it is; a label at 10 with a total of 13 takes three steps, or 0.15
        // seconds.
        while(int.Parse(coinText.text) < coinsCollected)
        {
            coinText.text = (int.Parse(coinText.text) + 1).ToString();
            yield return new WaitForSeconds(0.05f);
        }

        coinsSpinning = false;
    }

    IEnumerator SpinUpTokens()
    {
        tokensSpinning = true;

        while(int.Parse(tokenText.text) < tokensColleted)
        {
            tokenText.text = (int.Parse(tokenText.text) + 1).ToString();
            yield return new WaitForSeconds(0.05f);
        }

        tokensSpinning = false;
    }
}
