/*
 * Drives a player on the z = 0 plane through a CharacterController, reading horizontal input, jump
 * and mouse aim each frame. Update sends control to one of two paths: the normal path runs
 * HandleMoveInput for walking, jumping and gravity, then HandleLookInput to aim and turn the model
 * toward the mouse. The dash path, started by the DashInLookDir coroutine, moves at a fixed
 * velocity. The aim point stored by HandleLookInput is shared state read by LookPos, LookDir and
 * the dash. PlayerAnimation, PlayerHealthHandler and the assigned GroundDetector are needed by
 * Update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PlayerMovementController : MonoBehaviour {
	public float movementSpeed;

	public float jumpSpeed;

	public float fallSpeed;

	public float chestHeight;

	public GameObject playerModel;

	public GroundDetector groundDetector;

	private float airYSpeed;

	private Vector3 lastMoveDir;

	private Vector3 lookPos;

	private bool isDashing;

	private Vector3 dashVelocity;

	private CharacterController charController;

	private PlayerAnimation playerAnims;

	private PlayerHealthHandler healthHandler;

	/// <summary>
	/// Inspector defaults; a jump starts at 20 units/s upward and gravity pulls toward a 10 units/s
	/// fall.
	/// </summary>
	public PlayerMovementController() {
		movementSpeed = 5f;
		jumpSpeed = 20f;
		fallSpeed = 10f;
		chestHeight = 1f;
		lastMoveDir = Vector3.zero;
		dashVelocity = Vector3.zero;
	}

	public virtual void Start() {
		charController = (CharacterController) GetComponent(typeof(CharacterController));
		playerAnims = (PlayerAnimation) GetComponent(typeof(PlayerAnimation));
		healthHandler = (PlayerHealthHandler) GetComponent(typeof(PlayerHealthHandler));
	}

	public virtual void Update() {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
		}
		// A dead player gets no movement, aim or position clamp, though Escape still quits.
		if (healthHandler.IsDead()) {
			return;
		}
		// While dashing, walking, jumping, gravity and aiming are all skipped.
		if (isDashing) {
			DashUpdate();
		} else {
			HandleMoveInput();
			HandleLookInput();
		}
		// Forces z back to 0 after any move, so the player stays on the 2D plane.
		Vector3 newPos = transform.position;
		newPos.z = 0;
		transform.position = newPos;
	}

	private void DashUpdate() {
		// Only the dash velocity is applied, so there is no gravity during a dash.
		charController.Move(dashVelocity * Time.deltaTime);
		float dashRotationSpeed = 10f;
		playerModel.transform.rotation = Quaternion.Slerp(playerModel.transform.rotation, Quaternion.LookRotation(dashVelocity.normalized, Vector3.up), Time.deltaTime * dashRotationSpeed);
	}

	private void HandleMoveInput() {
		float moveSpeedStep = Input.GetAxisRaw("Horizontal");
		Vector3 moveDir = transform.TransformDirection(new Vector3(moveSpeedStep, 0, 0));
		// Raw axis is -1, 0 or 1, so normalizing gives a unit vector or zero.
		moveDir = moveDir.normalized;
		Vector3 movement = default(Vector3);
		if (moveDir.magnitude > 0) {
			lastMoveDir = moveDir;
			movement = moveDir * movementSpeed;
		}
		// Vertical speed applies while airborne or rising. Each frame it eases toward -fallSpeed:
		// at deltaTime 0.0167 the factor is about 0.067, so 20 becomes about 18.
		if (!charController.isGrounded || airYSpeed > 0) {
			movement.y += airYSpeed;
			airYSpeed = Mathf.Lerp(airYSpeed, -fallSpeed, Time.deltaTime * 4);
		} else {
			playerAnims.DidLand();
		}
		// Jumping relies on the GroundDetector, not the CharacterController's own grounded flag.
		if (IsGrounded()) {
			if (Input.GetKey(KeyCode.Space) || Input.GetAxisRaw("Vertical") > 0) {
				airYSpeed = jumpSpeed;
				playerAnims.StartCoroutine(playerAnims.DidJump());
			}
		} else {
			playerAnims.isFalling = true;
		}
		// Speeds are per second, so they are scaled to this frame before moving.
		movement *= Time.deltaTime;
		charController.Move(movement);
		if (Mathf.Abs(moveSpeedStep) > 0.01f) {
			playerAnims.isRunning = true;
		} else {
			playerAnims.isRunning = false;
		}
	}

	private void HandleLookInput() {
		Vector3 playerChest = ChestPos();
		Vector3 mousePos = Input.mousePosition;
		// The depth is the camera's distance to the z = 0 plane, so the mouse projects onto the
		// player's plane.
		mousePos.z = -Camera.main.transform.position.z;
		lookPos = Camera.main.ScreenToWorldPoint(mousePos);
		Vector3 relativeMouse = lookPos - playerChest;
		// The angle is measured from +x: an offset of (1, 1) gives 45 degrees and (-1, 0) gives
		// 180.
		float angleInRad = Mathf.Atan2(relativeMouse.y, relativeMouse.x);
		float angleInDegrees = Mathf.Rad2Deg * angleInRad;
		playerAnims.SetLookDegreesAngle(angleInDegrees);
		float rotateSpeed = 10f;
		Vector3 lookDir = default(Vector3);
		// The model faces right or left, turned partly toward -z, depending on which side of the
		// chest the aim point lies.
		if (lookPos.x > playerChest.x) {
			lookDir = new Vector3(1, 0, -1);
		} else {
			lookDir = new Vector3(-1, 0, -1);
		}
		playerModel.transform.rotation = Quaternion.Slerp(playerModel.transform.rotation, Quaternion.LookRotation(lookDir, Vector3.up), Time.deltaTime * rotateSpeed);
		// z is zeroed after use, so LookDir and the dash stay in the plane.
		lookPos.z = 0;
	}

	public virtual IEnumerator DashInLookDir(float aDashSecs, float aDashSpeed) {
		// The direction is taken once at the start, so the dash keeps going straight even if the
		// mouse moves.
		dashVelocity = LookDir() * aDashSpeed;
		isDashing = true;
		yield return new WaitForSeconds(aDashSecs);
		EndDash();
	}

	public virtual void EndDash() {
		isDashing = false;
		dashVelocity = Vector3.zero;
	}

	public virtual bool IsGrounded() {
		return groundDetector.onGround;
	}

	public virtual Vector3 LookPos() {
		return lookPos;
	}

	/// <summary>
	/// This is the unit vector from the chest to the last aim point; it is zero when the two
	/// coincide.
	/// </summary>
	public virtual Vector3 LookDir() {
		return (lookPos - ChestPos()).normalized;
	}

	public virtual Vector3 ChestPos() {
		Vector3 chestPos = transform.position;
		chestPos.y += chestHeight;
		return chestPos;
	}

	public virtual void Main() {
	}
}
