/*
 * Update does nothing while the panel's Bg child is hidden. While it shows and controller 0
 * reports no connection, Update counts closeTime down and, at zero, takes the same path as a
 * sure-button click. That path hides the box through the MessageBoxManager and clears
 * GlobalManager.isCloudSpeedUp. Start attaches enter, exit and click handlers that swap the sure
 * button's sprite and text colour.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 加速成功UI: closed by its sure button, or by itself 10 seconds after controller 0 disconnects.
/// </summary>
public class CloudSpeedUPSuccess : MonoBehaviour {
    public MessageBoxManager message;
    public GameObject sureButton;
    //确认
    public Sprite sureNor;
    public Sprite sureHov;
    public Color sureNormalColor;
    public Color sureHoverColor;
    float closeTime = 10;

    /// <summary>
    /// closeTime only ever counts down, so Init is the only way to set it back to 10 for a later
    /// showing.
    /// </summary>
    public void Init()
    {
        closeTime = 10.0f;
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
            closeTime = closeTime - Time.deltaTime;
            if (closeTime <= 0)
            {
                SureButtonClick(sureButton);
            }
            // "#0" rounds to whole seconds, so 9.4 seconds left shows 9s. While connected, the
            // label keeps whatever it last showed.
            sureButton.transform.Find("Text").GetComponent<Text>().text = closeTime.ToString("#0") + "s";
        }
    }
    void Start()
    {
        EventTriggerListener.Get(sureButton.gameObject).onEnter = SureButtonEnter;
        EventTriggerListener.Get(sureButton.gameObject).onExit = SureButtonExit;
        EventTriggerListener.Get(sureButton.gameObject).onClick = SureButtonClick;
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
        message.HideMessageBox(this.gameObject);
        // The speed-up is over.
        GlobalManager.isCloudSpeedUp = false;
    }
}
