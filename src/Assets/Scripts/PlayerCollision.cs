/*
 * Routes the player's 2D trigger contacts by the other collider's tag: death, checkpoint saving,
 * camera offset flips, camera colour changes or loading a bonus scene. Only the first matching tag
 * in the chain acts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerCollision : MonoBehaviour {

	PlayerManager playerManager;


	// Use this for initialization
	void Start () {
		playerManager = GetComponent<PlayerManager> ();
	}

	void OnTriggerEnter2D(Collider2D col){
		if (col.tag == "Hazard")
			playerManager.Die ();
		else if (col.tag == "Spawnpoint")
			playerManager.SetSpawnPoint (transform.position);

		else if (col.tag == "SwitchYoffset") {
			// Negates the camera's follow offset, then destroys the trigger so the flip happens
			// once and passing back through does nothing.
			Camera.main.GetComponent<CameraFollow> ().yOffset *= -1;
			Destroy (col.gameObject);
		} else if (col.tag == "SwitchXoffset") {
			Camera.main.GetComponent<CameraFollow> ().xOffset *= -1;
			Destroy (col.gameObject);
		} else if (col.tag == "CameraRed") {
			Camera.main.GetComponent<CameraColorAnimation>().ChangeTargetColor (Color.red);

		} else if (col.tag == "CameraGreen") {
			Camera.main.GetComponent<CameraColorAnimation>().ChangeTargetColor (Color.green);

		} else if (col.tag == "CameraBlue") {
			Camera.main.GetComponent<CameraColorAnimation>().ChangeTargetColor (Color.blue);
		} else if (col.tag == "BonusLevel") {
			SceneManager.LoadScene ("Level9Extra");
		}

	}

}
