using UnityEngine;

/// <summary>
/// The collider is off only while the player is climbing, so the player can pass through it.
/// </summary>
public class ClimbThroughable : MonoBehaviour {

	public Player player;

	// Use this for initialization
	void Start () {
		 
	}
	
	// Update is called once per frame
	void Update () {
        if (player.climbing)
        {
            GetComponent<BoxCollider2D>().enabled = false;
        }
        else
        {
            GetComponent<BoxCollider2D>().enabled = true;
        }
	}
}
