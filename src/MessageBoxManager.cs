/*
 * Shows and hides modal panels in response to VALREVIO_Events events, with Awake keeping a single
 * MessageBoxManager alive. A panel is visible when its child named Bg or BG is active.
 * ShowMessageBox and HideMessageBox switch that child and keep panelList, the panels opened
 * through them, so the shared masks and the canvas raycaster switch happen when the first panel
 * opens and the last one closes. The cloud speed-up handlers swap among four related panels, and
 * they and the Wi-Fi box stand aside while the poor-network panel is showing. Toast events only
 * set flags that Update turns into text on the next frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class MessageBoxManager : MonoBehaviour
{
    /// <summary>
    /// Objects switched on together while a message box is open; if the list is empty, ShowMasks
    /// and HideMasks also leave the canvas raycasters untouched.
    /// </summary>
    public List<GameObject> masks = new List<GameObject>();
    public GameObject ExitToast;
    bool showExitToast;
    bool showUpgradeToast;
    public GameObject wifiMessageBox;
    bool showWifiMessageBox;
    bool hideWifiMessageBox;
    /// <summary>
    /// Panels opened through ShowMessageBox or ShowMessageBoxAndArgs and not yet hidden through
    /// HideMessageBox; its count decides when the masks switch, so a panel toggled by other code is
    /// not counted.
    /// </summary>
    private List<GameObject> panelList = new List<GameObject>();

    public ValrevioVR_GraphicRaycaster CanvasUserGuide;
    public ValrevioVR_GraphicRaycaster CanvasLeft;
    public ValrevioVR_GraphicRaycaster CanvasMiddle;
    public ValrevioVR_GraphicRaycaster CanvasMessagebox;
    public ValrevioVR_GraphicRaycaster CanvasRight;
    public GameObject CanCloudSpeedUPUI;
    public GameObject CloudSpeedUPUI;
    public GameObject CloudSpeedUPSuccess;
    public GameObject CloudSpeedUPFail;
    public GameObject PoorNetworkStatusPanel;
    public GameObject FirmwareUpgradePromptPanel;
    public GameObject FirmwareUpgradeLowPowerPromptPanel;
    public GameObject ExitLancherPanel;
    public GameObject PcShouldUpdatePanel;
    public GameObject FireWallMsgPanel;
    public Text FireWallMsgPanelContent;

    public static MessageBoxManager Instance;
    /// <summary>
    /// Keeps the first instance in Instance and destroys the game object of any later copy. When
    /// the content Text was not assigned in the inspector it is looked up by object name, and
    /// GameObject.Find only finds active objects.
    /// </summary>
    void Awake()
    {
        if (MessageBoxManager.Instance == null)
            MessageBoxManager.Instance = this;
        else
            Destroy(this.gameObject);
        if (FireWallMsgPanelContent == null)
        {
            FireWallMsgPanelContent = GameObject.Find("FireWallMsgPanelContent").GetComponent<Text>();
        }
    }
    void Start()
    {
    }

    /// <summary>
    /// Subscribes the same ten handlers that OnDisable removes, so events reach this object only
    /// while it is enabled; both lists must change together when an event is added.
    /// </summary>
    private void OnEnable()
    {
        VALREVIO_Events.Listen(VALREVIO_Events.EventsType.UpgradeToastEvent, UpgradeToastEvent);
        VALREVIO_Events.Listen(VALREVIO_Events.EventsType.ExitNOLOHOME, ExitToastEvent);
        VALREVIO_Events.Listen(VALREVIO_Events.EventsType.ShowWifiMessageBox, ShowWifiMessageBox);
        VALREVIO_Events.Listen(VALREVIO_Events.EventsType.HideWifiMessageBox, HideWifiMessageBox);
        VALREVIO_Events.Listen(VALREVIO_Events.EventsType.ShowCloudSpeedup, ShowCloudSpeedup);
        VALREVIO_Events.Listen(VALREVIO_Events.EventsType.CloudSpeedupDoing, CloudSpeedupDoing);
        VALREVIO_Events.Listen(VALREVIO_Events.EventsType.CloudSpeedupSuccess, CloudSpeedupSuccess);
        VALREVIO_Events.Listen(VALREVIO_Events.EventsType.CloudSpeedupFail, CloudSpeedupFail);
        VALREVIO_Events.Listen(VALREVIO_Events.EventsType.PoorNetworkStatus, PoorNetworkStatus);
        VALREVIO_Events.Listen(VALREVIO_Events.EventsType.AndroidFireWallMsg, FireWallMsg);
    }

    private void OnDisable()
    {
        VALREVIO_Events.Remove(VALREVIO_Events.EventsType.UpgradeToastEvent, UpgradeToastEvent);
        VALREVIO_Events.Remove(VALREVIO_Events.EventsType.ExitNOLOHOME, ExitToastEvent);
        VALREVIO_Events.Remove(VALREVIO_Events.EventsType.ShowWifiMessageBox, ShowWifiMessageBox);
        VALREVIO_Events.Remove(VALREVIO_Events.EventsType.HideWifiMessageBox, HideWifiMessageBox);
        VALREVIO_Events.Remove(VALREVIO_Events.EventsType.ShowCloudSpeedup, ShowCloudSpeedup);
        VALREVIO_Events.Remove(VALREVIO_Events.EventsType.CloudSpeedupDoing, CloudSpeedupDoing);
        VALREVIO_Events.Remove(VALREVIO_Events.EventsType.CloudSpeedupSuccess, CloudSpeedupSuccess);
        VALREVIO_Events.Remove(VALREVIO_Events.EventsType.CloudSpeedupFail, CloudSpeedupFail);
        VALREVIO_Events.Remove(VALREVIO_Events.EventsType.PoorNetworkStatus, PoorNetworkStatus);
        VALREVIO_Events.Remove(VALREVIO_Events.EventsType.AndroidFireWallMsg, FireWallMsg);
    }

    /// <summary>
    /// Handlers only set flags and the visible change happens here. Both toasts write to the same
    /// ExitToast Text, so if both flags are set in one frame the upgrade text is written second and
    /// is the one that shows.
    /// </summary>
    void Update()
    {
        if (showExitToast)
        {
            showExitToast = false;
            ExitToast.GetComponent<Text>().text = "再按一次返回将退出NOLO HOME";
            ExitToast.SetActive(true);
        }

        if (showUpgradeToast)
        {
            showUpgradeToast = false;
            ExitToast.GetComponent<Text>().text = "正在进行固件升级，请在升级完成前不要退出当前界面...";
            ExitToast.SetActive(true);
        }
    }

    /// <summary>
    /// Turns on each mask, disables the left, middle and right raycasters and enables the
    /// message-box one, so pointer rays hit only the message-box canvas.
    /// </summary>
    private void ShowMasks()
    {
        Debug.Log("devuser.ShowMasks....................." + masks.Count);
        if (masks.Count > 0)
        {
            for (int i = 0; i < masks.Count; i++)
            {
                masks[i].SetActive(true);
            }
            CanvasLeft.enabled = false;
            CanvasMiddle.enabled = false;
            CanvasMessagebox.enabled = true;
            CanvasRight.enabled = false;
        }
    }

    /// <summary>
    /// Reverses ShowMasks, giving raycasts back to the three main canvases and turning the
    /// message-box canvas's raycaster off.
    /// </summary>
    private void HideMasks()
    {
        Debug.Log("devuser.HideMasks....................." + masks.Count);
        if (masks.Count > 0)
        {
            for (int i = 0; i < masks.Count; i++)
            {
                masks[i].SetActive(false);
            }

            CanvasLeft.enabled = true;
            CanvasMiddle.enabled = true;
            CanvasMessagebox.enabled = false;
            CanvasRight.enabled = true;
        }
    }

    /// <summary>
    /// The arguments are ignored; the flag is cleared by Update once the toast is shown.
    /// </summary>
    public void ExitToastEvent(params object[] args)
    {
        showExitToast = true;
    }

    public void UpgradeToastEvent(params object[] args)
    {
        showUpgradeToast = true;
    }

    /// <summary>
    /// Skipped while the poor-network panel's Bg is active, so that panel keeps priority over the
    /// Wi-Fi box.
    /// </summary>
    private void ShowWifiMessageBox(params object[] args)
    {
        if (PoorNetworkStatusPanel.transform.Find("Bg").gameObject.activeSelf)
        {
            return;
        }
        ShowMessageBox(wifiMessageBox);
    }

    private void HideWifiMessageBox(params object[] args)
    {
        HideMessageBox(wifiMessageBox);
    }

    /// <summary>
    /// Shows the offer panel only when PlayerPrefs has no RememberCloudSpeedUp key; the stored
    /// value is never read, so any saved value suppresses it. The other cloud panels are closed
    /// first, and Init runs before the panel appears.
    /// </summary>
    public void ShowCloudSpeedup(params object[] args)
    {
        if (PoorNetworkStatusPanel.transform.Find("Bg").gameObject.activeSelf)
        {
            return;
        }
        if (!PlayerPrefs.HasKey("RememberCloudSpeedUp"))
        {
            HideMessageBox(CloudSpeedUPUI);
            HideMessageBox(CloudSpeedUPSuccess);
            HideMessageBox(CloudSpeedUPFail);
            HideMessageBox(PoorNetworkStatusPanel);
            CanCloudSpeedUPUI.GetComponent<CanCloudSpeedUPUI>().Init();
            ShowMessageBox(CanCloudSpeedUPUI);
        }

    }
    /// <summary>
    /// Replaces whichever cloud panel is open with the in-progress panel.
    /// </summary>
    public void CloudSpeedupDoing(params object[] args)
    {
        if (PoorNetworkStatusPanel.transform.Find("Bg").gameObject.activeSelf)
        {
            return;
        }
        HideMessageBox(CanCloudSpeedUPUI);
        HideMessageBox(CloudSpeedUPSuccess);
        HideMessageBox(CloudSpeedUPFail);
        HideMessageBox(PoorNetworkStatusPanel);
        ShowMessageBox(CloudSpeedUPUI);
    }

    public void CloudSpeedupSuccess(params object[] args)
    {
        if (PoorNetworkStatusPanel.transform.Find("Bg").gameObject.activeSelf)
        {
            return;
        }
        // If the success panel is already open the event is only logged, so Init does not run
        // again for a repeated event.
        if (!CloudSpeedUPSuccess.transform.Find("Bg").gameObject.activeSelf)
        {
            HideMessageBox(CloudSpeedUPUI);
            HideMessageBox(CanCloudSpeedUPUI);
            HideMessageBox(CloudSpeedUPFail);
            HideMessageBox(PoorNetworkStatusPanel);
            CloudSpeedUPSuccess.GetComponent<CloudSpeedUPSuccess>().Init();
            ShowMessageBox(CloudSpeedUPSuccess);
        }
        else
        {
            Debug.Log("repeat show success ui");
        }
    }

    public void CloudSpeedupFail(params object[] args)
    {
        if (PoorNetworkStatusPanel.transform.Find("Bg").gameObject.activeSelf)
        {
            return;
        }
        if (!CloudSpeedUPFail.transform.Find("Bg").gameObject.activeSelf)
        {
            HideMessageBox(CloudSpeedUPUI);
            HideMessageBox(CanCloudSpeedUPUI);
            HideMessageBox(CloudSpeedUPSuccess);
            HideMessageBox(PoorNetworkStatusPanel);
            // The event must carry a bool as its first argument, which goes to the fail panel's
            // Init; a missing or non-bool argument throws here.
            CloudSpeedUPFail.GetComponent<CloudSpeedUPFail>().Init((bool)args[0]);
            ShowMessageBox(CloudSpeedUPFail);
        }
        else
        {
            Debug.Log("repeat show fail ui");
        }
    }

    /// <summary>
    /// Has no poor-network guard: it closes all four cloud speed-up panels and opens the
    /// poor-network panel, which then blocks those handlers and the Wi-Fi box until it is hidden.
    /// </summary>
    private void PoorNetworkStatus(params object[] args)
    {
        HideMessageBox(CloudSpeedUPFail);
        HideMessageBox(CanCloudSpeedUPUI);
        HideMessageBox(CloudSpeedUPUI);
        HideMessageBox(CloudSpeedUPSuccess);
        ShowMessageBox(PoorNetworkStatusPanel);


    }

    private void FireWallMsg(params object[] args)
    {
        HideMessageBox(CloudSpeedUPFail);
        HideMessageBox(CanCloudSpeedUPUI);
        HideMessageBox(CloudSpeedUPUI);
        HideMessageBox(CloudSpeedUPSuccess);
        HideMessageBox(PoorNetworkStatusPanel);
        // args[0] must be a string; it is appended after the localized firewall text.
        ShowMessageBoxAndArgs(FireWallMsgPanel, (string)args[0]);
    }

     /// <summary>
     /// Works like ShowMessageBox but calls ShowMasks on every open, not only for the first panel.
     /// It fills the firewall text only when the panel's object name is FireWallMsgPanel, and for
     /// any other panel the text argument is ignored.
     /// </summary>
     public void ShowMessageBoxAndArgs(GameObject panel, string args)
    {
        Transform Bg = panel.transform.Find("Bg");
        if (Bg == null)
        {
            Bg = panel.transform.Find("BG");
        }
        if (Bg.gameObject.activeSelf)
        {
            return;
        }
        Bg.gameObject.SetActive(true);
        if (panel.name == "FireWallMsgPanel")
        {
            FireWallMsgPanelContent.text = LanguageManager.Instance.LanguageSetUIText("fireWallMsgPanel_content") + args;
        }

        Debug.Log("----------------ShowMasks");
        ShowMasks();

        if (!panelList.Contains(panel))
        {
            panelList.Add(panel);
        }
    }
    /// <summary>
    /// Example: with nothing open, showing A turns the masks on and panelList becomes [A]; showing
    /// B then only adds B. A panel whose Bg is already active returns early, so it is neither
    /// counted twice nor masked again. Throws if the panel has neither a Bg nor a BG child.
    /// </summary>
    public void ShowMessageBox(GameObject panel)
    {
        Transform Bg = panel.transform.Find("Bg");
        if (Bg == null)
        {
            Bg = panel.transform.Find("BG");
        }
        if (Bg.gameObject.activeSelf)
        {
            return;
        }
        Bg.gameObject.SetActive(true);
        if (panelList.Count < 1)
        {
            ShowMasks();
        }
        if (!panelList.Contains(panel))
        {
            panelList.Add(panel);
        }
    }

    /// <summary>
    /// Continuing the example, hiding A while panelList is [A, B] leaves the masks on and panelList
    /// becomes [B]; hiding B sees a count of 1 and calls HideMasks before removing it. A panel
    /// whose Bg is already inactive is left alone.
    /// </summary>
    public void HideMessageBox(GameObject panel)
    {
        Debug.Log("HideMessageBox...................." + panel.name);
        Transform Bg = panel.transform.Find("Bg");
        if (Bg == null)
        {
            Bg = panel.transform.Find("BG");
        }
        if (!Bg.gameObject.activeSelf)
        {
            return;
        }
        if(panelList.Count <= 1)
        {
            HideMasks();
        }
        Bg.gameObject.SetActive(false);
        if (panelList.Contains(panel))
        {
            panelList.Remove(panel);
        }
    }
}
