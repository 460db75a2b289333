/*
 * Runs the vehicle garage: six vehicles sit under carHolder, which turns 60 degrees per index so
 * that the one being viewed faces front. currentCarTemp tracks the vehicle on display. currentCar
 * moves to it only when that vehicle is unlocked. Unlock flags come from PlayerPrefs keys "Bike"
 * plus the index, and cash comes from "CashEarned"; buying spends cash and writes both keys back.
 * Selecting copies the choice into the shared gameData, then loads the game scene in mode 0 or
 * opens level selection in any other mode.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class CarSelection : MonoBehaviour
{
    /// <summary>
    /// Shared asset that carries the mode, the prices and the chosen vehicle over to the game
    /// scene.
    /// </summary>
    public GameData gameData;
    public GameObject levelSelectionPanel;
    public GameObject mainPanel;
    public GameObject lockImage;
    public GameObject insufficentFundsPanel;
    public GameObject loadingPanel;
    public Transform carHolder;
    Transform currentCarTransform;
    public Text totalCashText, carPriceText;
    /// <summary>
    /// Six flags, one per child of carHolder. Index 0 is always unlocked, and the rest are rebuilt
    /// from PlayerPrefs in Start.
    /// </summary>
    public bool[] carsUnlocked;
    int totalCash;
    /// <summary>
    /// Keeps the last unlocked index viewed, so it can differ from currentCarTemp while a locked
    /// vehicle is on display.
    /// </summary>
    public int currentCar;
    public int currentCarTemp;
    public int cashEarned;
    /// <summary>
    /// Yaw goal for carHolder. The arrows move it by 60 degrees per step, and a direct pick sets it
    /// to index times -60.
    /// </summary>
    Quaternion targetRotation;

    void Start()
    {
        currentCar = 0;
        currentCarTemp = 0;
        // GetInt returns 0 for a missing key, so a first run starts with no cash.
        cashEarned = PlayerPrefs.GetInt("CashEarned");
        totalCashText.text = cashEarned.ToString();
        currentCarTransform = carHolder.GetChild(currentCarTemp);
        carsUnlocked = new bool[6];
        carsUnlocked[0] = true;
        // The loop starts at 1, so the first vehicle never needs a key. Any nonzero value counts
        // as unlocked, and OnClickBuyWeapon writes 1.
        for (int i = 1; i < carsUnlocked.Length; i++)
        {
            if (PlayerPrefs.GetInt("Bike" + i) == 0)
            {
                carsUnlocked[i] = false;
            }
            else
            {
                carsUnlocked[i] = true;
            }
        }
    }
    private void FixedUpdate()
    {
        // Turns at most 5 degrees per physics step, so one 60-degree move takes 12 fixed steps,
        // about 0.24 s at the default 0.02 s timestep.
        carHolder.rotation = Quaternion.RotateTowards(carHolder.rotation, targetRotation, 5);
    }
    public void OnClickSelect()
    {
        // Only an unlocked vehicle can be used. In that case currentCar equals currentCarTemp,
        // because every path that shows an unlocked vehicle sets it.
        if (carsUnlocked[currentCarTemp])
        {
            if (gameData.mode == 0)
            {
                SceneManager.LoadSceneAsync("game");
                loadingPanel.SetActive(true);
                gameData.currentCar = currentCar;
            }
            else
            {
                levelSelectionPanel.SetActive(true);
                gameObject.SetActive(false);
                gameData.currentCar = currentCar;
            }
        }
        else
        {
            // A locked vehicle is never used directly. The message says to buy it first when the
            // cash covers the price, and reports a shortfall otherwise.
            if (cashEarned >= gameData.carPrice[currentCarTemp])
            {
                insufficentFundsPanel.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "Please buy this Bike before using it";
            }
            else
            {
                insufficentFundsPanel.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "You didn't have sufficent funds to buy this item";
            }
            insufficentFundsPanel.SetActive(true);

        }
    }
    public void OnClickBack()
    {
        gameObject.SetActive(false);
        mainPanel.SetActive(true);
    }
    /// <summary>
    /// Jumps straight to index num and sets an absolute yaw. For example, num 3 gives -180 degrees,
    /// which matches three right-arrow steps from index 0.
    /// </summary>
    public void OnClickWeaponSelect(int num)
    {
        if (carsUnlocked[num])
        {
            lockImage.SetActive(false);
            carPriceText.transform.parent.gameObject.SetActive(false);
            currentCar = num;
        }
        else
        {
            lockImage.SetActive(true);
            carPriceText.transform.parent.gameObject.SetActive(true);
            carPriceText.text = gameData.carPrice[num].ToString();

        }
        currentCarTemp = num;
        currentCarTransform = carHolder.GetChild(currentCarTemp);
        Vector3 r = targetRotation.eulerAngles;
        r.y = num * -60;
        targetRotation.eulerAngles = r;
    }
    public void OnClickLeft()
    {
        // Bounds 0 and 5 match the six-entry carsUnlocked array.
        if (currentCarTemp == 0)
        {
            return;
        }
        currentCarTemp--;
        if (carsUnlocked[currentCarTemp])
        {
            lockImage.SetActive(false);
            carPriceText.transform.parent.gameObject.SetActive(false);
            currentCar = currentCarTemp;
        }
        else
        {
            lockImage.SetActive(true);
            carPriceText.transform.parent.gameObject.SetActive(true);
            carPriceText.text = gameData.carPrice[currentCarTemp].ToString();
        }
        currentCarTransform = carHolder.GetChild(currentCarTemp);

        Vector3 r = targetRotation.eulerAngles;
        r.y += 60;
        targetRotation.eulerAngles = r;
    }
    public void OnClickRight()
    {
        if (currentCarTemp == 5)
        {
            return;
        }
        currentCarTemp++;
        if (carsUnlocked[currentCarTemp])
        {
            lockImage.SetActive(false);
            carPriceText.transform.parent.gameObject.SetActive(false);
            currentCar = currentCarTemp;
        }
        else
        {
            lockImage.SetActive(true);
            carPriceText.transform.parent.gameObject.SetActive(true);
            carPriceText.text = gameData.carPrice[currentCarTemp].ToString();

        }
        currentCarTransform = carHolder.GetChild(currentCarTemp);
        Vector3 r = targetRotation.eulerAngles;
        r.y -= 60;
        targetRotation.eulerAngles = r;
    }
    /// <summary>
    /// For example, with 5000 cash and a price of 3000, 2000 is saved and the "Bike" key for this
    /// index is set to 1, so Start restores the unlock on the next visit.
    /// </summary>
    public void OnClickBuyWeapon()
    {
        if (cashEarned >= gameData.carPrice[currentCarTemp])
        {
            cashEarned -= gameData.carPrice[currentCarTemp];
            PlayerPrefs.SetInt("CashEarned", cashEarned);
            PlayerPrefs.SetInt("Bike" + currentCarTemp, 1);
            carsUnlocked[currentCarTemp] = true;
            gameData.currentCar = currentCarTemp;
            totalCashText.text = "Total Cash: " + cashEarned.ToString();
            lockImage.SetActive(false);
            carPriceText.transform.parent.gameObject.SetActive(false);
            currentCar = currentCarTemp;
        }
        else
        {
            insufficentFundsPanel.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "You didn't have sufficent funds to buy this item";
            insufficentFundsPanel.SetActive(true);
        }
    }
    public void OnClickCloseInsufficentFunds()
    {
        insufficentFundsPanel.SetActive(false);
    }
}
