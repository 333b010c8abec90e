// The start: it does Unity's part for the launcher's scripts and no more. On `start` it builds the
// objects of the two scenes (loading and main) with the names and children that the scripts look
// up, wires their fields and lets them wake; then it runs frames and hands on the user's pointer
// and the phone's messages. Commands come one a line from standard input (see README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Phone;
using UnityEngine;
using UnityEngine.UI;

public class Host
{
    /// <summary>
    /// Set by BuildUserGuide at start. Call uses it as the instance for UserGuideUI methods, so
    /// such calls made before start get a null target.
    /// </summary>
    public UserGuideUI userGuide;
    /// <summary>
    /// Set by the key command and handed to a single EngineHost.Frame: with "frame 3" the key
    /// reaches only the first of the three frames.
    /// </summary>
    private KeyCode? key;
    /// <summary>
    /// Shared by every sure button that WireSureButton wires, so all speed-up boxes hold these same
    /// sprite objects.
    /// </summary>
    private Sprite sureNor = Placeholder("sureNor");
    private Sprite sureHov = Placeholder("sureHov");
    private Color normalColor = Color.white;
    private Color hoverColor = new Color(0.019f, 0.475f, 1f);

    public static void Main()
    {
        Host host = new Host();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            host.Run(line);
        }
    }

    public void Run(string line)
    {
        // Runs of spaces give no empty words, so "frame  3" splits into frame and 3.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        // Blank lines and #-comment lines return before the echo and leave no output.
        if (w.Length == 0 || w[0].StartsWith("#"))
        {
            return;
        }
        Console.WriteLine("> " + line.Trim());
        // Any failure, including a missing word that indexes past w, prints one error line, and
        // the next input line is still read.
        try
        {
            switch (w[0])
            {
                case "phone":
                    // "phone fail true" turns the failing phone on. Any other name stores the rest
                    // of the line with its spaces kept: "phone unityGetDeviceName My Phone" stores
                    // My Phone.
                    if (w[1] == "fail") PhoneState.fail = bool.Parse(w[2]);
                    else PhoneState.Set(w[1], Rest(line, 2));
                    break;
                case "headset":
                    Headset(w);
                    break;
                case "start":
                    StartScenes();
                    break;
                case "frame":
                    int count = w.Length > 1 ? int.Parse(w[1]) : 1;
                    // The defaults are one frame of 0.1 seconds. Parsing with the invariant
                    // culture keeps the decimal point a dot in any locale.
                    float seconds = w.Length > 2 ? float.Parse(w[2], CultureInfo.InvariantCulture) : 0.1f;
                    for (int i = 0; i < count; i++)
                    {
                        EngineHost.Frame(seconds, key);
                        // The key and the queued headset presses are cleared after each frame, so
                        // a press or a key lasts exactly one frame.
                        key = null;
                        ValrevioVR_Controller.down.Clear();
                        ValrevioVR_Controller.up.Clear();
                    }
                    break;
                case "key":
                    key = Enum.Parse<KeyCode>(w[1]);
                    break;
                case "enter":
                case "exit":
                case "click":
                    // The event name is the command with its first letter capitalised: enter gives
                    // Enter.
                    EngineHost.Pointer(Find(w[1]), char.ToUpper(w[0][0]) + w[0].Substring(1));
                    break;
                case "message":
                    // Everything from the fourth word on is one string argument: "message X Show
                    // hello there" calls Show on X with hello there.
                    Find(w[1]).SendMessage(w[2], Rest(line, 3));
                    break;
                case "event":
                    string arg = Rest(line, 2);
                    // An empty rest gives no argument, exactly true or false gives a bool, and
                    // anything else gives one string. So "event X 1" passes the string 1.
                    object[] args = arg == "" ? new object[0] : arg == "true" || arg == "false" ? new object[] { arg == "true" } : new object[] { arg };
                    VALREVIO_Events.Send(Enum.Parse<VALREVIO_Events.EventsType>(w[1]), args);
                    break;
                case "open":
                case "close":
                    Find(w[1]).SetActive(w[0] == "open");
                    break;
                case "call":
                    Call(w[1].Split('.'), line);
                    break;
                case "show":
                    Show(Find(w[1]).transform, "");
                    break;
                case "prefs":
                    foreach (KeyValuePair<string, string> pref in EngineHost.Prefs)
                    {
                        Console.WriteLine(pref.Key + " = " + pref.Value);
                    }
                    break;
                default:
                    Console.WriteLine("unknown command: " + w[0]);
                    break;
            }
        }
        catch (Exception e)
        {
            // GetBaseException reaches the innermost exception, so a failure inside a method run
            // by reflection prints that method's own message.
            Console.WriteLine("error: " + e.GetBaseException().Message);
        }
    }

    /// <summary>
    /// The object at a slash-separated path from a root object ("#N" takes the N-th child); a
    /// single name that is no root is looked up as GameObject.Find does.
    /// </summary>
    public static GameObject Find(string path)
    {
        string[] parts = path.Split('/');
        // A root known to EngineHost wins; GameObject.Find is only the fallback for the first
        // part.
        GameObject root = EngineHost.Root(parts[0]) ?? GameObject.Find(parts[0]);
        Transform found = root == null ? null : root.transform;
        foreach (string part in parts.Skip(1))
        {
            // Once a step finds nothing, found stays null, the later parts are passed over and the
            // throw below names the whole path.
            if (found != null)
            {
                // "#N" picks a child by index, so "CanvasMiddle/GamePanel/Games/#2" gives Game2,
                // because BuildGames makes the slots in order. Any other part matches a child's
                // name.
                found = part.StartsWith("#") ? found.GetChild(int.Parse(part.Substring(1))) : found.Find(part);
            }
        }
        if (found == null)
        {
            throw new ArgumentException("no object at " + path);
        }
        return found.gameObject;
    }

    private static string Rest(string line, int words)
    {
        // With a limit of words + 1, the last piece holds everything after the first words, inner
        // spaces kept. Rest("message A B hi there", 3) gives hi there. Too few words give an empty
        // string.
        string[] parts = line.Trim().Split(' ', words + 1, StringSplitOptions.RemoveEmptyEntries);
        return parts.Length > words ? parts[words].Trim() : "";
    }

    private static void Headset(string[] w)
    {
        // "connected 2 true" adds device 2 to the connected set, and false removes it. "press D B
        // down" queues button B of device D for the next frame. "base 1.5" puts the base station
        // at height 1.5. Any other subcommand does nothing.
        if (w[1] == "connected" && bool.Parse(w[3])) ValrevioVR_Plugins.connected.Add(int.Parse(w[2]));
        else if (w[1] == "connected") ValrevioVR_Plugins.connected.Remove(int.Parse(w[2]));
        else if (w[1] == "press") (w[4] == "down" ? ValrevioVR_Controller.down : ValrevioVR_Controller.up).Add((Enum.Parse<ValrevioDeviceType>(w[2]), Enum.Parse<ValrevioButtonID>(w[3])));
        else if (w[1] == "base") ValrevioVR_Controller.positions[ValrevioDeviceType.BaseStation] = new Vector3(0, float.Parse(w[2], CultureInfo.InvariantCulture), 0);
    }

    /// <summary>
    /// What the launcher's other screens do with these classes: a public method of the bridge,
    /// of the scene's user guide, or of FileLoad; the last argument takes the rest of the line.
    /// </summary>
    private void Call(string[] name, string line)
    {
        // name[0] is looked up in the assembly that holds GameBtn, so it must be the type's full
        // name, namespace included.
        Type type = typeof(GameBtn).Assembly.GetType(name[0]);
        MethodInfo method = type.GetMethod(name[1]);
        ParameterInfo[] parameters = method.GetParameters();
        // Splitting into parameter count + 2 pieces gives the command, the name, then one word per
        // parameter, with the last taking the rest. For two parameters, "call T.M a b c" passes a
        // and b c.
        string[] words = line.Trim().Split(' ', parameters.Length + 2, StringSplitOptions.RemoveEmptyEntries);
        // Enums are parsed by member name. Other types go through Convert.ChangeType with the
        // invariant culture, so 1.5 is read the same in any locale.
        object[] args = parameters.Select((p, i) => p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, words[i + 2]) : Convert.ChangeType(words[i + 2].Trim(), p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        // Only UserGuideUI and the bridge's single instance get a target here. Every other type
        // gets null, so only its static methods can be invoked.
        object target = type == typeof(UserGuideUI) ? userGuide : type == typeof(VALREVIOAndroidMethodManager) ? VALREVIOAndroidMethodManager.GetInstance() : null;
        object result = method.Invoke(target, args);
        if (method.ReturnType != typeof(void))
        {
            Console.WriteLine("-> " + (result ?? "null"));
        }
    }

    private static void Show(Transform t, string indent)
    {
        GameObject go = t.gameObject;
        // activeSelf is the object's own flag, so a child of an inactive parent is marked only if
        // it is switched off itself.
        string line = indent + go.name + (go.activeSelf ? "" : " (inactive)");
        Text text = go.GetComponent<Text>();
        if (text != null)
        {
            line += " text=\"" + text.text + "\" color=" + text.color;
        }
        Image image = go.GetComponent<Image>();
        if (image != null && image.sprite != null)
        {
            Sprite sprite = image.sprite;
            // A sprite without a name is shown by its texture size instead; every Placeholder
            // sprite carries a name.
            line += " sprite=" + (string.IsNullOrEmpty(sprite.name) ? sprite.texture.width + "x" + sprite.texture.height : sprite.name);
        }
        if (!t.rotation.eulerAngles.Equals(new Vector3()))
        {
            line += " rotation=" + t.rotation.eulerAngles;
        }
        Console.WriteLine(line);
        foreach (Transform child in t)
        {
            Show(child, indent + "  ");
        }
    }

    /// <summary>
    /// The two scenes' objects. Everything is built under inactive roots, so that the scripts wake
    /// only once their fields are wired, as when Unity loads a scene.
    /// </summary>
    public void StartScenes()
    {
        // loading scene
        GameObject loading = Make("Loading", null);
        GameObject loadingUI = Make("LoadingUI", loading);
        // LoadingUI keeps its own flag off, so it stays hidden after the Loading root is switched
        // on at the end.
        loadingUI.SetActive(false);
        Make("Spinner", loadingUI, typeof(ImgRotationAnimation));
        loading.AddComponent<LoadingManager>().loadingUI = loadingUI;

        // main scene
        ValrevioVR_GraphicRaycaster[] canvases = new[] { "CanvasUserGuide", "CanvasLeft", "CanvasMiddle", "CanvasMessagebox", "CanvasRight" }
            .Select(n => Make(n, null, typeof(ValrevioVR_GraphicRaycaster)).GetComponent<ValrevioVR_GraphicRaycaster>()).ToArray();
        // The name order above fixes the indexes used from here on: 0 user guide, 1 left, 2
        // middle, 3 message box, 4 right. Only index 3's raycaster starts disabled.
        canvases[3].enabled = false;
        // The message boxes are built first because the settings button below needs their
        // MessageBoxManager.
        MessageBoxManager message = BuildMessageBoxes(canvases);
        BuildGames(canvases[2].gameObject);
        BuildViewerPicker(canvases[4].gameObject);
        BuildUserGuide(canvases[0].gameObject);

        GameObject settings = Make("SettingsButton", canvases[1].gameObject, typeof(Image));
        Label("Text", settings, "Settings");
        UIVRButton vrButton = settings.AddComponent<UIVRButton>();
        vrButton._message = message;
        vrButton._nor = settings.GetComponent<Image>().sprite = Placeholder("settingsNor");
        vrButton._hov = Placeholder("settingsHov");
        vrButton._norColor = new Color32(255, 255, 255, 255);
        vrButton._hovColor = new Color32(5, 121, 255, 255);

        GameObject test = Make("TestUI", null);
        test.AddComponent<TestUI>().text = Label("Text", test, "");

        // The roots are switched on only after every field is wired: loading first, then the
        // canvases in array order, then TestUI.
        loading.SetActive(true);
        foreach (ValrevioVR_GraphicRaycaster canvas in canvases)
        {
            canvas.gameObject.SetActive(true);
        }
        test.SetActive(true);
    }

    private MessageBoxManager BuildMessageBoxes(ValrevioVR_GraphicRaycaster[] canvases)
    {
        // The manager sits on the message box canvas and is handed all five canvases in the same
        // index order.
        GameObject box = canvases[3].gameObject;
        MessageBoxManager message = box.AddComponent<MessageBoxManager>();
        message.CanvasUserGuide = canvases[0];
        message.CanvasLeft = canvases[1];
        message.CanvasMiddle = canvases[2];
        message.CanvasMessagebox = canvases[3];
        message.CanvasRight = canvases[4];
        GameObject mask = Make("Mask", box);
        mask.SetActive(false);
        message.masks.Add(mask);
        // The exit toast starts inactive through Label's last argument, as does the wifi box's
        // TimeClose label.
        message.ExitToast = Label("ExitToast", box, "", false).gameObject;
        message.PoorNetworkStatusPanel = Panel("PoorNetworkStatusPanel", box, "The network is poor.");
        message.FirmwareUpgradePromptPanel = Panel("FirmwareUpgradePromptPanel", box, "Upgrade the firmware?");
        message.FirmwareUpgradeLowPowerPromptPanel = Panel("FirmwareUpgradeLowPowerPromptPanel", box, "Charge before upgrading.");
        message.ExitLancherPanel = Panel("ExitLancherPanel", box, "Exit?");
        message.PcShouldUpdatePanel = Panel("PcShouldUpdatePanel", box, "Update the PC side.");
        message.CloudSpeedUPUI = Panel("CloudSpeedUPUI", box, "Accelerating...");
        message.FireWallMsgPanel = Panel("FireWallMsgPanel", box, "");
        message.FireWallMsgPanelContent = Label("FireWallMsgPanelContent", Bg(message.FireWallMsgPanel), "");

        // Built by hand rather than with Panel: its hidden child is named BG, and that child is
        // wired as WifiMessageBox.BG.
        GameObject wifi = Make("WifiMessageBox", box);
        GameObject wifiBg = Make("BG", wifi);
        wifiBg.SetActive(false);
        Label("Content", wifiBg, "You are on 2.4G Wi-Fi; 5G plays smoother.");
        WifiMessageBox wifiBox = wifi.AddComponent<WifiMessageBox>();
        wifiBox.BG = wifiBg;
        wifiBox.messageBoxManager = message;
        // the poor-network panel's Bg: it is up while that panel shows
        wifiBox.PoorNetworkStatusPanel = Bg(message.PoorNetworkStatusPanel);
        wifiBox.nomoreReminderButtonNormal = Placeholder("remindNormal");
        wifiBox.nomoreReminderButtonHighLighted = Placeholder("remindHighLighted");
        wifiBox.nomoreReminderButtonPressed = Placeholder("remindPressed");
        wifiBox.nomoreReminderButtonPressedHighLighted = Placeholder("remindPressedHighLighted");
        wifiBox.knowsButton = NewButton("KnowsButton", wifiBg, null, "Got it").GetComponent<Button>();
        wifiBox.nomoreReminderButton = NewButton("NomoreReminderButton", wifiBg, wifiBox.nomoreReminderButtonNormal, "Don't remind again").GetComponent<Button>();
        wifiBox.timeClose = Label("TimeClose", wifiBg, "", false);
        message.wifiMessageBox = wifi;

        message.CanCloudSpeedUPUI = Panel("CanCloudSpeedUPUI", box, "Accelerate? Wi-Fi will reconnect.");
        // WireSureButton needs this panel from Panel to exist first, since it puts the sure button
        // in the panel's Bg.
        CanCloudSpeedUPUI offer = WireSureButton(message.CanCloudSpeedUPUI.AddComponent<CanCloudSpeedUPUI>(), message, "OK");
        offer.checkGobj = Make("Check", Bg(offer.gameObject));
        offer.checkButton = Make("CheckButton", offer.checkGobj);
        offer.checkNor = Placeholder("checkNor");
        offer.checkHov = Placeholder("checkHov");
        offer.checkSelect = Placeholder("checkSelect");
        offer.checkNormalColor = Color.black;
        offer.checkHoverColor = hoverColor;
        Make("Image", offer.checkButton).AddComponent<Image>().sprite = offer.checkNor;
        Label("Text", offer.checkButton, "Don't show again");
        offer.sureButtonTime = Make("SureButtonTime", Bg(offer.gameObject));
        Label("Text", offer.sureButtonTime, "10s");

        message.CloudSpeedUPSuccess = Panel("CloudSpeedUPSuccess", box, "Accelerated.");
        WireSureButton(message.CloudSpeedUPSuccess.AddComponent<CloudSpeedUPSuccess>(), message, "OK");

        message.CloudSpeedUPFail = Panel("CloudSpeedUPFail", box, "");
        CloudSpeedUPFail fail = WireSureButton(message.CloudSpeedUPFail.AddComponent<CloudSpeedUPFail>(), message, "");
        fail.closeButton = NewButton("CloseButton", Bg(fail.gameObject), Placeholder("close"), "X");
        return message;
    }

    /// <summary>
    /// The fields that the three speed-up boxes name alike: their manager and their sure button
    /// (made in the box's Bg) with its sprites and text colours.
    /// </summary>
    private T WireSureButton<T>(T box, MessageBoxManager message, string label) where T : MonoBehaviour
    {
        // values and fields pair by index. A new sure button is made on each call, while the two
        // sprites and the two colours are shared.
        object[] values = { message, NewButton("SureButton", Bg(box.gameObject), sureNor, label), sureNor, sureHov, normalColor, hoverColor };
        string[] fields = { "message", "sureButton", "sureNor", "sureHov", "sureNormalColor", "sureHoverColor" };
        for (int i = 0; i < fields.Length; i++)
        {
            // Each T must declare public instance fields with exactly these names; GetField gives
            // null for a missing one, and SetValue then throws.
            typeof(T).GetField(fields[i]).SetValue(box, values[i]);
        }
        return box;
    }

    private static void BuildGames(GameObject canvas)
    {
        GameObject panel = Make("GamePanel", canvas);
        GameBtn gameBtn = panel.AddComponent<GameBtn>();
        gameBtn.BGPic = Placeholder("BGPic");
        gameBtn.myGame = Label("Title", panel, "");
        gameBtn.notice = Label("Notice", panel, "", false).gameObject;
        // Games carries an Animation and holds the slots Game0 to Game7, each with a Button child
        // that starts on BGPic.
        gameBtn.games = Make("Games", panel, typeof(Animation));
        for (int i = 0; i < 8; i++)
        {
            NewButton("Button", Make("Game" + i, gameBtn.games), gameBtn.BGPic, "");
        }
        gameBtn.pages = Make("Pages", panel);
        NewButton("up", gameBtn.pages, Placeholder("up"), "<");
        NewButton("next", gameBtn.pages, Placeholder("next"), ">");
    }

    private static void BuildViewerPicker(GameObject canvas)
    {
        // the entry prefab is an asset, not in a scene: it stays under an inactive root
        GameObject item = Make("CardboardItem", Make("Prefabs", null));
        CardboardPrefab cardboard = item.AddComponent<CardboardPrefab>();
        cardboard.NormalBG = Placeholder("cardboardNormal");
        cardboard.HighlightedBG = Placeholder("cardboardHighlighted");
        NewButton("Button", item, cardboard.NormalBG, "");

        GameObject picker = Make("CardboardSelectBox", canvas);
        // The picker starts hidden, so its manager's OnEnable, which fills the list, runs only
        // once the picker is opened.
        picker.SetActive(false);
        CardboardSelectBoxManager manager = picker.AddComponent<CardboardSelectBoxManager>();
        manager.cardboardPrefab = item;
        // The manager fills this transform with copies of the entry prefab.
        manager.content = Make("Content", picker).transform;
    }

    private void BuildUserGuide(GameObject canvas)
    {
        GameObject guide = Make("UserGuide", canvas);
        // The guide and its skip window start hidden, while the six step labels keep their own
        // flags on.
        guide.SetActive(false);
        userGuide = guide.AddComponent<UserGuideUI>();
        userGuide.stepWelcome = Label("StepWelcome", guide, "Welcome").gameObject;
        userGuide.stepRecenter = Label("StepRecenter", guide, "Double-click both system buttons").gameObject;
        userGuide.stepTrigger = Label("StepTrigger", guide, "Pull the trigger").gameObject;
        userGuide.stepTurnAround = Label("StepTurnAround", guide, "Turn around").gameObject;
        userGuide.stepResetHeigh = Label("StepResetHeigh", guide, "Reset the height").gameObject;
        userGuide.stepFinish = Label("StepFinish", guide, "Done").gameObject;
        userGuide.normalSprite = Placeholder("guideNormal");
        userGuide.hoverSprite = Placeholder("guideHover");
        userGuide.skipButton = NewButton("SkipButton", guide, userGuide.normalSprite, "Skip");
        userGuide.skipWindows = Make("SkipWindows", guide);
        userGuide.skipWindows.SetActive(false);
        userGuide.skipSureButton = NewButton("SkipSureButton", userGuide.skipWindows, userGuide.normalSprite, "Skip");
        userGuide.skipCancelButton = NewButton("SkipCancelButton", userGuide.skipWindows, userGuide.normalSprite, "Cancel");
    }

    /// <summary>
    /// A UI object; a root is made inactive until the scene is wired.
    /// </summary>
    private static GameObject Make(string name, GameObject parent, params Type[] components)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent == null)
        {
            // Children keep their own flag on, so switching the root on later wakes the whole tree
            // at once.
            go.SetActive(false);
        }
        else
        {
            go.transform.SetParent(parent.transform);
        }
        foreach (Type type in components)
        {
            go.AddComponent(type);
        }
        return go;
    }

    private static Text Label(string name, GameObject parent, string text, bool active = true)
    {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        label.color = Color.black;
        label.gameObject.SetActive(active);
        return label;
    }

    private static GameObject NewButton(string name, GameObject parent, Sprite sprite, string text)
    {
        GameObject button = Make(name, parent, typeof(Button));
        button.AddComponent<Image>().sprite = sprite;
        Label("Text", button, text);
        return button;
    }

    /// <summary>
    /// A message box: its Bg, hidden, holds the content.
    /// </summary>
    private static GameObject Panel(string name, GameObject parent, string content)
    {
        GameObject panel = Make(name, parent);
        GameObject bg = Make("Bg", panel);
        bg.SetActive(false);
        Label("Content", bg, content);
        return panel;
    }

    private static GameObject Bg(GameObject panel)
    {
        // Looks only at the panel's direct children for one named Bg; without one, reading
        // gameObject throws.
        return panel.transform.Find("Bg").gameObject;
    }

    private static Sprite Placeholder(string name)
    {
        // Each call makes its own 1x1 texture; the name is what Show prints for the sprite.
        Sprite sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }
}
