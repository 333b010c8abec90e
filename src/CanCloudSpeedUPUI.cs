/*
 * A confirmation message box whose layout follows a connection status query: while the status is
 * true it shows a confirm button plus a "don't show again" toggle, and while it is false it shows
 * a countdown button that triggers the confirm action itself after about ten seconds. Start wires
 * the hover, exit and click handlers through EventTriggerListener. Init resets the countdown and
 * sets the first layout, then Update re-checks the status each frame while the "Bg" child is
 * active. Confirming writes "TRUE" under the PlayerPrefs key "RememberCloudSpeedUp" only if the
 * toggle is on, then asks the MessageBoxManager to hide this object.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 可以切换线路UI：一定会有文案提示WiFi会切换，会用到此UI
/// </summary>
public class CanCloudSpeedUPUI : MonoBehaviour {
    public MessageBoxManager message;
    public GameObject sureButton;
    public GameObject checkButton;
    public GameObject sureButtonTime;
    //确认
    public Sprite sureNor;
    public Sprite sureHov;
    public Color sureNormalColor;
    public Color sureHoverColor;
    //不再提示
    public Sprite checkNor;
    public Sprite checkHov;
    public Sprite checkSelect;
    public Color checkNormalColor;
    public Color checkHoverColor;
    public GameObject checkGobj;
    /// <summary>
    /// Toggle state flipped by CheckButtonClick. The hover handlers read it to pick the sprite, and
    /// SureButtonClick reads it to decide whether to save the choice. Init does not reset it, so it
    /// carries over between showings of the same instance.
    /// </summary>
    bool check = false;
    void Start()
    {
        EventTriggerListener.Get(sureButton.gameObject).onEnter = SureButtonEnter;
        EventTriggerListener.Get(sureButton.gameObject).onExit = SureButtonExit;
        EventTriggerListener.Get(sureButton.gameObject).onClick = SureButtonClick;

        EventTriggerListener.Get(checkButton.gameObject).onEnter = CheckButtonEnter;
        EventTriggerListener.Get(checkButton.gameObject).onExit = CheckButtonExit;
        EventTriggerListener.Get(checkButton.gameObject).onClick = CheckButtonClick;
    }
    /// <summary>
    /// Seconds left before the automatic confirm. Init sets it back to 10, and Update counts it
    /// down only while the status is false.
    /// </summary>
    float closeTime=10;
    public void Init()
    {
        closeTime = 10.0f;
        if (ValrevioVR_Plugins.GetValrevioConnectStatus(0))
        {
            sureButton.SetActive(true);
            checkGobj.SetActive(true);
            sureButtonTime.SetActive(false);
        }
        else
        {
            sureButton.SetActive(false);
            checkGobj.SetActive(false);
            sureButtonTime.SetActive(true);
        }
    }
    private void Update()
    {
        if (!transform.Find("Bg").gameObject.activeSelf)
        {
            return;
        }
        if (ValrevioVR_Plugins.GetValrevioConnectStatus(0))
        {
            sureButton.SetActive(true);
            checkGobj.SetActive(true);
            sureButtonTime.SetActive(false);
        }
        else
        {
            sureButton.SetActive(false);
            checkGobj.SetActive(false);
            sureButtonTime.SetActive(true);
            // Example: at 60 fps deltaTime is about 0.0167, so 10 seconds run out after about 600
            // frames. The "#0" label format rounds, so 9.6 displays as "10s".
            closeTime = closeTime - Time.deltaTime;
            if (closeTime <= 0)
            {
                // The sureButton argument only satisfies the handler signature; SureButtonClick
                // does not read it.
                SureButtonClick(sureButton);
            }
            sureButtonTime.transform.Find("Text").GetComponent<Text>().text = closeTime.ToString("#0") + "s";
        }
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
        if (check)
        {
            PlayerPrefs.SetString("RememberCloudSpeedUp", "TRUE");
        }
        message.HideMessageBox(this.gameObject);
    }
    public void CheckButtonEnter(GameObject obj)
    {
        // While checked, hovering keeps the selected sprite; otherwise it shows the hover sprite.
        // The text takes the hover color in both cases.
        if (check)
        {
            obj.transform.Find("Image").GetComponent<Image>().sprite = checkSelect;
            obj.transform.Find("Text").GetComponent<Text>().color = checkHoverColor;
        }
        else
        {
            obj.transform.Find("Image").GetComponent<Image>().sprite = checkHov;
            obj.transform.Find("Text").GetComponent<Text>().color = checkHoverColor;
        }

    }
    public void CheckButtonExit(GameObject obj)
    {
        if (check)
        {
            obj.transform.Find("Image").GetComponent<Image>().sprite = checkSelect;
            obj.transform.Find("Text").GetComponent<Text>().color = checkNormalColor;
        }
        else
        {
            obj.transform.Find("Image").GetComponent<Image>().sprite = checkNor;
            obj.transform.Find("Text").GetComponent<Text>().color = checkNormalColor;
        }
    }
    public void CheckButtonClick(GameObject obj)
    {
        // When the toggle is switched off, the hover sprite is shown instead of checkNor, and
        // CheckButtonExit restores checkNor later.
        check = !check;
        if (check)
        {
            obj.transform.Find("Image").GetComponent<Image>().sprite = checkSelect;
        }
        else
        {
            obj.transform.Find("Image").GetComponent<Image>().sprite = checkHov;
        }
    }
}
