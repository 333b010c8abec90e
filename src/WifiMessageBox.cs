/*
 * Shows a Wi-Fi notice when the device reports a 2.4G frequency, unless a no-more-reminder key is
 * already stored in PlayerPrefs. Awake wires the button handlers and reads the frequency once.
 * Update then, every frame, either hides the box, waits while the poor-network panel is active, or
 * shows it through messageBoxManager. When connection status 0 is true, the box offers two
 * buttons. Otherwise it counts down 10 seconds and closes itself. The no-more-reminder button
 * toggles a flag that is saved only when the acknowledge button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class WifiMessageBox : MonoBehaviour
{
    /// <summary>
    /// Countdown in seconds. It is reset to 10 every time the object is enabled.
    /// </summary>
    private float closeTime = 10f;
    public Button knowsButton;
    public Button nomoreReminderButton;
    public Text timeClose;
    public GameObject BG;
    public MessageBoxManager messageBoxManager;
    public Sprite nomoreReminderButtonNormal;
    public Sprite nomoreReminderButtonHighLighted;
    public Sprite nomoreReminderButtonPressed;
    public Sprite nomoreReminderButtonPressedHighLighted;
    /// <summary>
    /// Toggled by NomoreReminderClick. It is only stored when KnowsButtonClick runs.
    /// </summary>
    private bool isNomoreReminderButtonChecked = false;
    /// <summary>
    /// Set once in Awake, so later changes in Wi-Fi frequency are not re-read.
    /// </summary>
    private bool showThisMessageBox = false;
    public GameObject PoorNetworkStatusPanel;

    private void Awake()
    {
        EventTriggerListener.Get(knowsButton.gameObject).onEnter = KnowsButtonEnter;
        EventTriggerListener.Get(knowsButton.gameObject).onExit = KnowsButtonExit;
        EventTriggerListener.Get(knowsButton.gameObject).onClick = KnowsButtonClick;

        EventTriggerListener.Get(nomoreReminderButton.gameObject).onEnter = NomoreReminderButtonEnter;
        EventTriggerListener.Get(nomoreReminderButton.gameObject).onExit = NomoreReminderButtonExit;
        EventTriggerListener.Get(nomoreReminderButton.gameObject).onClick = NomoreReminderClick;

        if (VALREVIOAndroidMethodManager.GetInstance().UnityGetWifiFrequency() == "2.4G")
        {
            showThisMessageBox = true;
        }
    }

    private void OnEnable()
    {
        closeTime = 10f;
        // Resets the acknowledge label to its non-hover blue, the same colour KnowsButtonExit
        // sets.
        knowsButton.gameObject.transform.Find("Text").GetComponent<Text>().color = new Color(0.019f, 0.475f, 1f, 1f);
    }

    private void Update()
    {
        // Deactivating this object stops further Update calls, so the box stays hidden until it is
        // enabled again.
        if ((PlayerPrefs.HasKey("VALREVIO_HOME_WIFI_MESSAGEBOX_REMIND")) || !showThisMessageBox)
        {
            BG.SetActive(false);
            gameObject.SetActive(false);
            return;
        }
        // While that panel is active, nothing is shown and the countdown does not advance.
        if (PoorNetworkStatusPanel.activeSelf)
        {
            return;
        }
        if (ValrevioVR_Plugins.GetValrevioConnectStatus(0))
        {
            // ShowMessageBox is called every frame in both branches, not just once.
            messageBoxManager.ShowMessageBox(gameObject);
            timeClose.gameObject.SetActive(false);
            knowsButton.gameObject.SetActive(true);
            nomoreReminderButton.gameObject.SetActive(true);
        }
        else
        {  
            messageBoxManager.ShowMessageBox(gameObject);
            timeClose.gameObject.SetActive(true);
            if(LanguageManager.Instance.language == Language.English) {
                // The "#0" format rounds to a whole number. For example, 9.6 shows as 10.
                timeClose.text = "Shutdown in " + closeTime.ToString("#0") + " seconds";
            } else {
                timeClose.text = closeTime.ToString("#0") + "秒后关闭";
            }
            // The decrement comes after the text, so the first frame reads 10.
            closeTime -= Time.deltaTime;
            knowsButton.gameObject.SetActive(false);
            nomoreReminderButton.gameObject.SetActive(false);
            // Closes after about 10 seconds of frames with the connection status false.
            if (closeTime < 0f)
            {
                gameObject.SetActive(false);
                messageBoxManager.HideMessageBox(gameObject);
            }
        }
    }

    public void KnowsButtonEnter(GameObject obj)
    {
        obj.transform.Find("Text").GetComponent<Text>().color = Color.white;
    }

    public void KnowsButtonClick(GameObject obj)
    {
        // The key is written only once. Once it exists, Update hides the box on every later
        // enable.
        if (isNomoreReminderButtonChecked && (!PlayerPrefs.HasKey("VALREVIO_HOME_WIFI_MESSAGEBOX_REMIND")))
        {
            PlayerPrefs.SetString("VALREVIO_HOME_WIFI_MESSAGEBOX_REMIND", "TRUE");
        }
        gameObject.SetActive(false);
        messageBoxManager.HideMessageBox(gameObject);
    }

    public void KnowsButtonExit(GameObject obj)
    {
        obj.transform.Find("Text").GetComponent<Text>().color = new Color(0.019f, 0.475f, 1f, 1f);
    }

    /// <summary>
    /// The hover sprite is chosen to match the checked state.
    /// </summary>
    public void NomoreReminderButtonEnter(GameObject obj)
    {
        obj.transform.Find("Text").GetComponent<Text>().color = new Color(0.019f, 0.475f, 1f, 1f);
        if (isNomoreReminderButtonChecked)
        {
            obj.transform.GetComponent<Image>().sprite = nomoreReminderButtonPressedHighLighted;
        }
        else
        {
            obj.transform.GetComponent<Image>().sprite = nomoreReminderButtonHighLighted;
        }
    }

    public void NomoreReminderButtonExit(GameObject obj)
    {
        obj.transform.Find("Text").GetComponent<Text>().color = new Color(0.4f, 0.4f, 0.4f, 1f);
        if (isNomoreReminderButtonChecked)
        {
            obj.transform.GetComponent<Image>().sprite = nomoreReminderButtonPressed;
        }
        else
        {
            obj.transform.GetComponent<Image>().sprite = nomoreReminderButtonNormal;
        }
    }

    /// <summary>
    /// After toggling, the highlighted variant is shown because the pointer is still over the
    /// button.
    /// </summary>
    public void NomoreReminderClick(GameObject obj)
    {
        isNomoreReminderButtonChecked = !isNomoreReminderButtonChecked;
        if (isNomoreReminderButtonChecked)
        {
            obj.transform.GetComponent<Image>().sprite = nomoreReminderButtonPressedHighLighted;
        }
        else
        {
            obj.transform.GetComponent<Image>().sprite = nomoreReminderButtonHighLighted;
        }
    }
}
