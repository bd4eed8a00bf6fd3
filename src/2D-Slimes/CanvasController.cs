/*
 * Loads the scene whose name is passed in, replacing the current one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CanvasController : MonoBehaviour {

	public void LoadLevel(string Scene) {
		SceneManager.LoadScene (Scene);
	}
}
