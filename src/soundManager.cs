/*
 * Plays the game's sound effects only while the sounds preference is ON. One instance survives
 * scene loads, and any later copy destroys its own object in Start. Each play method rereads the
 * preference, so a settings toggle takes effect on the next sound without notifying this class.
 */
using UnityEngine;

public class soundManager : MonoBehaviour
{
    public static soundManager Instance { get; private set; }

    public GameObject swipeSound;
    public GameObject btnSound;
    public GameObject errorSound;
    public GameObject coinSound;
    public GameObject upgradeBtnSound;
    public GameObject bestSpinSound;



    void Start()
    {
        // The first copy to reach Start keeps the Instance slot and is kept across scene changes.
        if ( Instance )
        {
            DestroyImmediate( gameObject );
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad( gameObject );
        }
    }
    
    
    public void gameSwipeSound()
    {
        if (PlayerPrefs.GetString("sounds").Equals("ON"))
        {
            // Each effect's GameObject must carry an AudioSource.
            swipeSound.GetComponent<AudioSource>().Play();
        }
    }
    public void gameBtnSound()
    {
        if (PlayerPrefs.GetString("sounds").Equals("ON"))
        {
            btnSound.GetComponent<AudioSource>().Play();   
        }
    }
    public void gameErrorSound()
    {
        if (PlayerPrefs.GetString("sounds").Equals("ON"))
        {
            errorSound.GetComponent<AudioSource>().Play();
        }
    }
    public void gameCoinSound()
    {
        if (PlayerPrefs.GetString("sounds").Equals("ON"))
        {
            coinSound.GetComponent<AudioSource>().Play();
        }
    }
    public void gameUpgradeBtnSound()
    {
        if (PlayerPrefs.GetString("sounds").Equals("ON"))
        {
            upgradeBtnSound.GetComponent<AudioSource>().Play();
        }
    }
    public void gameBestSpinSound()
    {
        if (PlayerPrefs.GetString("sounds").Equals("ON"))
        {
            bestSpinSound.GetComponent<AudioSource>().Play();
        }
    }
    
}
