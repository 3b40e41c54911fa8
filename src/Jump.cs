/*
 * Lets the body jump up to maxJumps times before the count resets. Each Space press sets the
 * vertical velocity to jumpVelocity, and the count resets whenever the vertical velocity is
 * exactly zero.
 */
using UnityEngine;

public class Jump : MonoBehaviour {
	
	public int maxJumps = 2;
	[Range(1f, 15f)]
	public float jumpVelocity;
	Rigidbody2D myBody;
	private int jumpCount;

	// Use this for initialization
	void Start () {
		myBody = GetComponent<Rigidbody2D>();
	}
	
	// Update is called once per frame
	void Update () {
        if (jumpCount < maxJumps && Input.GetKeyDown("space"))
        {
            GetComponent<Rigidbody2D>().velocity = Vector2.up * jumpVelocity;
            jumpCount += 1;
        }

        if (myBody.velocity.y == 0)
        {
            jumpCount = 0;
        }
    }
}
