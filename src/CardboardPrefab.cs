/*
 * Drives one selectable list entry built around a child named "Button" that holds a "Text" child.
 * SetMessage stores a Cardboard and shows its ename or cname depending on the current language.
 * Hover callbacks swap the button's sprite and text color unless IsSelect has pinned the entry. A
 * click sends the stored Cardboard as JSON to RequestSetHmdTrackingCenter, hides the parent select
 * box and saves the JSON in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardboardPrefab : MonoBehaviour {

    /// <summary>
    /// 高亮背景图
    /// </summary>
    public Sprite HighlightedBG;
    /// <summary>
    /// 普通背景图
    /// </summary>
    public Sprite NormalBG;
    public Cardboard cardboard;
    /// <summary>
    /// While true, the hover handlers return early, so moving the mouse away cannot undo the
    /// selected highlight.
    /// </summary>
    private bool selectStatus = false;
    void Start () {
        // Click is added with += and keeps other handlers, while enter and exit are assigned with
        // = and replace any earlier handler.
        EventTriggerListener.Get(transform.Find("Button")).onClick += OnClick;
        EventTriggerListener.Get(transform.Find("Button")).onEnter = OnPcEnter;
        EventTriggerListener.Get(transform.Find("Button")).onExit = OnPcExit;
    }

    /// <summary>
    /// PC鼠标进入显示高亮界面
    /// </summary>
    /// <param name="obj"></param>
    public void OnPcEnter(GameObject obj){
        if(selectStatus){
            return;
        }
        obj.transform.GetComponent<Image>().sprite = HighlightedBG;
        obj.transform.Find("Text").GetComponent<Text>().color = Color.white;
    }
    /// <summary>
    /// PC鼠标离开显示没有高亮界面
    /// </summary>
    /// <param name="obj"></param>
    public void OnPcExit(GameObject obj){
        if(selectStatus){
            return;
        }
        obj.transform.GetComponent<Image>().sprite = NormalBG;
        obj.transform.Find("Text").GetComponent<Text>().color = Color.black;
    }
    public void OnClick(GameObject obj)
    {
        string cardResult = JsonUtility.ToJson(cardboard);
        Debug.Log("select cardboard:" + cardResult);
        VALREVIOAndroidMethodManager.GetInstance().RequestSetHmdTrackingCenter(cardResult);
        // GetComponentInParent searches this object and its ancestors, so the entry must sit under
        // a CardboardSelectBoxManager.
        transform.GetComponentInParent<CardboardSelectBoxManager>().HideSelectBox();
        // Stores a flag and the same JSON string under fixed keys.
        PlayerPrefs.SetString("SetCardboard", "True");
        PlayerPrefs.SetString("SetCardboardMsg", cardResult);
        // Resets the look to normal even if the entry is selected, but leaves selectStatus
        // unchanged, so hover exit stays ignored.
        obj.transform.GetComponent<Image>().sprite = NormalBG;
        obj.transform.Find("Text").GetComponent<Text>().color = Color.black;
    }
    public void IsSelect(bool selected){
        selectStatus = selected;
        if(selectStatus){
            transform.Find("Button").GetComponent<Image>().sprite = HighlightedBG;
            transform.Find("Button/Text").GetComponent<Text>().color = Color.white;
        }else{
            transform.Find("Button").GetComponent<Image>().sprite = NormalBG;
            transform.Find("Button/Text").GetComponent<Text>().color = Color.black;
        }
    }
    public void SetMessage(Cardboard cardboard){
        this.cardboard = cardboard;
        // Any language other than English shows cname.
        if(LanguageManager.Instance.language == Language.English){
            transform.Find("Button/Text").GetComponent<Text>().text = cardboard.ename;
        }else{
            transform.Find("Button/Text").GetComponent<Text>().text = cardboard.cname;
        }

    }
}
