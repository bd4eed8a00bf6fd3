/*
 * Drives the player with raycast ground and wall checks: horizontal input sets velocity only while
 * grounded, Space jumps off the ground or a wall, Shift flips global gravity, R reloads the scene
 * and M toggles sound. Velocity for walking is set in FixedUpdate, while key presses are read in
 * Update because GetKeyDown is only true in the frame the key went down.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayerMoveV2 : MonoBehaviour {

	public float SpeedVelocity;
	public float JumpVelocity;

	private PlayerManager playerManager;

	private Rigidbody2D rb;

	private float _rayDistance;

	void Start () {
		// Rays reach only 0.1 units past the body's edge, so only close contact counts.
		_rayDistance = 0.1f;

		//Used for gravity change
		Physics2D.gravity = new Vector2(0f, -30.48f);
		// Gravity is a global value and flipping it also rotates the player, so both are reset to
		// upright at start.
		transform.eulerAngles = new Vector3 (0f, 0f, 0f);

		rb = GetComponent<Rigidbody2D>();
		playerManager = GetComponent<PlayerManager>();
	}

	void FixedUpdate () {
		Move();
	}

	void Update () {
		Jump();
		GravityChange();
	}
		
	void Move() {
		if (isGrounded()) {
			float horizontalInput = Input.GetAxisRaw("Horizontal");
			// Keeps vertical velocity so falls and jumps are not cancelled; in the air horizontal
			// velocity is left alone, so steering only works on the ground.
			rb.velocity = new Vector2 (horizontalInput*SpeedVelocity, rb.velocity.y);
		} 
	}

	void Jump() {
		if (Input.GetKeyDown(KeyCode.Space)) {
			if (isGrounded()) {
				// -gravity.normalized.y is 1 when gravity points down and -1 when it points up, so
				// the jump always leaves the surface; e.g. gravity (0, 30.48) gives a vertical
				// velocity of -JumpVelocity.
				rb.velocity = new Vector2(rb.velocity.x, JumpVelocity*-Physics2D.gravity.normalized.y);
				playerManager.Jumped();
			} 
			else {
				int referenceFrameRate = 60;
				print (JumpVelocity * referenceFrameRate * Time.deltaTime);

				// A wall jump pushes away from the wall and away from the floor by JumpVelocity
				// each; the right wall is checked first, so touching both jumps left.
				if (isTouchingRight() && !isGrounded()) {
					rb.velocity = new Vector2(-JumpVelocity, JumpVelocity*-Physics2D.gravity.normalized.y);
					playerManager.Jumped();
				} 
				else if (isTouchingLeft() && !isGrounded()) {
					rb.velocity = new Vector2(JumpVelocity, JumpVelocity*-Physics2D.gravity.normalized.y);
					playerManager.Jumped();
				}
			}	
		}

		if (Input.GetKeyDown (KeyCode.R)) {
			SceneManager.LoadScene (SceneManager.GetActiveScene ().buildIndex); //Reload Scene
		}

		if (Input.GetKeyDown (KeyCode.M)) {
			// Any volume other than exactly 1 counts as muted and is set back to 1.
			if (AudioListener.volume == 1) {
				AudioListener.volume = 0;
			} else {
				AudioListener.volume = 1;
			}
		}
	}

	void GravityChange() {
		if (Input.GetKeyDown (KeyCode.LeftShift) || Input.GetKeyDown (KeyCode.RightShift)) {
			// Gravity flips only when grounded, but the rotation below is still set from the
			// current gravity on every Shift press.
			if (isGrounded ()) {
				Physics2D.gravity = new Vector2 (0, Physics2D.gravity.y * -1); // Change gravity
			}

			if (Physics2D.gravity.y > 0) {
				transform.eulerAngles = new Vector3 (0f, 0f, 180f); 
			} else {
				transform.eulerAngles = Vector3.zero;
			}
		}
	}
		
	/// <summary>
	/// Casts three short rays down from just below the body (at the centre and 0.4 to each side)
	/// and three up from just above it. A hit on either side counts, so standing on a floor or on a
	/// ceiling under flipped gravity both return true.
	/// </summary>
	bool isGrounded() {
		RaycastHit2D groundRay = Physics2D.Raycast(transform.position+Vector3.down*0.51f, Vector2.down, _rayDistance);
		RaycastHit2D groundRay2 = Physics2D.Raycast (new Vector3 (transform.position.x + 0.4f, transform.position.y-0.51f, 0f), 
			Vector2.down, _rayDistance);
		RaycastHit2D groundRay3 = Physics2D.Raycast (new Vector3 (transform.position.x - 0.4f, transform.position.y-0.51f, 0f), 
			Vector2.down, _rayDistance);

		RaycastHit2D invertedGroundRay = Physics2D.Raycast(transform.position+Vector3.up*0.51f, Vector2.up, _rayDistance);
		RaycastHit2D invertedGroundRay2 = Physics2D.Raycast (new Vector3 (transform.position.x + 0.4f, transform.position.y + 0.51f, 0f), 
			Vector2.up, _rayDistance);
		RaycastHit2D invertedGroundRay3 = Physics2D.Raycast (new Vector3 (transform.position.x - 0.4f, transform.position.y + 0.51f, 0f), 
			Vector2.up, _rayDistance);

		if (groundRay.collider != null || groundRay2.collider != null || groundRay3.collider != null) {
			return true;
		}

		if (invertedGroundRay.collider != null || invertedGroundRay2.collider != null || invertedGroundRay3.collider != null) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// Three rays to the right from 0.51 units out, at the centre and 0.4 above and below; any hit
	/// means touching.
	/// </summary>
	bool isTouchingRight() {
		RaycastHit2D rightRay = Physics2D.Raycast(transform.position+Vector3.right*0.51f, Vector2.right, _rayDistance);
		RaycastHit2D rightRay1 = Physics2D.Raycast (new Vector3 (transform.position.x + 0.51f, transform.position.y + 0.4f, 0f), 
			Vector2.right, _rayDistance);
		RaycastHit2D rightRay2 = Physics2D.Raycast (new Vector3 (transform.position.x + 0.51f, transform.position.y - 0.4f, 0f), 
			Vector2.right, _rayDistance);

		if (rightRay.collider != null || rightRay1.collider != null || rightRay2.collider != null) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Mirror of isTouchingRight toward the left.
	/// </summary>
	bool isTouchingLeft() {
		RaycastHit2D leftRay = Physics2D.Raycast(transform.position+Vector3.left*0.51f, Vector2.left, _rayDistance);
		RaycastHit2D leftRay1 = Physics2D.Raycast (new Vector3 (transform.position.x - 0.51f, transform.position.y + 0.4f, 0f), 
			Vector2.left, _rayDistance);
		RaycastHit2D leftRay2 = Physics2D.Raycast (new Vector3 (transform.position.x - 0.51f, transform.position.y - 0.4f, 0f), 
			Vector2.left, _rayDistance);

		if (leftRay.collider != null || leftRay1.collider != null || leftRay2.collider != null) {
			return true;
		}
		return false;
	}
}
