using UnityEngine;

public class FloorScript : MonoBehaviour {

	public Player player;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Both trigger handlers are empty, so entering or leaving the floor has no effect.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
    }
    void OnTriggerExit2D(Collider2D other)
    {
    }
}
