/*
 * Shows the fbLifeOn object only when PlayerInfo's fbLife equals 1; SetUp must be called again to
 * refresh it.
 */
using UnityEngine;

public class UIFacebookLife : MonoBehaviour {

    public static UIFacebookLife instance;

    public GameObject fbLifeOn;

    public void SetUp()
    {
        if(PlayerInfo.instance.fbLife == 1)
        {
            fbLifeOn.SetActive(true);
        }
        else
        {
            fbLifeOn.SetActive(false);
        }
    }
}
