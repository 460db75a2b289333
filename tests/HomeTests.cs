/*
 * Checks the start menu: the consent prompt, sound and steering settings, menu routes, mode
 * selection, level locks, and browsing and buying vehicles. Each test begins with Start, which
 * clears PlayerPrefs. A later Start(firstStart: false) keeps them, so what one run saves is read
 * back by the next start. Printed keeps collecting across starts within a test, so any count over
 * it includes every start so far.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HomeTests : Play
{
    [Fact]
    public void ConsentIsAskedOnceAndItsAnswerInitializesAdsOnLaterStarts()
    {
        Start();
        Assert.True(Shown("Privacy"));
        // Answer 0 grants consent and answer 1 withholds it, as the printed initialize lines show.
        Do("click MainMenu SetUserConsent 0");
        Assert.Contains("initialize, user consent True", Printed);
        Assert.False(Shown("Privacy"));

        Start(firstStart: false);
        Assert.False(Shown("Privacy"));
        // The number of split pieces minus one counts the occurrences. One comes from answering,
        // and one from the restart, which initializes from the saved answer without asking again.
        Assert.Equal(2, Printed.Split("user consent True").Length - 1);
        Do("click MainMenu SetUserConsent 1");
        Start(firstStart: false);
        Assert.Contains("user consent False", Printed);
    }
}

public class MenuTests : Play
{
    [Fact]
    public void SettingsSwitchSoundAndControlsAndTheNextStartReappliesThem()
    {
        Start();
        // Each sound button hides itself and shows the other, so after Sound Off only SoundOn is
        // shown and the volume is 0.
        Do("click MainMenu OnClickSettings", "click MainMenu OnClickSoundOff");
        Assert.Equal(0, AudioListener.volume);
        Assert.True(Shown("SoundOn"));
        Assert.False(Shown("SoundOff"));
        Do("click MainMenu OnClickSoundOn");
        Assert.Equal(1, AudioListener.volume);
        Assert.True(Shown("SoundOff"));
        // The chosen steering option turns white, the other turns grey, and the matching RCC
        // setting is switched on.
        Do("click MainMenu OnClickTilt");
        Assert.Equal(Color.white, Get<Image>("Tilt").color);
        Assert.Equal(Color.grey, Get<Image>("Buttons").color);
        Assert.True(RCC_Settings.Instance.useAccelerometerForSteering);
        Do("click MainMenu OnClickSterring", "click MainMenu OnClickSoundOff", "click MainMenu OnClickSettingsBack");
        Assert.False(Shown("Settings"));

        // A trip to the game and back home keeps the volume at 0. The restart below then has to
        // reapply the saved steering choice: white Steering, grey Tilt.
        Do("click MainMenu OnClickModeSelection 0", "wait 0.1", "click GameController OnClickHome", "wait 0.1");
        Assert.Equal(0, AudioListener.volume);
        Start(firstStart: false);
        Assert.Equal(Color.white, Get<Image>("Steering").color);
        Assert.Equal(Color.grey, Get<Image>("Tilt").color);
        Assert.True(RCC_Settings.Instance.useSteeringWheelForSteering);
        Assert.False(RCC_Settings.Instance.useAccelerometerForSteering);
    }

    [Fact]
    public void MenuRoutesOpenPanelsLinksAndQuit()
    {
        Start();
        // Play prints "interstitial 2" as it swaps the main menu for the mode panel.
        Do("click MainMenu OnClickPlay");
        Assert.True(Shown("Modes"));
        Assert.False(Shown("MainMenu"));
        Assert.Contains("interstitial 2", Printed);
        Do("click MainMenu OnClickModeBack", "click MainMenu OnClickExit");
        Assert.True(Shown("MainMenu"));
        Assert.False(Shown("Modes"));
        Assert.True(Shown("Exit"));
        Do("click MainMenu OnClickExitNo", "click MainMenu OnClickMoreApps", "click MainMenu OnClickRateUs");
        Assert.False(Shown("Exit"));
        Assert.Contains("OpenURL https://", Printed);
        // Rate Us builds its market link from the app identifier, and More Apps prints its own
        // OpenURL.
        Assert.Contains("OpenURL market://details?id=" + Application.identifier, Printed);
        Do("click MainMenu OnClickExitYes");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void ModeSelectionLoadsFreeDriveOrOpensLevels()
    {
        Start();
        // Mode 1 shows the level list at once; mode 0 shows Loading and needs the 0.1 second wait
        // before the game controller appears.
        Do("click MainMenu OnClickModeSelection 1");
        Assert.True(Shown("Levels"));
        Assert.Equal(1, Host.gameData.mode);
        Do("click MainMenu OnClickModeSelection 0");
        Assert.True(Shown("Loading"));
        Do("wait 0.1");
        Assert.Equal(0, Host.gameData.mode);
        Assert.True(Shown("GameController"));
    }

    [Fact]
    public void LevelsAboveTheSavedOneAreLockedAndAnOpenOneLoadsTheGame()
    {
        Start();
        // With 2 saved, level indexes 0 to 2 are open, so button Level3 works and Level4 is
        // locked, with its first child hidden and its second shown.
        PlayerPrefs.SetInt("LevelsUnlocked", 2);
        Do("click MainMenu OnClickModeSelection 1", "wait 0.1");
        Assert.True(Get<Button>("Level3").interactable);
        Assert.False(Get<Button>("Level4").interactable);
        Assert.False(Find("Level4").transform.GetChild(0).gameObject.activeSelf);
        Assert.True(Find("Level4").transform.GetChild(1).gameObject.activeSelf);
        Do("click Levels OnClickBack");
        Assert.True(Shown("Modes"));
        // Picking level 2 stores it as currentLevel and loads the matching Level3(Clone).
        Do("click Levels OnClickLevel 2");
        Assert.True(Shown("Loading"));
        Do("wait 0.1");
        Assert.Equal(2, Host.gameData.currentLevel);
        Assert.True(Shown("Level3(Clone)"));
    }
}

public class VehicleTests : Play
{
    /// <summary>
    /// eulerAngles.y lies between 0 and 360, so a turn of -60 degrees reads 300.
    /// </summary>
    static float Turned => Find("CarHolder").transform.rotation.eulerAngles.y;

    [Fact]
    public void BrowsingShowsLocksAndPricesAndTurnsTheDisplayUpToTheEnds()
    {
        Start();
        // Vehicle index i turns the display to -60 × i degrees: index 1 reads 300, index 5 reads
        // 60 and index 4 reads 120. Left at index 0 and Right at index 5 do not turn it further.
        Do("click Vehicles SetActive true", "wait 0.1", "click Vehicles OnClickLeft", "wait 0.5");
        Assert.Equal(0, Turned);
        Assert.False(Shown("Lock"));
        Do("click Vehicles OnClickRight", "wait 0.5");
        Assert.Equal(300, Turned);
        Assert.True(Shown("Lock"));
        // Index 1 is locked at 1000 and index 5 at 5000, while index 0 shows neither a lock nor a
        // price tag.
        Assert.Equal("1000", Get<Text>("Price").text);
        Do("click Vehicles OnClickWeaponSelect 5", "click Vehicles OnClickRight", "wait 1");
        Assert.Equal(60, Turned);
        Assert.Equal("5000", Get<Text>("Price").text);
        Do("click Vehicles OnClickLeft", "wait 1");
        Assert.Equal(120, Turned);
        Do("click Vehicles OnClickWeaponSelect 0");
        Assert.False(Shown("Lock"));
        Assert.False(Shown("PriceTag"));
        Do("click Vehicles OnClickBack");
        Assert.True(Shown("MainMenu"));
    }

    [Fact]
    public void BuyingNeedsEnoughCashAndKeepsTheVehicleUnlockedAfterARestart()
    {
        Start();
        PlayerPrefs.SetInt("CashEarned", 2500);
        Do("click Vehicles SetActive true", "wait 0.1");
        Assert.Equal("2500", Get<Text>("Cash").text);
        // Selecting a locked vehicle only shows a message; buying without enough cash opens the
        // Funds panel and takes no cash.
        Do("click Vehicles OnClickWeaponSelect 3", "click Vehicles OnClickSelect");
        Assert.Equal("You didn't have sufficent funds to buy this item", Get<Text>("Message").text);
        Do("click Vehicles OnClickCloseInsufficentFunds", "click Vehicles OnClickBuyWeapon");
        Assert.True(Shown("Funds"));
        Assert.Equal(2500, PlayerPrefs.GetInt("CashEarned"));
        Do("click Vehicles OnClickCloseInsufficentFunds", "click Vehicles OnClickWeaponSelect 2", "click Vehicles OnClickSelect");
        Assert.Equal("Please buy this Bike before using it", Get<Text>("Message").text);
        Do("click Vehicles OnClickCloseInsufficentFunds", "click Vehicles OnClickBuyWeapon");
        Assert.False(Shown("Funds"));
        Assert.False(Shown("Lock"));
        // Buying index 2 cost 2000 of the 2500, leaving 500, and unlocked it.
        Assert.Equal(500, PlayerPrefs.GetInt("CashEarned"));

        // The restart keeps prefs, so index 2 is still unlocked; in mode 1, Select opens the level
        // list and stores the car.
        Start(firstStart: false);
        Host.gameData.mode = 1;
        Do("click Vehicles SetActive true", "wait 0.1", "click Vehicles OnClickWeaponSelect 2");
        Assert.False(Shown("Lock"));
        Do("click Vehicles OnClickSelect");
        Assert.True(Shown("Levels"));
        Assert.Equal(2, Host.gameData.currentCar);
        Host.gameData.mode = 0;
        Host.gameData.currentCar = 0;
        // Select stores 2 again even though currentCar was reset to 0, and in mode 0 it loads the
        // game after the short wait.
        Do("click Vehicles SetActive true", "click Vehicles OnClickSelect", "wait 0.1");
        Assert.Equal(2, Host.gameData.currentCar);
        Assert.True(Shown("GameController"));
    }
}
