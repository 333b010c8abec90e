/*
 * Shows a paged grid of installed games, eight tiles per page, and launches a game when its tile
 * is clicked. Awake wires handlers onto the tiles and page arrows, gets a helper object from the
 * current Android activity, and starts UpdateUI. UpdateUI reads the app list and user info as
 * JSON, rebuilds the lookup dictionaries, requests icon downloads, computes the page count, and
 * after a one-second wait fills page one through InitPic. Icons arrive later through CacheEvent,
 * so tiles shown without one get a placeholder and a repairMapPic entry, which Update patches once
 * the sprite exists. Android callbacks only raise needUpdateUI, so each rebuild starts from the
 * next Update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class GameBtn : MonoBehaviour{
    /// <summary>
    /// Set by UpdateUI to the number of pages, rounded up, for gameCount tiles at OnePageGameCount
    /// per page.
    /// </summary>
    private int pageNumber; // 页面总数
    private int gameCount;//游戏个数
    /// <summary>
    /// Set to 8 by UpdateUI, which must match the number of tile children under games because slots
    /// are addressed by index.
    /// </summary>
    private int OnePageGameCount;//一夜面显示游戏个数
    public GameObject games;
    public GameObject pages;
    public Sprite BGPic;
    public Text myGame;

    /// <summary>
    /// One-based current page, reset to 1 on every rebuild and kept within 1..pageNumber by
    /// OnClickPage.
    /// </summary>
    private int selectIndex;
    private bool animFlag;
    private Animation anim;
    private Games gameList;
    private UserInfo userInfo;

    public GameObject notice;
    //中文、英文 文字
    string title_zh = "我的游戏";
    string title_en = "My Game";
    string title_jp = "私のゲーム ";
    string notice_zh = "您当前没有安装在NOLO HOME购买的游戏，请先前往非VR模式购买并安装";
    string notice_en = "There are not any installed games from VALREVIO HOME at present . Please  buy and download games in Non-VR Mode";
    string notice_jp = "VALREVIO HOMEからゲームを購入してインストールしてください";
    //用户使用语言
    string language = "en_US";

    /// <summary>
    /// Keyed by the real package name; only filled here.
    /// </summary>
    Dictionary<string, string> pkgNameMapAppName = new Dictionary<string, string>();
    /// <summary>
    /// Maps the package name with dots removed, which is also the name given to each tile's Button,
    /// back to the real package name for startGame.
    /// </summary>
    Dictionary<string, string> gameNameMapPkgNameRecode = new Dictionary<string, string>();
    /// <summary>
    /// Dotless package name to downloaded icon, filled by CacheEvent.
    /// </summary>
    Dictionary<string, Sprite> gameNameMapPic = new Dictionary<string, Sprite>();
    /// <summary>
    /// Dotless package name to its index in gameList.appList, for visible tiles still showing the
    /// placeholder.
    /// </summary>
    Dictionary<string, int> repairMapPic = new Dictionary<string, int>();
    /// <summary>
    /// Scratch list so repaired entries are removed after enumerating repairMapPic, since changing
    /// a Dictionary inside its own foreach throws.
    /// </summary>
    List<string> needChangeList = new List<string>();
    AndroidJavaClass unityPlayer;
    AndroidJavaObject currentActivity;
    AndroidJavaObject jc;
    AndroidJavaObject jo;

    private void Awake()
    {
        initGames = true;
        anim = games.GetComponent<Animation>();

        // Each page child is a button whose name, "up" or "next", selects the branch in
        // OnClickPage; child 0 is the previous arrow and child 1 the next arrow.
        foreach (Transform pagetemp in pages.transform)
        {
            Button btn = pagetemp.gameObject.GetComponent<Button>();
            EventTriggerListener.Get(btn.gameObject).onClick = OnClickPage;
        }

        foreach (Transform gametemp in games.transform)
        {
            Button btn = gametemp.gameObject.GetComponentInChildren<Button>();
            EventTriggerListener.Get(btn.gameObject).onClick = OnClickGames;
            EventTriggerListener.Get(btn.gameObject).onEnter = OnGamesEnter;
            EventTriggerListener.Get(btn.gameObject).onExit = OnGamesExit;
        }
        // The helper is built from the current activity and is the source of all data and of game
        // launches.
        unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        jc = new AndroidJavaClass("com.nolohome.callandroid.HomeCore");
        jo = jc.CallStatic<AndroidJavaObject>("getInstance", currentActivity);
        StartCoroutine(UpdateUI());
    }

    /// <summary>
    /// Download callback: name is the dotless package name passed to DownLoad, and the sprite
    /// covers the whole texture with a centred pivot, replacing any earlier one.
    /// </summary>
    void CacheEvent(string name, Texture2D texture2D, string type)
    {
        Sprite sprite = Sprite.Create(texture2D,new Rect(0, 0,  texture2D.width, texture2D.height),new Vector2(0.5f, 0.5f));
        gameNameMapPic[name] = sprite;
    }


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The rebuild is started here on the main loop instead of inside the Android callbacks.
        if (needUpdateUI)
        {
            needUpdateUI = false;
            StartCoroutine(UpdateUI());
        }

        if(repairMapPic.Count > 0)
        {
            foreach(KeyValuePair<string, int> findpic in repairMapPic)
            {
                // A tile is found by its Button name, the dotless key, and the sprite is looked up
                // again by rebuilding that key from appList at the stored index.
                if(gameNameMapPic.ContainsKey(findpic.Key))
                {
                    GameObject.Find(findpic.Key).GetComponentInChildren<Button>().GetComponent<Image>().sprite = gameNameMapPic[gameList.appList[findpic.Value].packageName.Replace(".","")];
                    needChangeList.Add(findpic.Key);
                }
            }
            if(needChangeList.Count > 0)
            {
                // Deferred removal, so only tiles that actually got their icon stop being polled.
                foreach(string repairStr in needChangeList)
                {
                    if(repairMapPic.ContainsKey(repairStr))
                    {
                        repairMapPic.Remove(repairStr);
                    }
                }
                needChangeList.Clear();
            }
        }
    }

    /// <summary>
    /// 换页逻辑
    /// </summary>
    IEnumerator PageLR(string type)
    {
        // Pending repairs belong to the page being left, and its tiles are about to be renamed.
        repairMapPic.Clear();
        // Lets the pageL animation started in OnClickPage play before the tiles change.
        yield return new WaitForSeconds(0.5f);
        int MaxCount = 0;
        // selectIndex was already moved by OnClickPage, so MaxCount is the exclusive end index of
        // the new page: going up to page 2 gives the range 8 to 16.
        if (type == "up")
        {
            MaxCount = selectIndex * OnePageGameCount;
        }
        if (type == "next")
        {
            // With 19 games on page 3, 19 - 16 = 3 is below 8, so MaxCount is 19 and apps 16 to 18
            // fill three tiles; on page 2, 19 - 8 = 11, so MaxCount is 16.
            MaxCount = (gameCount - (selectIndex - 1) * OnePageGameCount) >= OnePageGameCount ? selectIndex * OnePageGameCount : gameCount;
        }
        int m = 0;
        for (int i = (selectIndex - 1) * OnePageGameCount; i < MaxCount; i++)
        {
            // m is the tile slot, 0 to 7, while i indexes the whole app list.
            if (gameNameMapPic.ContainsKey(gameList.appList[i].packageName.Replace(".","")))
            {
                games.transform.GetChild(m).GetComponentInChildren<Button>().GetComponent<Image>().sprite = gameNameMapPic[gameList.appList[i].packageName.Replace(".","")];
            }
            else
            {
                repairMapPic[gameList.appList[i].packageName.Replace(".", "")] = i;
                games.transform.GetChild(m).GetComponentInChildren<Button>().GetComponent<Image>().sprite = BGPic;
            }
            
            // Renaming the Button lets Update find it with GameObject.Find and gives OnClickGames
            // its key.
            games.transform.GetChild(m).GetComponentInChildren<Button>().name = gameList.appList[i].packageName.Replace(".","");
            games.transform.GetChild(m).gameObject.GetComponentInChildren<Text>().text = gameList.appList[i].appName;
            if (!games.transform.GetChild(m).gameObject.activeSelf)
            {
                games.transform.GetChild(m).gameObject.SetActive(true);
            }

            m++;
        }

        // Hides the unused slots on a partial last page.
        for(int i = m;i < OnePageGameCount;i++)
        {
            if (games.transform.GetChild(i).gameObject.activeSelf)
            {
                games.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
        anim["pageR"].speed = 1.5f;
        anim.CrossFade("pageR", 0.2f);
    }

    bool initGames;
    string userInfodata;
    string jsondata;
    bool needUpdateUI;

    public void OnClickPage(GameObject obj)
    {
        // Going below page 1 clamps, hides the previous arrow and returns without animating or
        // refilling.
        if (obj.name == "up")
        {
            selectIndex--;
            if (selectIndex < 1)
            {
                selectIndex = 1;
                pages.transform.GetChild(0).gameObject.SetActive(false);
                if (pages.transform.GetChild(0).gameObject.activeSelf)
                {
                    pages.transform.GetChild(0).gameObject.SetActive(false);
                }
                return;
            }
            else
            {
                // Arriving at page 1 hides the previous arrow, and the next arrow is shown again
                // whenever more pages follow.
                if (selectIndex == 1)
                {
                    if (pages.transform.GetChild(0).gameObject.activeSelf)
                    {
                        pages.transform.GetChild(0).gameObject.SetActive(false);
                    }
                }
                if (selectIndex < pageNumber)
                {
                    if (pageNumber > 1 && pages.transform.GetChild(1).gameObject.activeSelf == false)
                    {
                        pages.transform.GetChild(1).gameObject.SetActive(true);
                    }
                }
            }
            anim["pageL"].speed = 1.5f;
            anim.CrossFade("pageL");
            StartCoroutine(PageLR("up"));
        }

        if (obj.name == "next")
        {
            selectIndex++;
            // Going past the last page clamps, hides the next arrow and returns; reaching the last
            // page also hides it, and the previous arrow is always shown after a move.
            if (selectIndex > pageNumber)
            {
                selectIndex = pageNumber;
                if (pages.transform.GetChild(1).gameObject.activeSelf)
                {
                    pages.transform.GetChild(1).gameObject.SetActive(false);
                }
                return;
            }
            else
            {
                if (selectIndex == pageNumber)
                {
                    if (pages.transform.GetChild(1).gameObject.activeSelf)
                    {
                        pages.transform.GetChild(1).gameObject.SetActive(false);
                    }
                }
                if (pages.transform.GetChild(0).gameObject.activeSelf == false)
                {
                    pages.transform.GetChild(0).gameObject.SetActive(true);
                }
            }
            anim["pageL"].speed = 1.5f;
            anim.CrossFade("pageL");
            StartCoroutine(PageLR("next"));
        }


    }

    public void OnClickGames(GameObject obj)
    {
        Debug.Log("-----------OnClickGames:" + obj.name);
        // Only names found in the map launch a game; any other click does nothing.
        if (gameNameMapPkgNameRecode.ContainsKey(obj.name))
        {

            jo.Call("startGame", gameNameMapPkgNameRecode[obj.name]);
        }
    }

    public void OnGamesEnter(GameObject obj)
    {
    }
    public void OnGamesExit(GameObject obj)
    {
    }

    /// <summary>
    /// 初始化游戏图片
    /// </summary>
    void InitPic()
    {
        if (pageNumber > 1)
        {
            for (int i = 0; i < OnePageGameCount; i++)
            {

                if (gameNameMapPic.ContainsKey(gameList.appList[i].packageName.Replace(".","")))
                {
                    games.transform.GetChild(i).GetComponentInChildren<Button>().GetComponent<Image>().sprite = gameNameMapPic[gameList.appList[i].packageName.Replace(".","")];
                }
                else
                {
                    repairMapPic[gameList.appList[i].packageName.Replace(".", "")] = i;
                    games.transform.GetChild(i).GetComponentInChildren<Button>().GetComponent<Image>().sprite = BGPic;
                }

                games.transform.GetChild(i).GetComponentInChildren<Button>().name = gameList.appList[i].packageName.Replace(".","");
                games.transform.GetChild(i).gameObject.GetComponentInChildren<Text>().text = gameList.appList[i].appName;
                if (!games.transform.GetChild(i).gameObject.activeSelf)
                {
                    games.transform.GetChild(i).gameObject.SetActive(true);
                }
            }

            if (pages.transform.GetChild(0).gameObject.activeSelf)
            {
                pages.transform.GetChild(0).gameObject.SetActive(false);
            }
            if (pages.transform.GetChild(1).gameObject.activeSelf != true)
            {
                pages.transform.GetChild(1).gameObject.SetActive(true);
            }
        }
        else
        {

            // On a single page only gameCount slots are filled, the rest and both arrows are
            // hidden; with zero games every slot is hidden.
            for (int i = 0; i < gameCount; i++)
            {

                if (gameNameMapPic.ContainsKey(gameList.appList[i].packageName.Replace(".","")))
                {
                    games.transform.GetChild(i).GetComponentInChildren<Button>().GetComponent<Image>().sprite = gameNameMapPic[gameList.appList[i].packageName.Replace(".","")];
                }
                else
                {
                    repairMapPic[gameList.appList[i].packageName.Replace(".", "")] = i;
                    games.transform.GetChild(i).GetComponentInChildren<Button>().GetComponent<Image>().sprite = BGPic;
                }
                games.transform.GetChild(i).GetComponentInChildren<Button>().name = gameList.appList[i].packageName.Replace(".","");
                games.transform.GetChild(i).gameObject.GetComponentInChildren<Text>().text = gameList.appList[i].appName;
                if (!games.transform.GetChild(i).gameObject.activeSelf)
                {
                    games.transform.GetChild(i).gameObject.SetActive(true);
                }
            }
            for (int i = gameCount; i < OnePageGameCount; i++)
            {
                if (games.transform.GetChild(i).gameObject.activeSelf)
                {
                    games.transform.GetChild(i).gameObject.SetActive(false);
                }
            }
            if (pages.transform.GetChild(1).gameObject.activeSelf)
            {
                pages.transform.GetChild(1).gameObject.SetActive(false);
            }
            if (pages.transform.GetChild(0).gameObject.activeSelf)
            {
                pages.transform.GetChild(0).gameObject.SetActive(false);
            }
        }

    }
    /*
    * 接收数据，一般包含安卓的数据
    */
    void onAndroidAppsChanged(string dataJson)
    {
        // The payload is ignored; every change only schedules a full rebuild.
        needUpdateUI = true;
    }
    void onAndroidHelmetChanged(string dataJson)
    {
        needUpdateUI = true;
    }
    void onAndroidLoginChanged(string dataJson)
    {
        needUpdateUI = true;
    }
    void onAndroidShippingCartChanged(string dataJson)
    {
        needUpdateUI = true;
    }
    IEnumerator UpdateUI()
    {
        // Both JSON strings are fetched synchronously from the helper.
        jsondata = jo.Call<string>("getDataapk");
        userInfodata = jo.Call<string>("getUserInfo");
        // All caches are cleared, so removed apps vanish and every icon is downloaded again.
        pkgNameMapAppName.Clear();
        gameNameMapPkgNameRecode.Clear();
        gameNameMapPic.Clear();
        repairMapPic.Clear();

        gameList = JsonUtility.FromJson<Games>(jsondata);
        userInfo = JsonUtility.FromJson<UserInfo>(userInfodata);

        if (userInfo != null)
        {
            if (userInfo.language != null)
            {
                language = userInfo.language;
            }
        }

        if (gameList != null)
        {
            for (int i = 0; i < gameList.appList.Count; i++)
            {
                // Dictionary.Add throws on a repeated key, so two entries with the same package
                // name would stop the loop.
                gameNameMapPkgNameRecode.Add(gameList.appList[i].packageName.Replace(".", ""), gameList.appList[i].packageName);//添加应用名---应用packageName
                pkgNameMapAppName.Add(gameList.appList[i].packageName, gameList.appList[i].appName);//添加应用packageName---应用名
                // The dotless name becomes the name argument of CacheEvent when the icon arrives.
                CacheImage.Cache(this, CacheEvent).DownLoad(gameList.appList[i].goodsIconUrl,gameList.appList[i].packageName.Replace(".",""));
            }
        }

        OnePageGameCount = 8;
        // Every rebuild returns to the first page.
        selectIndex = 1;
        if (gameList != null)
        {
            gameCount = gameList.appList.Count;
        }
        else
        {
            gameCount = 0;
        }

        // Rounds up: 17 games give 17 / 8 = 2 plus 1 for the remainder, so 3 pages; 16 games give
        // exactly 2.
        pageNumber = gameCount % OnePageGameCount == 0 ? gameCount / OnePageGameCount : gameCount / OnePageGameCount + 1;


        // The notice text and title are set only when the notice turns on; any language other than
        // zh_CN or ja_JP gets English.
        if (gameCount <= 0)
        {
            if (notice.activeSelf != true)
            {
                notice.SetActive(true);
                if (language == "zh_CN")
                {
                    myGame.text = title_zh;
                    notice.GetComponent<Text>().text = notice_zh;
                }
                else if (language == "ja_JP")
                {
                    myGame.text = title_jp;
                    notice.GetComponent<Text>().text = notice_jp;
                }
                else
                {
                    myGame.text = title_en;
                    notice.GetComponent<Text>().text = notice_en;
                }
            }
            if (games.activeSelf)
            {
                games.SetActive(false);
            }
        }
        else
        {
            if (notice.activeSelf)
            {
                notice.SetActive(false);
            }
            if (!games.activeSelf)
            {
                games.SetActive(true);
            }
        }
        // InitPic runs one second later, so icons that arrived during the wait are used directly
        // and the rest go through repairMapPic.
        yield return new WaitForSeconds(1);
        InitPic();
        if (gameCount > 0)
        {
            if (language == "zh_CN")
            {
                myGame.text = title_zh;
            }
            else if (language == "ja_JP")
            {
                myGame.text = title_jp;
            }
            else
            {
                // Any unrecognized language is normalized to en_US.
                language = "en_US";
                myGame.text = title_en;
            }
        }
    }
}
