/*
 * LoadUserDataFinish replaces the current scene with the one named lobbyScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingManager : MonoBehaviour {

	void Start () {
		
	}

	public void LoadUserDataFinish()
	{
		SceneManager.LoadScene ("lobbyScene");
	}
}
