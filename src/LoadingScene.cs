/*
 * Loads the scene named in the static curScene asynchronously as soon as this object starts, so
 * curScene must be set before then. Update checks the operation but takes no action.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadingScene : MonoSingleton<LoadingScene>
{
    public static string curScene;
    AsyncOperation m_Async;
    public LoadingScene()
	{
    }
	void Awake(){
		base.Awake ();
	}

    void Start()
    {
        base.Start();
        m_Async = null;
        StartCoroutine(LoadScene());
    }
    IEnumerator LoadScene()
    {
        m_Async = Application.LoadLevelAsync(curScene);
        yield return m_Async;
    }
    
    public void Update()
    {
        if (m_Async == null)
            return;
        if (!m_Async.isDone)
        {
        }
    }
}
