/*
 * A failure message box set up by Init(canRetry). When the connection status is true, canRetry
 * chooses between a retry layout, which shows the close button and sets retry, and an
 * acknowledge-only layout; the texts follow LanguageManager's current language. When the status is
 * false, the close button is hidden and Update counts down from 10 while "Bg" is active,
 * confirming at zero. Confirming makes the retry call only if retry is set, then hides the box and
 * clears GlobalManager.isCloudSpeedUp. The close button does the same without the retry call.
 */
using UnityEngine;
using UnityEngine.UI;

public class CloudSpeedUPFail : MonoBehaviour {
    public MessageBoxManager message;
    public GameObject sureButton;
    public GameObject closeButton;
    //确认
    public Sprite sureNor;
    public Sprite sureHov;
    public Color sureNormalColor;
    public Color sureHoverColor;
    float closeTime = 10;
    /// <summary>
    /// Init resets this to false every time and sets it only in the connected canRetry branch. A
    /// box shown without retry therefore never makes the retry call, even if an earlier showing
    /// did.
    /// </summary>
    bool retry = false;
    public void Init(bool canRetry)
    {
        closeTime = 10.0f;
        retry = false;
        if (ValrevioVR_Plugins.GetValrevioConnectStatus(0))
        {
            if (canRetry)
            {
                retry = true;
                closeButton.SetActive(true);
                // Any language other than Chinese falls back to the English texts.
                if (LanguageManager.Instance.language == Language.Chinese)
                {
                    sureButton.transform.Find("Text").GetComponent<Text>().text = "重试";
                    transform.Find("Bg/Content").GetComponent<Text>().text = "NOLOVR加速路由器串流加速失败，请点击重试按钮重新加速。";
                }
                else
                {
                    sureButton.transform.Find("Text").GetComponent<Text>().text = "Retry";
                    transform.Find("Bg/Content").GetComponent<Text>().text = "VALREVIO VR Accelerator accelerates unsuccessfully. Please click the Retry button to accelerate again.";
                }
            }
            else
            {
                closeButton.SetActive(false);
                if (LanguageManager.Instance.language == Language.Chinese)
                {
                    sureButton.transform.Find("Text").GetComponent<Text>().text = "知道了";
                    transform.Find("Bg/Content").GetComponent<Text>().text = "自动重连Wi-Fi失败，需要手动进入设置重连Wi-Fi";
                }
                else
                {
                    sureButton.transform.Find("Text").GetComponent<Text>().text = "Got it";
                    transform.Find("Bg/Content").GetComponent<Text>().text = "Automatically reconnect to the Wi-Fi network failed. Please enter the settings to reconnect the Wi-Fi network manually.";
                }

            }
        }
        else
        {
            closeButton.SetActive(false);
            // Seeds the label to match the 10-second countdown that Update runs. The content text
            // keeps whatever it held before.
            sureButton.transform.Find("Text").GetComponent<Text>().text = "10s";
        }
    }

    private void Update()
    {
        if (!transform.Find("Bg").gameObject.activeSelf)
        {
            return;
        }
        //断线后倒计时关闭
        if (!ValrevioVR_Plugins.GetValrevioConnectStatus(0))
        {
            // The status is read every frame here, not only in Init. If it turns false after the
            // retry layout was shown, the countdown still runs, and the automatic confirm still
            // makes the retry call.
            closeTime = closeTime - Time.deltaTime;
            if (closeTime <= 0)
            {
                SureButtonClick(sureButton);
            }
            sureButton.transform.Find("Text").GetComponent<Text>().text = closeTime.ToString("#0") + "s";
        }
        
    }
    void Start()
    {
        EventTriggerListener.Get(sureButton.gameObject).onEnter = SureButtonEnter;
        EventTriggerListener.Get(sureButton.gameObject).onExit = SureButtonExit;
        EventTriggerListener.Get(sureButton.gameObject).onClick = SureButtonClick;

        EventTriggerListener.Get(closeButton.gameObject).onClick = CloseButtonClick;
    }
    public void SureButtonEnter(GameObject obj)
    {
        obj.GetComponent<Image>().sprite = sureHov;
        obj.transform.Find("Text").GetComponent<Text>().color = sureHoverColor;
    }
    public void SureButtonExit(GameObject obj)
    {
        obj.GetComponent<Image>().sprite = sureNor;
        obj.transform.Find("Text").GetComponent<Text>().color = sureNormalColor;
    }
    public void SureButtonClick(GameObject obj)
    {
        if(retry)
        {
            VALREVIOAndroidMethodManager.GetInstance().UnityQuestChangeChanelTryAgain();
        }
        message.HideMessageBox(this.gameObject);
        GlobalManager.isCloudSpeedUp = false;
    }
    public void CloseButtonEnter(GameObject obj)
    {
    }
    public void CloseButtonExit(GameObject obj)
    {
    }
    public void CloseButtonClick(GameObject obj)
    {
        message.HideMessageBox(this.gameObject);
        GlobalManager.isCloudSpeedUp = false;
    }
}
