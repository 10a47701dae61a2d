/*
 * Every frame, when PlayerInfo exists, refreshes the optional social-life widget and fills the
 * three life icons, full for each index below the player's lives. With 2 lives, icons 0 and 1 are
 * full and icon 2 is empty. icons must hold at least three entries, and lives above three still
 * show only three.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIifeManager : MonoBehaviour {

    public Text lifeTimeCounter;
    public Text nextLife;
    public GameObject addLifeButton;

    public UIFacebookLife fbLife;

    public List<UILifeIcon> icons = new List<UILifeIcon>();

    public void Update()
    {
        if(PlayerInfo.instance)
        {
            if(fbLife)
            {
                fbLife.SetUp();
            }

            for(int i=0; i<3; i++)
            {
                if(i < PlayerInfo.instance.lives)
                {
                    icons[i].SetSFillAmount(1);
                }
                else
                {
                    icons[i].SetSFillAmount(0);
                }
            }
        }

    }
}
