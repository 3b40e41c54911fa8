/*
 * Opens a door when the player presses Return inside its trigger, and closes the linked door at
 * the same time. Update keeps the collider and sprite in step with isOpen, so a door closed by its
 * partner reappears and blocks again.
 */
using UnityEngine;

public class DoorScript : MonoBehaviour {

    private bool inRange;
    public bool isOpen;
    public DoorScript doorOther;
    public BoxCollider2D doorCollider;

	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		// GetKeyDown fires once per press. Opening this door also closes doorOther, so of the pair
		// only this one is left open.
		if (inRange && Input.GetKeyDown(KeyCode.Return))
        {
            isOpen = true;
            doorOther.isOpen = false;
        }

        // The collider and sprite are switched only when they disagree with isOpen.
        if (isOpen && doorCollider.enabled)
        {
            doorCollider.enabled = false;
            gameObject.GetComponent<SpriteRenderer>().enabled = false;
        }
        else if(!isOpen && !doorCollider.enabled)
        {
            doorCollider.enabled = true;
            gameObject.GetComponent<SpriteRenderer>().enabled = true;
        }
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        print("Object in Range");
        if (other.gameObject.tag == "Player")
        {
            print("Player in Range");
            inRange = true;
            
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            inRange = false;
            
        }
    }

}
