/*
 * Drives one play session in the game scene. Awake registers the singleton and reads the level
 * from gameData. Mode 0 drops the taxi at a random spawn with no mission; any other mode builds
 * the level prefab and opens its briefing. Closing the briefing starts a one-second countdown that
 * ends in MissionFail(0). MissionComplete and MissionFail share the isGameOver and
 * isMissionComplete flags, so only the first outcome takes effect; completion pays into
 * "CashEarned" and may raise "LevelsUnlocked".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;
public class GameController : MonoBehaviour
{
    public GameData gameData;

    /// <summary>
    /// A single cached wait is reused on every tick. It counts scaled time, so Time.timeScale 0
    /// halts the countdown.
    /// </summary>
    WaitForSeconds wait = new WaitForSeconds(1);

    public GameObject gameplayPanel;
    public GameObject missionCompletePanel;
    public GameObject missionFailPanel;
    public GameObject pausePanel;
    public GameObject infoPanel;

    public GameObject[] passengers;

    public GameObject[] levels;
    public GameObject headLightLeft;
    public GameObject headLightRight;

    public Transform taxiPos;

    public Transform taxi;
    public Transform taxiDoor;

    public Animator textAnimator;

    public Text infoText;
    public Text timerText;
    public Text rewardText;
    public Text timeBonusText;
    public Text totalRewardText;
    public Text missionFailReasonText;
    public Text customerResponseText;

    public Image headlightButton;

    public Sprite headLightOnSprite;
    public Sprite headLightOffSprite;

    /// <summary>
    /// levelTimes, levelReward, infoString and levels are all indexed by currentLevel, so each
    /// needs an entry for every playable level.
    /// </summary>
    public int[] levelTimes;
    public int[] levelReward;
    /// <summary>
    /// Seconds left. TimerCoroutine counts it down, and MissionComplete reads it to work out the
    /// bonus.
    /// </summary>
    public int timer;
    public string[] infoString;

    bool isGameOver;
    bool isMissionComplete;

    public int currentLevel;

    //Singleton

    public static GameController instance;

    void Awake()
    {
        //Populating the static instance and destroying the controller if already exists.
        if (instance == null)
        {
            // After a scene reload the old controller is destroyed, and Unity's overloaded ==
            // treats a destroyed object as null, so the new controller takes the slot.
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        isGameOver = isMissionComplete = false;

        // Set beforehand by LevelSelection.OnClickLevel or by OnClickNext.
        currentLevel = gameData.currentLevel;

        if (gameData.mode == 0)
        {
            // Integer Random.Range excludes its max, so r falls in 0..childCount-1.
            int r = Random.Range(0, taxiPos.childCount);
            taxi.position = taxiPos.GetChild(r).position;
            taxi.rotation = taxiPos.GetChild(r).rotation;
        }
        else
        {
            // The prefab index and the taxiPos child index are both currentLevel, so each level
            // needs a matching spawn child.
            GameObject level = Instantiate(levels[currentLevel]);
            level.SetActive(true);
            taxi.position = taxiPos.GetChild(currentLevel).position;
            taxi.rotation = taxiPos.GetChild(currentLevel).rotation;
            StartMission();
        }
    }

    public void StartMission()
    {
        infoText.text = infoString[currentLevel];
        instance.infoPanel.SetActive(true);
        StartCoroutine(WriteText(currentLevel));
    }

    IEnumerator WriteText(int missionNo)
    {
        infoText.text = string.Empty;
        WaitForSeconds wait = new WaitForSeconds(0.04f);
        // Runs through Length inclusive, so the last Substring shows the whole text. For example,
        // "Go" shows "", "G", then "Go", 0.04 s apart.
        for (int i = 0; i <= infoString[missionNo].Length; i++)
        {
            infoText.text = infoString[missionNo].Substring(0, i);
            yield return wait;
        }
    }

    public void OnClickCloseInfo()
    {
        infoPanel.SetActive(false);
        gameplayPanel.SetActive(true);
        Time.timeScale = 1;

        // Each call starts a fresh countdown from levelTimes, since TimerCoroutine resets timer.
        StartCoroutine(TimerCoroutine());
    }

    IEnumerator TimerCoroutine()
    {
        bool hurried = false;

        timerText.transform.parent.gameObject.SetActive(true);

        timer = levelTimes[currentLevel];
        while (timer > 0)
        {
            // The hurried flag makes the red colour and the customer line happen once, the first
            // tick under 10 seconds. The line appears only when a CarController reports
            // isCustomerIn, and DisableText hides it 3 seconds later.
            if (timer < 10 && !hurried)
            {
                hurried = true;
                timerText.color = Color.red;

                if (FindObjectOfType<CarController>().isCustomerIn)
                {
                    customerResponseText.text = "Hurry Up, I'm getting Late";
                    textAnimator.SetInteger("state", 1);
                    Invoke("DisableText", 3);
                }
            }
            timerText.text = timer.ToString();
            yield return wait;
            // The value is shown, then waited on, then decremented. For example, 30 displays 30
            // down to 1 for a second each, then the loop exits at 0.
            timer--;
        }

        MissionFail(0);
    }
    void DisableText()
    {
        textAnimator.SetInteger("state", 2);
    }
    public void MissionComplete()
    {
        if (isGameOver || isMissionComplete) return;

        // Stops the countdown and any typing coroutine, so the timer value stays frozen for the
        // bonus below.
        StopAllCoroutines();
        isMissionComplete = true;
        gameplayPanel.SetActive(false);


        int timeBonus;
        // Under 10 seconds, a tenth of the reward is deducted; otherwise each remaining second
        // adds 1. For a reward of 500, timer 25 totals 525 and timer 7 totals 450 (500 / -10 =
        // -50).
        if (timer < 10)
        {
            timeBonus = levelReward[currentLevel] / -10;
            timeBonusText.color = Color.red;
            timeBonusText.text = "Detucted Amount: $" + timeBonus;
        }
        else
        {
            timeBonus = timer;
            timeBonusText.color = Color.green;
            timeBonusText.text = "Time Bonus: $" + timeBonus;
        }
        int totalReward = levelReward[currentLevel] + timeBonus;
        rewardText.text = "Mission Reward: $" + levelReward[currentLevel];
        totalRewardText.text = "Total Earnings: $" + totalReward;

        int totalCash = PlayerPrefs.GetInt("CashEarned");
        totalCash += totalReward;
        PlayerPrefs.SetInt("CashEarned", totalCash);

        // Holds the highest playable level index. It rises by one only when the level just won is
        // at or past that frontier, and it stops at 19.
        int levelsUnlocked = PlayerPrefs.GetInt("LevelsUnlocked");
        if (levelsUnlocked < 19)
        {
            if(currentLevel >= levelsUnlocked)
            {
                levelsUnlocked++;
                PlayerPrefs.SetInt("LevelsUnlocked", levelsUnlocked);
            }
        }
        // Invoke counts scaled time, so the panel appears 5 seconds after the win unless time is
        // paused.
        Invoke("DisplayMissionComplete", 5);
    }
    void DisplayMissionComplete()
    {
        missionCompletePanel.SetActive(true);
        ConsoliAds.Instance.ShowInterstitial(0);
    }
    public void MissionFail(int reason)
    {
        if (isGameOver || isMissionComplete) return;

        StopAllCoroutines();
        isGameOver = true;
        // A reason not named below keeps whatever the label already held.
        if (reason == 0)
        {
            missionFailReasonText.text = "Time's Up, hurry up next time.";
        }
        else if (reason == EnumClass.FailCause.Water)
        {
            missionFailReasonText.text = "You can't drive in the river.";
        }
        else if (reason == EnumClass.FailCause.Crash)
        {
            missionFailReasonText.text = "You crashed into another car.";
        }
        missionFailPanel.SetActive(true);
        gameplayPanel.SetActive(false);
        ConsoliAds.Instance.ShowInterstitial(0);

    }

    public void OnClickPause()
    {
        // Freezes physics and the scaled-time countdown until OnClickResume sets the scale back to
        // 1.
        Time.timeScale = 0;
        pausePanel.SetActive(true);
        ConsoliAds.Instance.ShowInterstitial(1);
    }

    public void OnClickResume()
    {
        Time.timeScale = 1;
        pausePanel.SetActive(false);
    }

    public void OnClickReplay()
    {
        Time.timeScale = 1;
        // Reloads with the unchanged gameData.currentLevel, so the same level replays.
        SceneManager.LoadScene("game");
    }

    public void OnClickHome()
    {
        // Time.timeScale is left as is here; MainMenu.Start resets it to 1.
        SceneManager.LoadScene("home");
        ConsoliAds.Instance.ShowInterstitial(2);
    }

    public void OnClickNext()
    {
        // Levels run 0 to 19, and Next after level 19 wraps to 0.
        if (currentLevel < 19)
        {
            currentLevel++;
        }
        else
        {
            currentLevel = 0;
        }
        gameData.currentLevel = currentLevel;
        SceneManager.LoadScene("game");
    }
    public void OnClickChangeBGClip()
    {
        SoundManager.instance.ChangeBGClip();
    }
    public void OnClickLights()
    {
        // The sprite is picked from the state before the toggle below, so lights that were on get
        // headLightOnSprite as they turn off.
        if (headLightLeft.activeSelf)
        {
            headlightButton.sprite = headLightOnSprite;
        }
        else
        {
            headlightButton.sprite = headLightOffSprite;
        }
        headLightLeft.SetActive(!headLightLeft.activeSelf);
        headLightRight.SetActive(!headLightRight.activeSelf);

    }
}
