using UnityEngine;

public class LadderScript : MonoBehaviour {

    public Player player;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Any collider entering or leaving sets onStairs, not only the player.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        player.onStairs = true;
    }
    void OnTriggerExit2D(Collider2D other)
    {
        player.onStairs = false;
    }
}
