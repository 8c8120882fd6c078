using System.Collections;
using UnityEngine;
using TMPro;

/// <summary>
/// The spinner: a swipe speeds it up by the swipe's length, it slows as it turns, and when it comes
/// to rest the spin pays its whole turns in coins. The balance is kept in PlayerPrefs "totalCoins".
/// </summary>
public class spin : MonoBehaviour
{
    public static spin Instance { get; private set; }

    [HideInInspector]
    public bool isSwipeDisabled = false;
    [HideInInspector]
    public int coinValue;
    [HideInInspector]
    public int spinNormalize;

    // Coins paid for each turn.
    public int multiplierValue = 1;

    // Speed lost each second, divided by the grease: a swipe across the screen at level 1 gives a
    // few turns.
    public float slowDown = 45f;

    public TextMeshProUGUI coinText;
    public TextMeshProUGUI speedText;
    public TextMeshProUGUI spinCountText;

    private float speed;
    private float topSpeed;
    private float turned;
    private float direction = -1;
    private bool isSpinning = false;
    private Vector3 swipeStart;
    private Coroutine coinLerpRoutine;

    void Start()
    {
        Instance = this;

        coinValue = PlayerPrefs.GetInt("totalCoins");
        coinText.text = "" + coinValue;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            swipeStart = Input.mousePosition;
        }
        if (Input.GetMouseButtonUp(0) && !isSwipeDisabled)
        {
            swipe(Input.mousePosition - swipeStart);
        }

        if (isSpinning)
        {
            transform.Rotate(new Vector3(0, 0, direction * speed * Time.deltaTime));
            turned += speed * Time.deltaTime;
            spinNormalize = (int)(turned / 360);

            speed -= slowDown / PlayerPrefs.GetInt("currGrease") * Time.deltaTime;
            if (speed <= 0)
            {
                speed = 0;
                spinOver();
            }

            speedText.text = "" + (int)speed;
            spinCountText.text = "" + spinNormalize;
        }
    }

    private void swipe(Vector2 swipeVector)
    {
        soundManager.Instance.gameSwipeSound();

        // A swipe that finds the spinner at rest starts a new spin.
        if (!isSpinning)
        {
            isSpinning = true;
            turned = 0;
            topSpeed = 0;
            spinNormalize = 0;
        }

        speed += swipeVector.magnitude * gameStats.Instance.speedFactorMultiplier * PlayerPrefs.GetInt("currSpeed");
        if (speed > topSpeed)
        {
            topSpeed = speed;
        }

        // A swipe to the right turns it clockwise, one to the left anticlockwise.
        if (Vector2.Dot(swipeVector, CardinalDirection.Right) > 0)
        {
            direction = -1;
        }
        else if (Vector2.Dot(swipeVector, CardinalDirection.Left) > 0)
        {
            direction = 1;
        }
    }

    /// <summary>
    /// Pays the turns, adds them to "totalSpins", keeps a new "maxSpeed", counts a game towards the
    /// interstitial and sends the scores.
    /// </summary>
    private void spinOver()
    {
        isSpinning = false;

        coinLerpIncrement(coinValue, spinNormalize * multiplierValue);
        PlayerPrefs.SetInt("totalSpins", PlayerPrefs.GetInt("totalSpins") + spinNormalize);

        if ((int)topSpeed > PlayerPrefs.GetInt("maxSpeed"))
        {
            PlayerPrefs.SetInt("maxSpeed", (int)topSpeed);
            soundManager.Instance.gameBestSpinSound();
        }

        adManager.Instance.adAfterGameCount++;
        if (adManager.Instance.adAfterGameCount >= gameStats.Instance.adInterval)
        {
            adManager.Instance.ShowIntersistial();
        }

        GPServices.Instance.sendData();
    }

    /// <summary>
    /// Adds amount (negative to spend) to the balance and saves it, then counts the shown coins from
    /// "from" to the new balance over about a second.
    /// </summary>
    public void coinLerpIncrement(int from, int amount)
    {
        coinValue += amount;
        PlayerPrefs.SetInt("totalCoins", coinValue);

        if (coinLerpRoutine != null)
        {
            StopCoroutine(coinLerpRoutine);
        }
        coinLerpRoutine = StartCoroutine(coinLerp(from, coinValue));
    }

    IEnumerator coinLerp(int from, int to)
    {
        for (float t = 0; t < 1; t += Time.deltaTime)
        {
            coinText.text = "" + (int)(from + (to - from) * t);
            yield return null;
        }
        coinText.text = "" + to;
    }
}
