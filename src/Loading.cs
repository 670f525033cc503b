using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Sits on each scene's LoadingScreen; showing that screen loads the build index set in SceneToLoad.
/// </summary>
public class Loading : MonoBehaviour
{
    public static int SceneToLoad;
    void OnEnable()
    {
        SceneManager.LoadScene(SceneToLoad);
    }
}
