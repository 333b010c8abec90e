/*
 * Shows the loading UI in Awake. It then loads the "main" scene additively with activation held
 * back, allows activation after at least four seconds, waits for the load to finish and hides the
 * loading UI.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingManager : MonoBehaviour
{
    public GameObject loadingUI;

    private AsyncOperation op;
    private void Awake()
    {
        //加载启动页
        LoadSplashImage();
    }
    private IEnumerator Start()
    {
        //加载场景
        yield return null;
        op = SceneManager.LoadSceneAsync("main", LoadSceneMode.Additive);
        op.allowSceneActivation = false;
        yield return null;
        yield return new WaitForSeconds(4f); 
        op.allowSceneActivation = true;
        yield return op;
        loadingUI.SetActive(false);

    }
    //加载启动页
    void LoadSplashImage()
    {
        loadingUI.SetActive(true);

    }
}
