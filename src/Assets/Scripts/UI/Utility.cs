/*
 * Wraps loading a scene by name and opening a URL in public one-argument methods.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Utility : MonoBehaviour {

	public void LoadLevel(string _level_name){
		SceneManager.LoadScene (_level_name);
	}

	public void LoadURL(string _url){
		Application.OpenURL (_url);
	}

}
