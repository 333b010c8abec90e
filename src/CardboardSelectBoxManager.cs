/*
 * OnEnable parses the JSON returned by the bridge's UnityGetCardboardHmdList into a
 * CardboardListResult, and puts one copy of cardboardPrefab under content for each fovInfos entry.
 * On every enable it then marks each entry whose cardboard, serialised back to JSON, equals the
 * string saved under SetCardboardMsg. HideSelectBox only deactivates the object.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The viewer picker: fills its list from the phone the first time it opens, and marks the saved
/// viewer each time.
/// </summary>
public class CardboardSelectBoxManager : MonoBehaviour
{
    public GameObject cardboardPrefab;
    public Transform content;

    private List<CardboardPrefab> cardboards = new List<CardboardPrefab>();
    private bool loaded = false;

    private void OnEnable()
    {
        if (!loaded)
        {
            // loaded is set before the list is asked for, so a null or empty answer is never asked
            // for again on later opens.
            loaded = true;
            CardboardListResult result = JsonUtility.FromJson<CardboardListResult>(VALREVIOAndroidMethodManager.GetInstance().UnityGetCardboardHmdList());
            if (result != null && result.fovInfos != null)
            {
                foreach (Cardboard item in result.fovInfos)
                {
                    CardboardPrefab cardboard = Instantiate(cardboardPrefab, content).GetComponent<CardboardPrefab>();
                    cardboard.SetMessage(item);
                    cardboards.Add(cardboard);
                }
            }
        }
        string selected = PlayerPrefs.GetString("SetCardboardMsg");
        foreach (CardboardPrefab cardboard in cardboards)
        {
            // The match is an exact string comparison, so the saved JSON must be written exactly
            // as ToJson writes it.
            cardboard.IsSelect(JsonUtility.ToJson(cardboard.cardboard) == selected);
        }
    }

    public void HideSelectBox()
    {
        gameObject.SetActive(false);
    }
}
