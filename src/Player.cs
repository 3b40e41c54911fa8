/*
 * Moves a 2D rigidbody each physics step from the Horizontal and Vertical axes, allowing vertical
 * input only while onStairs, which LadderScript sets. Horizontal velocity is rebuilt from input
 * every step. Climbing replaces the whole velocity, and ClimbThroughable reads climbing to disable
 * its collider.
 */
using UnityEngine;

public class Player : MonoBehaviour {

	public float speed;
	private Rigidbody2D playerBody;
	public bool onStairs;
	public bool climbing;
	public float fallMultiplier = 2f;
	public float lowJumpMultiplier = 2f;


	// Use this for initialization
	void Start () 
	{
		playerBody = GetComponent<Rigidbody2D> ();
	}

	void FixedUpdate(){
		Vector2 moveVector = new Vector2(0, 0);
		if (Input.GetAxis ("Horizontal") != 0){
			moveVector += new Vector2 (Input.GetAxis ("Horizontal"), 0);
			climbing = false;
		}
		if (onStairs && Input.GetAxis("Vertical") != 0){
			moveVector += new Vector2 (0, Input.GetAxis ("Vertical"));
			climbing = true;
		}

		// Zeroes the x velocity and keeps y, so horizontal speed never builds up across steps.
		playerBody.velocity = playerBody.velocity - new Vector2(playerBody.velocity.x, 0);

		if (!onStairs) {
			climbing = false;
		}

        // Falling with a fresh Space press adds (fallMultiplier − 1) extra gravity, one extra g
        // with the default 2, on top of the input.
        if (playerBody.velocity.y < 0 && Input.GetKeyDown("space"))
        {
            playerBody.velocity += Vector2.up * Physics2D.gravity.y * (fallMultiplier - 1) * Time.deltaTime + moveVector * speed;
            climbing = false;
        }
        else if (playerBody.velocity.y > 0 && !Input.GetKey("space") && !climbing)
        {
            // Rising with Space released adds extra gravity, so a released jump ends lower.
            playerBody.velocity += Vector2.up * Physics2D.gravity.y * (lowJumpMultiplier - 1) * Time.deltaTime + moveVector * speed;
            climbing = false;
        }
        else if (!climbing)
        {
            playerBody.velocity += moveVector * speed;
        }
        else if (climbing)
        {
            // On the ladder the velocity is replaced by input × speed, so the body stops when no
            // key is held.
            playerBody.velocity = moveVector * speed;
        }
	}
}
