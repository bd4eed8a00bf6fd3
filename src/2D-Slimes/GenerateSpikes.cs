using UnityEngine;

public class GenerateSpikes : MonoBehaviour {

	public GameObject SpikePrefab;
	public float N; // Number of objects to create
	public bool DoInvert;

	void Start () {
		GenerateLine ();
	}

	void GenerateLine() {
		float sizeOfSprite = SpikePrefab.GetComponent<SpriteRenderer> ().bounds.size.x;

		// N is a float, so a fractional count rounds up: N = 2.5 gives three spikes.
		for (int i = 0; i < N; i++)
		{
			// Copies are laid edge to edge along x, one sprite width apart.
			GameObject GO = Instantiate(SpikePrefab, new Vector3(transform.position.x + sizeOfSprite*i, transform.position.y, transform.position.z), Quaternion.identity); // creates a cloned object (instance of 'clone' cannot exist without prefab)
			GO.gameObject.GetComponent<SpriteRenderer> ().sortingOrder = 10;
			GO.GetComponent<PolygonCollider2D> ().enabled = false;

			if (DoInvert) {
				GO.GetComponent<SpriteRenderer> ().flipY = true;
			}
		}
	}
}
