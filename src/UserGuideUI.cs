/*
 * Runs a first-use guide as a per-frame state machine. Each Update first advances currentStep
 * through the matching DoStep method, then shows only that step's panel. The steps go Welcome,
 * Recenter, Trigger, TurnAround, ResetHeigh, Finish in order. Each step moves on after a timer,
 * controller double-clicks, a change in base-station height, or a flag set by a public click
 * method. Finishing, or confirming the skip window, stores a PlayerPrefs flag and sends
 * EndUserGuide. Only finishing also resets progress through InitUserGuide.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserGuideUI : MonoBehaviour
{
    public GameObject stepWelcome;
    public GameObject stepRecenter;
    public GameObject stepTrigger;
    public GameObject stepTurnAround;
    public GameObject stepResetHeigh;
    public GameObject stepFinish;

    public GameObject skipButton;
    public GameObject skipSureButton;
    public GameObject skipCancelButton;
    public GameObject skipWindows;

    public Sprite normalSprite;
    public Sprite hoverSprite;

    /// <summary>
    /// Text colours for the skip window's buttons. The hover colour is set on pointer enter and
    /// white is restored on exit or click.
    /// </summary>
    private Color normalColor = Color.white;
    private Color hoverColor = new Color(0.22f, 0.23f, 0.23f);

    public enum StepType
    {
        Welcome,
        Recenter,
        Trigger,
        TurnAround,
        ResetHeigh,
        Finish
    }
    /// <summary>
    /// Only moves forward in DoStep methods. InitUserGuide is the only place it returns to Welcome.
    /// </summary>
    private StepType currentStep = StepType.Welcome;

    private float welcomeTimeCount = 0;

    /// <summary>
    /// Latched flags. Each stays true once its controller's double-click is seen, so the two
    /// presses need not happen in the same frame.
    /// </summary>
    private bool doubleClickLeftSystem = false;
    private bool doubleClickRightSystem = false;

    /// <summary>
    /// Counts double-click menu releases during TurnAround. Two releases are needed to advance.
    /// </summary>
    private int turnAroundCount = 0;

    /// <summary>
    /// Set by ClickTriggerToNext and read by DoStepTrigger.
    /// </summary>
    private bool clickTriggerToSure = false;

    /// <summary>
    /// Set by ClickTriggerToFinish. InitUserGuide clears it, so the finish actions run once.
    /// </summary>
    private bool clickTriggerToFinish = false;

    /// <summary>
    /// Base-station height captured on the first ResetHeigh frame. A value of 0 means it has not
    /// been captured yet.
    /// </summary>
    private float resetY = 0;

    /// <summary>
    /// Wires hover and click for the skip window's confirm and cancel buttons. OnClickSkipButton is
    /// public and is not registered here.
    /// </summary>
    private void Start()
    {
        EventTriggerListener.Get(skipSureButton).onEnter = OnEnterSkipSureButton;
        EventTriggerListener.Get(skipSureButton).onExit = OnExitSkipSureButton;
        EventTriggerListener.Get(skipSureButton).onClick = OnClickSkipSureButton;

        EventTriggerListener.Get(skipCancelButton).onEnter = OnEnterSkipCancelButton;
        EventTriggerListener.Get(skipCancelButton).onExit = OnExitSkipCancelButton;
        EventTriggerListener.Get(skipCancelButton).onClick = OnClickSkipCancelButton;
    }

    private void OnDestroy()
    {

    }

    /// <summary>
    /// Clears every progress field so the guide restarts at Welcome. The panels switch on the next
    /// Update through UpdateUI.
    /// </summary>
    public void InitUserGuide()
    {
        currentStep = StepType.Welcome;

        welcomeTimeCount = 0;

        doubleClickLeftSystem = false;
        doubleClickRightSystem = false;

        clickTriggerToSure = false;

        turnAroundCount = 0;

        clickTriggerToFinish = false;

        resetY = 0;
    }

    private void Update()
    {
        // Step logic runs before the UI, so a transition shows its new panel in the same frame.
        UpdateStep();
        UpdateUI();
    }

    private void UpdateStep()
    {
        switch (currentStep)
        {
            case StepType.Welcome:
                DoStepWelcome();
                break;
            case StepType.Recenter:
                DoStepRecenter();
                break;
            case StepType.Trigger:
                DoStepTrigger();
                break;
            case StepType.TurnAround:
                DoStepTurnAround();
                break;
            case StepType.ResetHeigh:
                DoStepResetHeigh();
                break;
            case StepType.Finish:
                DoStepFinish();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Exactly one step panel is active for each step value.
    /// </summary>
    private void UpdateUI()
    {
        switch (currentStep)
        {
            case StepType.Welcome:
                stepWelcome.SetActive(true);
                stepRecenter.SetActive(false);
                stepTrigger.SetActive(false);
                stepTurnAround.SetActive(false);
                stepResetHeigh.SetActive(false);
                stepFinish.SetActive(false);
                break;
            case StepType.Recenter:
                stepWelcome.SetActive(false);
                stepRecenter.SetActive(true);
                stepTrigger.SetActive(false);
                stepTurnAround.SetActive(false);
                stepResetHeigh.SetActive(false);
                stepFinish.SetActive(false);
                break;
            case StepType.Trigger:
                stepWelcome.SetActive(false);
                stepRecenter.SetActive(false);
                stepTrigger.SetActive(true);
                stepTurnAround.SetActive(false);
                stepResetHeigh.SetActive(false);
                stepFinish.SetActive(false);
                break;
            case StepType.TurnAround:
                stepWelcome.SetActive(false);
                stepRecenter.SetActive(false);
                stepTrigger.SetActive(false);
                stepTurnAround.SetActive(true);
                stepResetHeigh.SetActive(false);
                stepFinish.SetActive(false);
                break;
            case StepType.ResetHeigh:
                stepWelcome.SetActive(false);
                stepRecenter.SetActive(false);
                stepTrigger.SetActive(false);
                stepTurnAround.SetActive(false);
                stepResetHeigh.SetActive(true);
                stepFinish.SetActive(false);
                break;
            case StepType.Finish:
                stepWelcome.SetActive(false);
                stepRecenter.SetActive(false);
                stepTrigger.SetActive(false);
                stepTurnAround.SetActive(false);
                stepResetHeigh.SetActive(false);
                stepFinish.SetActive(true);
                break;
            default:
                break;
        }
    }

    private void DoStepWelcome()
    {
        // For example, at 60 fps deltaTime is about 0.0167, so the count passes 2 after roughly
        // 120 frames.
        welcomeTimeCount += Time.deltaTime;
        if (welcomeTimeCount > 2f)
        {
            currentStep = StepType.Recenter;
        }
    }

    private void DoStepRecenter()
    {
        if (ValrevioVR_Controller.GetDevice(ValrevioDeviceType.LeftController).GetValrevioButtonDown(ValrevioButtonID.DoubleClickSystem))
        {
            doubleClickLeftSystem = true;
        }
        if (ValrevioVR_Controller.GetDevice(ValrevioDeviceType.RightController).GetValrevioButtonDown(ValrevioButtonID.DoubleClickSystem))
        {
            doubleClickRightSystem = true;
        }
        // Both double-clicks must have been seen, in either order and possibly on different
        // frames.
        if (doubleClickLeftSystem && doubleClickRightSystem)
        {
            currentStep = StepType.Trigger;
        }
    }

    private void DoStepTrigger()
    {
        // No controller is polled here. The step waits only for ClickTriggerToNext.
        if (clickTriggerToSure)
        {
            currentStep = StepType.TurnAround;
        }
    }

    private void DoStepTurnAround()
    {
        // Because of the ||, a release on either controller adds one, and releases on both in the
        // same frame still add only one.
        if (ValrevioVR_Controller.GetDevice(ValrevioDeviceType.LeftController).GetValrevioButtonUp(ValrevioButtonID.DoubleClickMenu) || ValrevioVR_Controller.GetDevice(ValrevioDeviceType.RightController).GetValrevioButtonUp(ValrevioButtonID.DoubleClickMenu))
        {
            turnAroundCount++;
        }
        // The first release makes the count 1 and the second makes it 2, which passes > 1 and
        // moves to ResetHeigh.
        if (turnAroundCount > 1)
        {
            currentStep = StepType.ResetHeigh;
        }
    }

    private void DoStepResetHeigh()
    {
        // While resetY is 0, it is filled from the base station's current y.
        if (resetY == 0)
        {
            resetY = ValrevioVR_Controller.GetDevice(ValrevioDeviceType.BaseStation).GetPose().pos.y;
        }
        // Exact float comparison means any change in height ends the step. For example, 1.20
        // captured and a later 1.25 moves to Finish.
        if (resetY != ValrevioVR_Controller.GetDevice(ValrevioDeviceType.BaseStation).GetPose().pos.y)
        {
            currentStep = StepType.Finish;
        }
    }

    private void DoStepFinish()
    {
        if (clickTriggerToFinish)
        {
            // Resetting first puts currentStep back to Welcome and clears clickTriggerToFinish, so
            // the flag and event are sent only once.
            InitUserGuide();
            PlayerPrefs.SetString("VALREVIO_HOME_USER_GUIDE_WITH_VALREVIO", "True");
            VALREVIO_Events.Send(VALREVIO_Events.EventsType.EndUserGuide);
        }
    }

    public void ClickTriggerToNext()
    {
        clickTriggerToSure = true;
    }

    public void ClickTriggerToFinish()
    {
        clickTriggerToFinish = true;
    }

    /// <summary>
    /// Hides the skip button and opens the confirmation window.
    /// </summary>
    public void OnClickSkipButton()
    {
        skipButton.SetActive(false);
        skipWindows.SetActive(true);
    }

    /// <summary>
    /// Expects a child named Text that carries a Text component. The button's sprite and label
    /// colour switch to the hover look.
    /// </summary>
    public void OnEnterSkipSureButton(GameObject obj)
    {
        Image image = obj.GetComponent<Image>();
        image.sprite = hoverSprite;

        Text text = obj.transform.Find("Text").GetComponent<Text>();
        text.color = hoverColor;
    }

    public void OnExitSkipSureButton(GameObject obj)
    {
        Image image = obj.GetComponent<Image>();
        image.sprite = normalSprite;

        Text text = obj.transform.Find("Text").GetComponent<Text>();
        text.color = normalColor;
    }

    public void OnClickSkipSureButton(GameObject obj)
    {
        // Restores the normal look first, so the button is not left highlighted when the window
        // next opens.
        OnExitSkipSureButton(obj);
        skipButton.SetActive(true);
        skipWindows.SetActive(false);
        // Same key and event as DoStepFinish, but step progress is not reset here.
        PlayerPrefs.SetString("VALREVIO_HOME_USER_GUIDE_WITH_VALREVIO", "True");
        VALREVIO_Events.Send(VALREVIO_Events.EventsType.EndUserGuide);
    }

    public void OnEnterSkipCancelButton(GameObject obj)
    {
        Image image = obj.GetComponent<Image>();
        image.sprite = hoverSprite;

        Text text = obj.transform.Find("Text").GetComponent<Text>();
        text.color = hoverColor;
    }

    public void OnExitSkipCancelButton(GameObject obj)
    {
        Image image = obj.GetComponent<Image>();
        image.sprite = normalSprite;

        Text text = obj.transform.Find("Text").GetComponent<Text>();
        text.color = normalColor;
    }

    /// <summary>
    /// Only closes the window. The guide keeps running from its current step.
    /// </summary>
    public void OnClickSkipCancelButton(GameObject obj)
    {
        OnExitSkipCancelButton(obj);
        skipButton.SetActive(true);
        skipWindows.SetActive(false);
    }
}
