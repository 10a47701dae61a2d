/*
 * Drives the in-level HUD and touch controls: on-screen buttons and horizontal swipes on the right
 * half of the screen are forwarded to the player controller, and the player controller and pickups
 * call back in to refresh the ammo, grenade, coin, health and key displays. A pickup arrives
 * either as a pooled object carrying a UIMovementItem, which is handed back to ObjectPool after
 * its count is applied, or as a plain amount. The static instance is set in Awake, so other
 * objects can only reach the HUD through it after that. Finishing a level saves progress flags and
 * player progress, closes goals and sends analytics, then runs a coroutine that fills and shows
 * the end-of-level salvage screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Facebook.Unity;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the most recently awakened UIManager; pickups, the player controller and
    /// other managers reach the HUD through it.
    /// </summary>
    public static UIManager instance;

    public List<Sprite> healthSprites = new List<Sprite>();
    /// <summary>
    /// SetHealth reads indices 0, 1 and 2, so this needs at least three heads ordered from high
    /// health to low.
    /// </summary>
    public List<Sprite> healthHeads = new List<Sprite>();

    /// <summary>
    /// Health pack indicators; SetHealthPacks shows the first N of them in list order.
    /// </summary>
    public List<GameObject> healthPacks = new List<GameObject>();
    public DestructablePlayerCharacter playerController;

    public Image healthBar;
    public Image healthHead;
    public Image weaponIcon;
    public Text coinCount;
    public Text ammoCount;
    public Text grenadeCount;
    public Text ammoTotal;
    public Text grenadeTotal;
    public GameObject coinIcon;
    public GameObject ammoIcon;
    public GameObject grenadeIcon;
    public GameObject xpIcon;
    public GameObject tokenIcon;
    public GameObject keyIcon;

    public CanvasFade checkpoint;
    public CanvasFade myFade;
    public CanvasFade LevelUpText;

    public ParticleSystem LevelUpStarts;

    public GameObject canvasEnd;
    public bool gameOver;

    public GameObject mainMenuWarning;
    public GameObject noDamageWarning;
    public GameObject damageWarning;

    public Color healthColorStart;
    public Color healthColorMid;
    public Color healthColorEnd;

    /// <summary>
    /// Fill range of the health bar: SetHealth maps 0 health to min and full health to max, so a
    /// sliver stays visible at zero, e.g. 0.5 gives (0.831 - 0.065) * 0.5 + 0.065 = 0.448.
    /// </summary>
    public float min = .065f;
    public float max = .831f;

    /// <summary>
    /// Pulses the ammo display; SetAmmoCount enables it only when the count is zero and hasOther is
    /// true.
    /// </summary>
    public ScalePulse scalePulse;
    public bool damaged;

    /// <summary>
    /// Cleared by OnClickJump and set again only when CanJump is called, so each extra jump needs a
    /// CanJump call.
    /// </summary>
    public bool canJump = true;

    public List<GameObject> endButtons = new List<GameObject>();

    public Text levelstage;
    public Text weaponLevelText;
    public GameObject rightCont;
    public GameObject leftCont;

    public bool hasKey;

    /// <summary>
    /// Total of counts from pooled coin pickups this level; the int overload of CoinArrived does
    /// not add to it. EndLevel sends it to analytics.
    /// </summary>
    public int goldEarned;

    //Swipe controls
    private float swipeSensetivity = 4f;
    static FacebookDelegate<IGraphResult> rx = null;

    private void Awake()
    {
        instance = this;

        swipeSensetivity = 4;

		swipeSensetivity = 5;
    }

    void Start()
    {
        damaged = false;
        SetControllStyle();
        SetUpPauseText();
   }

    /// <summary>
    /// A ControlType preference of 0, also the default when unset, shows the right-hand control
    /// layout; any other value shows the left-hand one.
    /// </summary>
    public void SetControllStyle()
    {
        if (PlayerPrefs.GetInt("ControlType", 0) == 0)
        {
            rightCont.SetActive(true);
            leftCont.SetActive(false);
        }
        else
        {
            rightCont.SetActive(false);
            leftCont.SetActive(true);
        }
    }

    void SetUpPauseText()
    {
        // Level 0 shows no stage number; a level outside 0 to 4 leaves the pause text as it was.
        switch (GameManager.instance.levelInfo.level)
        {
            case 0: levelstage.text = "Bootcamp"; break;
            case 1: levelstage.text = "DEAD FOREST : " + GameManager.instance.levelInfo.stage.ToString(); break;
            case 2: levelstage.text = "SWAMP : " + GameManager.instance.levelInfo.stage.ToString(); break;
            case 3: levelstage.text = "SEWER : " + GameManager.instance.levelInfo.stage.ToString(); break;
            case 4: levelstage.text = "CEMETERY : " + GameManager.instance.levelInfo.stage.ToString(); break;
        }
    }

    public void OnHoldLeft()
    {
        playerController.MoveLeft();
    }

    public void OnHoldRight()
    {
        playerController.MoveRight();
    }

    public void OnStopHoldLeft()
    {
    }

    public void OnStopHoldRight()
    {
        
    }

    public void OnClickGrenade()
    {
        playerController.ThrowGrenade();
    }

    public void OnHoldShoot()
    {
        playerController.Attack();
    }

    /// <summary>
    /// A press while canJump is false is dropped, so repeated taps before CanJump is called give a
    /// single jump.
    /// </summary>
    public void OnClickJump()
    {
        if (!canJump)
        {
            return;
        }
        else
        {
            playerController.Jumped();
            canJump = false;
        }
    }

    public void CanJump()
    {
        canJump = true;
    }

    public void OnClickChangeWeapon()
    {
        playerController.SwitchWeapon();
    }

    public void OnClickAttack()
    {
        playerController.Attack();
    }

    public void SetWeaponIcon(Sprite icon, string lev)
    { 
        weaponIcon.sprite = icon;
        weaponLevelText.text = lev;
    }

    /// <summary>
    /// Every touch is checked each frame: one moving more than swipeSensetivity pixels right in
    /// that frame on the right half of the screen turns the player right and melee attacks, and one
    /// moving as far left turns left and attacks. Touches on the left half are ignored here, and a
    /// swipe that lasts several frames calls MeleeAttack once per frame.
    /// </summary>
    public void Update()
    {
        if (Input.touchCount > 0)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Input.GetTouch(i).deltaPosition.x > swipeSensetivity)
                {
                    if (Input.GetTouch(i).position.x > Screen.width * 0.5f)
                    {
                        playerController.TurnRight();
                        playerController.MeleeAttack();
                    }
                }
                else if (Input.GetTouch(i).deltaPosition.x < -swipeSensetivity)
                {
                    if (Input.GetTouch(i).position.x > Screen.width * 0.5f)
                    {
                        playerController.TurnLeft();
                        playerController.MeleeAttack();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Pulse cases: amt 0 with hasOther true pulses, amt 0 with hasOther false does not, and any
    /// nonzero amt stops the pulse. The count text is set in every case.
    /// </summary>
    public void SetAmmoCount(int amt, bool hasOther = false)
    {
		if (amt == 0)
		{
			if (hasOther) {
				scalePulse.canScale = true;
			} else {
				scalePulse.canScale = false;
			}
		}
		else
		{
			scalePulse.canScale = false;
		}

        ammoCount.text = amt.ToString();
    }

    public void SetGrenadeCount(int amt)
    {
        grenadeCount.text = amt.ToString();
    }

    public void SetCoinAmount(int amt)
    {
        coinCount.text = amt.ToString();
    }

    public void SetAmmoTotal(int amt)
    {
        // The total is prefixed with a slash so it reads after the current count, e.g. 30 becomes
        // "/30".
        ammoTotal.text = "/" + amt.ToString();
    }

    public void SetGrenadeTotal(int amt)
    {
        grenadeTotal.text = "/" + amt.ToString();
    }

    /// <summary>
    /// Expects percent from 0 to 1; negatives are clamped to 0 but values above 1 are not. The head
    /// uses index 0 above 0.66, 1 above 0.35 and 2 otherwise, so 0.5 picks index 1. Above half the
    /// color blends from mid toward start, at or below half from end toward mid: 0.75 is halfway
    /// between mid and start, 0.25 halfway between end and mid. Alpha comes out as 1 because only
    /// r, g and b are carried through.
    /// </summary>
    public void SetHealth(float percent)
    {
        percent = Mathf.Max(percent, 0);

        if (percent > .66f)
        {
            healthHead.sprite = healthHeads[0];
        }
        else if (percent > .35f)
        {
            healthHead.sprite = healthHeads[1];
        }
        else
        {
            healthHead.sprite = healthHeads[2];
        }

        if (percent > .5f)
        {
            Vector3 newColor = Vector3.Lerp(new Vector3(healthColorMid.r, healthColorMid.g, healthColorMid.b),new Vector3(healthColorStart.r, healthColorStart.g, healthColorStart.b), (percent - .5f) / .5f);
            healthBar.color = new Color(newColor.x, newColor.y, newColor.z);
        }
        else
        {
            Vector3 newColor = Vector3.Lerp(new Vector3(healthColorEnd.r, healthColorEnd.g, healthColorEnd.b), new Vector3(healthColorMid.r, healthColorMid.g, healthColorMid.b), percent / .5f);
            healthBar.color = new Color(newColor.x, newColor.y, newColor.z);
        }

        healthBar.fillAmount = (max - min) * percent + min;
    }

    public void SetHealthPacks(int number)
    {
        // Every indicator is hidden first so a lower count clears the extras; number must not
        // exceed healthPacks.Count, and 0 leaves all hidden.
        for (int i = 0; i < healthPacks.Count; i++)
        {
            healthPacks[i].SetActive(false);
        }

        for (int i = 0; i < number; i++)
        {
            healthPacks[i].SetActive(true);
        }
    }

    /// <summary>
    /// The key only sets the icon and hasKey; the pooled object goes back to ObjectPool after the
    /// icon pops.
    /// </summary>
    public void KeyArrived(GameObject key)
    {
        keyIcon.SetActive(true);
        hasKey = true;
        keyIcon.PunchScale(new Vector3(1.2f, 1.2f, 1.2f), 1, 0f);
        ObjectPool.instance.ReturnAnObject(key);
    }

	/// <summary>
	/// The amount is not used; any call gives the player the key.
	/// </summary>
	public void KeyArrived(int amt)
	{
		keyIcon.SetActive(true);
		hasKey = true;
		keyIcon.PunchScale(new Vector3(1.2f, 1.2f, 1.2f), 1, 0f);
	}

    /// <summary>
    /// The UIMovementItem count goes both to the player and to goldEarned before the coin object is
    /// handed back to the pool.
    /// </summary>
    public void CoinArrived(GameObject coin)
    {
        coinIcon.PunchScale(new Vector3(1.2f, 1.2f, 1.2f), 1, 0f);
        playerController.AddCoin(coin.GetComponent<UIMovementItem>().count);
        goldEarned += coin.GetComponent<UIMovementItem>().count;
        ObjectPool.instance.ReturnAnObject(coin);
    }

	public void CoinArrived(int coin)
	{
		coinIcon.PunchScale(new Vector3(1.2f, 1.2f, 1.2f), 1, 0f);
        playerController.AddCoin(coin);
	}

    public void TokenArrived(GameObject token)
    {
        tokenIcon.PunchScale(new Vector3(1.2f, 1.2f, 1.2f), 1, 0f);
        // Tokens are credited to UISalvage rather than the player controller.
        UISalvage.instance.AddTokens(token.GetComponent<UIMovementItem>().count);
        ObjectPool.instance.ReturnAnObject(token);
    }

	public void TokenArrived(int amt)
	{
		tokenIcon.PunchScale(new Vector3(1.2f, 1.2f, 1.2f), 1, 0f);
		UISalvage.instance.AddTokens(amt);
	}

    public void AmmoArrived(GameObject ammo)
    {
        ammoIcon.PunchScale(new Vector3(1.2f, 1.2f, 1.2f), 1, 0f);
        // The UIMovementItem id chooses which ammo type receives the count.
        playerController.AddAmmo(ammo.GetComponent<UIMovementItem>().id, ammo.GetComponent<UIMovementItem>().count);
        ObjectPool.instance.ReturnAnObject(ammo);
    }

	public void AmmoArrived(int ammo, string id)
	{
		ammoIcon.PunchScale(new Vector3(1.2f, 1.2f, 1.2f), 1, 0f);
		playerController.AddAmmo(id, ammo);
	}

    public void GrenadeArrived(GameObject grenade)
    {
        grenadeIcon.PunchScale(new Vector3(1.2f, 1.2f, 1.2f), 1, 0f);
        playerController.AddGrenade(grenade.GetComponent<UIMovementItem>().count);
        ObjectPool.instance.ReturnAnObject(grenade);
    }

	public void GrenadeArrived(int ammo)
	{
		grenadeIcon.PunchScale(new Vector3(1.2f, 1.2f, 1.2f), 1, 0f);
		playerController.AddGrenade(ammo);
	}

    public void HealthArrived(GameObject healthPack)
    {
        grenadeIcon.PunchScale(new Vector3(1.2f, 1.2f, 1.2f), 1, 0f);
        playerController.AddHealthPack(healthPack.GetComponent<UIMovementItem>().count);
        ObjectPool.instance.ReturnAnObject(healthPack);
    }

    public void XPArrived(GameObject xp)
    {
        xpIcon.PunchScale(new Vector3(1.2f, 1.2f, 1.2f), 1, 0f);
        // XP goes straight to PlayerInfo rather than through the player controller.
        PlayerInfo.instance.AddXP(xp.GetComponent<UIMovementItem>().count);
        ObjectPool.instance.ReturnAnObject(xp);
    }

	public void XPArrived(int xp)
	{
		xpIcon.PunchScale(new Vector3(1.2f, 1.2f, 1.2f), 1, 0f);
		PlayerInfo.instance.AddXP(xp);
	}

    public void ReachedCheckPoint()
    {
        // The checkpoint is saved before the three-second message starts.
        playerController.SaveAtCheckpoint();
        StartCoroutine(DoCheckPointMessage());
    }

    IEnumerator DoCheckPointMessage()
    {
        checkpoint.FadeIn(0f);
        yield return new WaitForSeconds(3);
        checkpoint.FadeOut(0f);
    }

    /// <summary>
    /// Public and never started here, so the caller has to run it with StartCoroutine.
    /// </summary>
    public IEnumerator DoLevelUpMessage()
    {
        LevelUpStarts.Play();
        LevelUpText.FadeIn(0f);
        yield return new WaitForSeconds(3);
        LevelUpText.FadeOut(0f);
    }

    public void EndLevel()
    {
        // NeedRating is set on finishing level 1 stage 11, on every such finish.
        if (GameManager.instance.levelInfo.level == 1 && GameManager.instance.levelInfo.stage == 11)
        {
            PlayerPrefs.SetInt("NeedRating", 1);
        }

        // The NeedStarter1 and NeedStarter2 flags make each of these two points raise NeedStarter
        // only the first time it is reached.
        if (PlayerPrefs.GetInt("NeedStarter1", 0) == 0 && GameManager.instance.levelInfo.level == 2 && GameManager.instance.levelInfo.stage == 2)
        {
            PlayerPrefs.SetInt("NeedStarter1", 1);
            PlayerPrefs.SetInt("NeedStarter", 1);
        }

        if (PlayerPrefs.GetInt("NeedStarter2", 0) == 0 && GameManager.instance.levelInfo.level == 3 && GameManager.instance.levelInfo.stage == 5)
        {
            PlayerPrefs.SetInt("NeedStarter2", 1);
            PlayerPrefs.SetInt("NeedStarter", 1);
        }

        MusicManager.instance.LoadedScene(MusicManager.instance.currentSceneName, "Level_End");
        AdRewards.instance.HidePopup();

        // Progress only moves forward. Stored level 2 stage 4 finishing with next 2/5 becomes
        // stage 5 and posts the score; replaying with next 2/3 changes nothing; a next level above
        // the stored one takes both its level and stage.
        if (PlayerInfo.instance.currentLevel < GameManager.instance.levelInfo.nextLevel)
        {
            PlayerInfo.instance.currentLevel = GameManager.instance.levelInfo.nextLevel;
            PlayerInfo.instance.currentStage = GameManager.instance.levelInfo.nextStage;
            SetScore(GameManager.instance.levelInfo.levelScoreNumber);
        }
        else if (PlayerInfo.instance.currentLevel == GameManager.instance.levelInfo.nextLevel 
            && PlayerInfo.instance.currentStage <= GameManager.instance.levelInfo.nextStage)
        {
            PlayerInfo.instance.currentStage = GameManager.instance.levelInfo.nextStage;
            SetScore(GameManager.instance.levelInfo.levelScoreNumber);
        }
        AchivementManager.instance.CompletedMission();

        GoalManager.instance.GoalComplete();
        GoalManager.instance.SaveGoals();
        
        gameOver = true;
        playerController.SaveAtCheckpoint();
        // StartCoroutine runs EndGame up to its first yield at once, so the salvage goals and
        // counts that the analytics calls below read are already set up.
        StartCoroutine(EndGame());

        
        AnalyticsManager.instance.SendCompleteStage(
            GameManager.instance.levelInfo.stage,
            GameManager.instance.levelInfo.level);

        AnalyticsManager.instance.SendStageComplete(GameManager.instance.levelInfo.id);

        AnalyticsManager.instance.OnCompleteLevel(GameManager.instance.levelInfo.id,
            GameManager.instance.levelInfo.level,
            GameManager.instance.levelInfo.stage,
            UIEndGameSalvage.instance.goalsCompleted,
            GameManager.instance.numberOfDeaths,
            GameManager.instance.numberOfAmmoAds, GameManager.instance.numberOfDeathAds,
            goldEarned, UIEndGameSalvage.instance.numberEarned);
    }

    /// <summary>
    /// Everything before the first yield credits collected gold to the player, achievements and
    /// leaderboards; the end canvas then appears 0.1 seconds after the fade starts. Nothing follows
    /// the last wait.
    /// </summary>
    IEnumerator EndGame()
    {
       
        UIEndGameSalvage.instance.SetUpGoals();
        UIEndGameSalvage.instance.SetUp(UISalvage.instance.tokensColleted, false);
        PlayerInfo.instance.AddGold(UISalvage.instance.coinsCollected);
        AchivementManager.instance.GotGold(UISalvage.instance.coinsCollected);
        LeaderboardManager.instance.AddScore(LeaderBoardInfo.LeaderboardType.missions, 1);
        LeaderboardManager.instance.AddScore(LeaderBoardInfo.LeaderboardType.gold, UISalvage.instance.coinsCollected);


        myFade.FadeOut(0f);
        yield return new WaitForSeconds(.1f);
        canvasEnd.SetActive(true);
        UIEndGameSalvage.instance.ShowMenu(false);
        yield return new WaitForSeconds(.5f);
    }

    public void OnClickRestart()
    {
        // Loads the scene at index 0 of the loaded scenes, which is the current level when it is
        // the only scene loaded.
        SceneManager.LoadScene(SceneManager.GetSceneAt(0).name);
    }

    public void OnClickNext()
    {
        SceneManager.LoadScene("MainMenu");
    }

    /// <summary>
    /// Posts the score to the Graph API's /me/scores only when a Facebook login is active; the
    /// result is only logged, so a failed post changes nothing.
    /// </summary>
    public void SetScore(int score)
    {
        if (Facebook.Unity.FB.IsLoggedIn)
        {
            var scoreData = new Dictionary<string, string>() { { "score", score.ToString() } };
            FB.API("/me/scores", HttpMethod.POST, (IGraphResult result) =>
            {
                Debug.Log("Score submit result: " + result.RawResult);
            }, scoreData);
        }
    }

}
