/*
 * Drives the player's 2D motion. Running and post-wall-jump steering happen in physics steps,
 * while jumps, wall jumps, gravity flips and the restart and mute keys are read each rendered
 * frame. Contact is sensed by short raycasts that start 0.51 units out from the centre. Gravity is
 * the global Physics2D.gravity: it is reset to downward in Start and flipped in place, and jump
 * directions follow its sign. PlayerManager plays the sounds and re-enables this component after a
 * death.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerMove : MonoBehaviour {

	public float SpeedVelocity;
	public float JumpVelocity;
	/// <summary>
	/// Share of JumpVelocity used as the sideways push in a wall jump.
	/// </summary>
	float jumpRatio = 0.6f;

	PlayerManager playerManager;
	Rigidbody2D rb;
	float _rayDistance;

	/// <summary>
	/// Allows one gravity flip per airborne stretch. A flip from the ground or any collision
	/// re-arms it.
	/// </summary>
	bool _canSwitchInAir;

	//Wall-Jumping
	bool canMove;
	/// <summary>
	/// Multiplier on the steering force applied while canMove is false.
	/// </summary>
	float _airFriction;
	bool _wallFreeze;
	/// <summary>
	/// Set to -1 after jumping off a right wall and to 1 after a left wall.
	/// </summary>
	int _lastWallJumpDirection;

	// Use this for initialization
	void Start () {
		_airFriction = 5f;
		_canSwitchInAir = true;
		canMove = true;
		_rayDistance = 0.2f;
		// Resets the global gravity whenever the scene starts, so a flip never carries into a
		// reload or the next level.
		Physics2D.gravity = new Vector2 (0, -30.48f);

		transform.eulerAngles = new Vector3 (0, 0, 0);
		rb = GetComponent<Rigidbody2D> ();
		playerManager = GetComponent<PlayerManager> ();

		//Physics stabilization
		Application.targetFrameRate = 60;
	}


	/// <summary>
	/// Movement writes Rigidbody2D velocity, so it runs in the physics step. Key presses are read
	/// in Update because GetKeyDown is true only in the frame of the press.
	/// </summary>
	void FixedUpdate(){
		Move ();
	}

	// Update is called once per frame
	void Update () {
		Jump ();

		GravityChange ();
	}
		
	void Move(){
		if (isGrounded () || canMove) {
			if (!_wallFreeze) {

				//Moving on surface movements
				float right = Input.GetAxisRaw ("Horizontal");
				// The raw axis is -1, 0 or 1, so speed jumps straight to plus or minus
				// SpeedVelocity with no ramp. Vertical velocity is kept.
				rb.velocity = new Vector2 (right * SpeedVelocity, rb.velocity.y);
			}
		}

		//Airborne and wallJump's(canMove False) movements
		if (!canMove && !isGrounded ()) {
			float horizontal = Input.GetAxis ("Horizontal");
			// Force is added only when steering back toward the wall just left; pressing away adds
			// nothing, so the wall jump's own arc holds. For example, with SpeedVelocity 8 and
			// full input the push is 8 * 5 = 40 per physics step.
			if(_lastWallJumpDirection == -1 && horizontal > 0)
				rb.AddForce (new Vector2 (horizontal * SpeedVelocity * _airFriction, 0));
			if(_lastWallJumpDirection == 1 && horizontal < 0)
				rb.AddForce (new Vector2 (horizontal * SpeedVelocity * _airFriction, 0));
		}


	}

	void Jump(){
		if (Input.GetKeyDown (KeyCode.Space) || Input.GetKeyDown(KeyCode.Joystick1Button1) || Input.GetKeyDown (KeyCode.W) || Input.GetKeyDown (KeyCode.UpArrow)) {
			
			if (isGrounded ()) {
				// -gravity.normalized.y is 1 under normal gravity and -1 when flipped, so the jump
				// always leaves the surface the player stands on.
				rb.velocity = new Vector2 (rb.velocity.x, JumpVelocity * -Physics2D.gravity.normalized.y);
				playerManager.Jumped ();
			} else if (isTouchingRight () && !isGrounded ()) {
				// A right-wall jump pushes left at 0.6 * JumpVelocity. For 0.4 s it hands
				// horizontal control to the steering branch of Move.
				rb.velocity = new Vector2 (-JumpVelocity * jumpRatio, JumpVelocity * -Physics2D.gravity.normalized.y);
				canMove = false;
				StartCoroutine (CanMoveCoroutine (0.4f));
				_lastWallJumpDirection = -1;
				playerManager.Jumped ();
			} else if (isTouchingLeft () && !isGrounded ()) {
				rb.velocity = new Vector2 (JumpVelocity * jumpRatio, JumpVelocity * -Physics2D.gravity.normalized.y);
				canMove = false;
				StartCoroutine (CanMoveCoroutine (0.4f));
				_lastWallJumpDirection = 1;
				playerManager.Jumped ();
			}
		}

		//Restart debug
		if (Input.GetKeyDown (KeyCode.R)) {
			SceneManager.LoadScene (SceneManager.GetActiveScene().buildIndex);
		}

		if (Input.GetKeyDown (KeyCode.M)) {
			if (AudioListener.volume == 1) {
				AudioListener.volume = 0;
			} else {
				AudioListener.volume = 1;
			}
		}

		// While airborne against a wall, the freeze stops Move from overwriting horizontal
		// velocity. It is set again on every such frame, and each of those frames also queues a
		// 0.5 s clear. Losing wall contact clears it at once.
		if (!isGrounded () && isTouchingLeft ()) {
			_wallFreeze = true;
			StartCoroutine (UnfreezeFromWall(0.5f));
		} else if (!isGrounded () && isTouchingRight ()) {
			_wallFreeze = true;
			StartCoroutine (UnfreezeFromWall (0.5f));
		} else 
			_wallFreeze = false;
	}

	void GravityChange(){
		//Changed gravity

			if (Input.GetKeyDown (KeyCode.LeftShift) || Input.GetKeyDown (KeyCode.RightShift) || Input.GetKeyDown(KeyCode.Joystick1Button5)) {
				
				// A flip from the ground re-arms the air flip. In the air only one flip is allowed
				// until that happens or until any collision.
				if (isGrounded ()) {
					_canSwitchInAir = true;
					playerManager.GravityShifted ();
					Physics2D.gravity = new Vector2 (0, Physics2D.gravity.y * -1);

				} else if (!isGrounded () && _canSwitchInAir) {
					_canSwitchInAir = false;
					playerManager.GravityShifted ();
					Physics2D.gravity = new Vector2 (0, Physics2D.gravity.y * -1);
				}

				//Flip gravity
				if (Physics2D.gravity.y > 0)
					transform.eulerAngles = new Vector3 (0, 0, 180);
				else
					transform.eulerAngles = Vector3.zero;
			} 
	}

	bool isGrounded(){
		// Three rays of 0.2 units start 0.51 units below the centre at x offsets -0.4, 0 and 0.4,
		// and three mirrored rays point up. A hit on any collider, with no layer filter, counts,
		// so touching a ceiling also reads as grounded.
		RaycastHit2D sideShotMiddle = Physics2D.Raycast (transform.position + Vector3.down * 0.51f, Vector2.down, _rayDistance);
		RaycastHit2D sideShotRight = Physics2D.Raycast (new Vector3(transform.position.x + 0.4f, transform.position.y - 0.51f, 0), Vector2.down, _rayDistance);
		RaycastHit2D sideShotLeft = Physics2D.Raycast (new Vector3 (transform.position.x - 0.4f, transform.position.y - 0.51f, 0), Vector2.down, _rayDistance);

		RaycastHit2D InvertedsideShotMiddle = Physics2D.Raycast (transform.position + Vector3.up * 0.51f, Vector2.up, _rayDistance);
		RaycastHit2D InvertedsideShotRight = Physics2D.Raycast (new Vector3(transform.position.x + 0.4f, transform.position.y + 0.51f, 0), Vector2.up, _rayDistance);
		RaycastHit2D InvertedsideShotLeft = Physics2D.Raycast (new Vector3 (transform.position.x - 0.4f, transform.position.y + 0.51f, 0), Vector2.up, _rayDistance);
		//When on Entity
		if (sideShotMiddle.collider != null || sideShotRight.collider != null || sideShotLeft.collider != null)
			return true;

		if (InvertedsideShotMiddle.collider != null || InvertedsideShotRight.collider != null || InvertedsideShotLeft.collider != null)
			return true;


		return false;

	}

	bool isTouchingRight(){
		
		// Uses the same three-ray pattern pointing right, at y offsets -0.4, 0 and 0.4.
		// isTouchingLeft mirrors it.
		RaycastHit2D sideShotMiddle = Physics2D.Raycast (transform.position + Vector3.right * 0.51f, Vector2.right, _rayDistance);
		RaycastHit2D sideShotTop = Physics2D.Raycast (new Vector3(transform.position.x + 0.51f, transform.position.y + 0.4f, 0), Vector2.right, _rayDistance);
		RaycastHit2D sideShotBottom = Physics2D.Raycast (new Vector3 (transform.position.x + 0.51f, transform.position.y - 0.4f, 0), Vector2.right, _rayDistance);

		if (sideShotMiddle.collider != null || sideShotTop.collider != null || sideShotBottom.collider != null)
			return true;
		return false;
	}

	bool isTouchingLeft(){
		RaycastHit2D sideShotMiddle = Physics2D.Raycast (transform.position + Vector3.left * 0.51f, Vector2.left, _rayDistance);
		RaycastHit2D sideShotTop = Physics2D.Raycast (new Vector3(transform.position.x - 0.51f, transform.position.y + 0.4f, 0), Vector2.left, _rayDistance);
		RaycastHit2D sideShotBottom = Physics2D.Raycast (new Vector3 (transform.position.x - 0.51f, transform.position.y - 0.4f, 0), Vector2.left, _rayDistance);

		if (sideShotMiddle.collider != null || sideShotTop.collider != null || sideShotBottom.collider != null)
			return true;
		return false;

	}

	IEnumerator CanMoveCoroutine(float _timeToWait){
		yield return new WaitForSeconds (_timeToWait);
		canMove = true;
	}

	IEnumerator UnfreezeFromWall(float _time){
		yield return new WaitForSeconds (_time);
		_wallFreeze = false;
	}

	/// <summary>
	/// Any collision, including a wall, re-arms the air flip.
	/// </summary>
	void OnCollisionEnter2D(){
		_canSwitchInAir = true;
	}
}
