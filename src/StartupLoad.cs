/*
 * Starts loading scene loadThisSceneIndex asynchronously once the first frame after Start has
 * ended.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class StartupLoad : MonoBehaviour
{
    public int loadThisSceneIndex = 1; 	//The level to load when the game starts

    public virtual void Start()
    {
        StartCoroutine(LoadIt());
    }

    public virtual IEnumerator LoadIt()
    {
        yield return new WaitForEndOfFrame();
        AsyncOperation async = Application.LoadLevelAsync(loadThisSceneIndex);
        yield return async;
    }
}
