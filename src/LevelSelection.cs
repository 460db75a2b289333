/*
 * Locks level buttons past the saved "LevelsUnlocked" index. A click stores the chosen level in
 * gameData, then loads the game scene asynchronously behind a loading panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class LevelSelection : MonoBehaviour
{
    public GameData gameData;
    public GameObject modePanel;
    public GameObject loadingPanel;
    public Button[] levelButtons;

    void Start()
    {
        // GetInt returns 0 when the key is missing, so on a first run only button 0 stays usable.
        int level = PlayerPrefs.GetInt("LevelsUnlocked");
        for (int i = 0; i < levelButtons.Length; i++)
        {
            // A locked button is disabled, its child 0 is hidden and its child 1 is shown.
            if (i > level)
            {
                levelButtons[i].interactable = false;
                levelButtons[i].transform.GetChild(0).gameObject.SetActive(false);
                levelButtons[i].transform.GetChild(1).gameObject.SetActive(true);
            }
        }
    }
       public void OnClickLevel(int level)
    {
        // GameController.Awake reads this value in the game scene.
        gameData.currentLevel = level;
        StartCoroutine(LoadScene());
    }
    public void OnClickBack()
    {
        gameObject.SetActive(false);
        modePanel.SetActive(true);
    }

    IEnumerator LoadScene()
    {
        loadingPanel.SetActive(true);
        AsyncOperation async = SceneManager.LoadSceneAsync("game");
        // Waits frame by frame, keeping the loading panel up until the scene swap.
        while (!async.isDone)
        {
            yield return null;
        }
    }
}
