/*
 * Runs the home screen. Start resets time, restores the sound and control choices, and sets up
 * ads, either from stored consent or by showing the privacy popup first. Play opens the mode
 * panel, where mode 0 loads the game scene at once and other modes open level selection. Control
 * choices are saved under "Control" as 0, 1 or 2 and pushed into the RCC_Settings steering flags.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class MainMenu : MonoBehaviour
{
    public GameData gameData;
    public GameObject settingsPanel;
    public GameObject exitPanel;
    public GameObject bikeSelectionPanel;
    public GameObject levelSelectionPanel;
    public GameObject loadingPanel;
    public GameObject modePanel;

    public GameObject privacyPopup;

    public GameObject soundOnButton;
    public GameObject soundOffButton;

    public Image steeringImage;
    public Image tiltImage;
    public Image buttonsImage;

    private void Start()
    {
        // The game scene can leave timeScale at 0 through pause followed by Home, so it is reset
        // here.
        Time.timeScale = 1;
        if(gameData.sound)
        {
            OnClickSoundOn();
        }
        else
        {
            OnClickSoundOff();
        }

        // A missing key reads as 0, so buttons are the default; values outside 0 to 2 leave the
        // images and flags untouched.
        if(PlayerPrefs.GetInt("Control")==0)
        {
            OnClickButtons();
        }
        else if(PlayerPrefs.GetInt("Control") == 1)
        {
            OnClickTilt();
        }
        else if (PlayerPrefs.GetInt("Control") == 2)
        {
            OnClickSterring();
        }

        // HasKey tells a player never asked apart from an answer of 0. Ads are set up at once only
        // when an answer is stored; otherwise SetUserConsent does it after the popup.
        if (PlayerPrefs.HasKey("UserConsent"))
        {
            int consent = PlayerPrefs.GetInt("UserConsent");
            if(consent==0)
            {
                ConsoliAds.Instance.initialize(true);
            }
            else
            {
                ConsoliAds.Instance.initialize(false);
            }
        }
        else
        {
            privacyPopup.SetActive(true);
        }
    }


    public void OnClickPlay()
    {
        modePanel.SetActive(true);
        gameObject.SetActive(false);
        ConsoliAds.Instance.ShowInterstitial(2);

    }

    public void OnClickSettings()
    {
        settingsPanel.SetActive(true);
    }
    public void OnClickMoreApps()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Games");
    }
    public void OnClickRateUs()
    {
        Application.OpenURL("market://details?id="+Application.identifier);
    }
    public void OnClickSoundOn()
    {
        // Shows the opposite button and sets the global listener volume. The flag lives on the
        // shared gameData asset, so it carries across scenes.
        soundOffButton.SetActive(true);
        soundOnButton.SetActive(false);
        gameData.sound = true;
        AudioListener.volume = 1;
    }
    public void OnClickSoundOff()
    {
        soundOffButton.SetActive(false);
        soundOnButton.SetActive(true);
        gameData.sound = false;
        AudioListener.volume = 0;
    }
    public void OnClickSettingsBack()
    {
        settingsPanel.SetActive(false);
    }
    public void OnClickModeBack()
    {
        modePanel.SetActive(false);
        gameObject.SetActive(true);
        ConsoliAds.Instance.ShowInterstitial(2);
    }
    public void OnClickExit()
    {
        exitPanel.SetActive(true);
    }
    public void OnClickExitYes()
    {
        Application.Quit();
    }
    public void OnClickExitNo()
    {
        exitPanel.SetActive(false);
    }
    

    /// <summary>
    /// Mode is stored before either branch, so GameController and CarSelection both see it.
    /// </summary>
    public void OnClickModeSelection(int i)
    {
        gameData.mode = i;
        if (i == 0)
        {
            SceneManager.LoadSceneAsync("game");
            loadingPanel.SetActive(true);
        }
        else
        {
            levelSelectionPanel.SetActive(true);
            modePanel.SetActive(false);
        }
    }

    public void OnClickButtons()
    {
        // The chosen control's image turns white and the others grey; the same pattern repeats in
        // OnClickTilt and OnClickSterring.
        steeringImage.color = Color.grey;
        buttonsImage.color = Color.white;
        tiltImage.color = Color.grey;
        PlayerPrefs.SetInt("Control", 0);
        RCC_Settings.Instance.useAccelerometerForSteering = false;
        RCC_Settings.Instance.useSteeringWheelForSteering = false;

    }
    public void OnClickTilt()
    {
        steeringImage.color = Color.grey;
        buttonsImage.color = Color.grey;
        tiltImage.color = Color.white;
        PlayerPrefs.SetInt("Control", 1);
        RCC_Settings.Instance.useAccelerometerForSteering = true;
        RCC_Settings.Instance.useSteeringWheelForSteering = false;
    }
    public void OnClickSterring()
    {
        steeringImage.color = Color.white;
        buttonsImage.color = Color.grey;
        tiltImage.color = Color.grey;
        PlayerPrefs.SetInt("Control", 2);
        RCC_Settings.Instance.useAccelerometerForSteering = false;
        RCC_Settings.Instance.useSteeringWheelForSteering = true;
    }


    public void SetUserConsent(int consent)
    {
        PlayerPrefs.SetInt("UserConsent", consent);
        // Uses the same mapping as Start, passing true for a stored 0. The popup is then hidden,
        // and because the key now exists Start will not show it again.
        if (consent == 0)
        {
            ConsoliAds.Instance.initialize(true);
        }
        else
        {
            ConsoliAds.Instance.initialize(false);
        }
        privacyPopup.SetActive(false);
    }
}
