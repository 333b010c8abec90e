/*
 * A test object kept alive across scene loads. Each Space key press moves an index through the
 * four strings in strs, wrapping from 3 back to 0.
 */
using UnityEngine;
using UnityEngine.UI;
using HVR;
using UnityEngine.SceneManagement;

/// <summary>
/// 用于测试
/// </summary>
public class TestUI : MonoBehaviour
{

    PcManager pcManager;
    private void Awake()
    {
        DontDestroyOnLoad(this.gameObject);

    }
    public Text text;
    int index = 0;
    string[] strs = new string[] { "Connected to:ssssss", "Test UI:sd asdasdasd", "测试UI,哈哈哈哈哈哈哈", "测试UI, 哈哈哈哈哈哈哈" };
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            index++;
            index = index % strs.Length;
        }

    }
}
