/*
 * Starts loading a scene in the background when the object starts, but holds it back from
 * activating until Load is called, which lets the loaded scene switch in.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AsyncScene : MonoBehaviour
{
    [SerializeField] private int sceneId;
    [SerializeField] private LoadSceneMode _mode;

    private bool loaded;
    private AsyncOperation operation;

    void Start()
    {
        PrepareScene();
    }

    private void PrepareScene()
    {
        operation = SceneManager.LoadSceneAsync(sceneId, _mode);
        // While activation is held back, Unity stops the load at 0.9 progress and completed does
        // not fire yet.
        operation.allowSceneActivation = false;
        operation.priority = 10000;
        operation.completed += async => Debug.Log("Loaded scene async!");
    }

    public void Load()
    {
        operation.allowSceneActivation = true;
        Debug.Log("Loading async");
    }
}
