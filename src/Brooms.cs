/*
 * Shows brooms that follow the stone in play, tinted for the side that threw it. One instance is
 * kept in the static field. Brooms start hidden, EnableBrooms shows them for a given stone, and
 * DisableBrooms hides them again.
 */
using UnityEngine;

public class Brooms : MonoBehaviour
{
    public GameObject broomsParent;
    public Animator broomAnim;
    public Transform currentStone;
    public Color playerColor;
    public Color npcColor;
    public Material broomMaterial;

    // Singleton
    public static Brooms instance = null;

    private void Awake()
    {
        // Only 1 Singleton can exist
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this.gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        DisableBrooms();
    }

    public void StartSweeping()
    {
        broomAnim.SetBool("isSweeping", true);
    }

    public void StopSweeping()
    {
        broomAnim.SetBool("isSweeping", false);
    }

    public void EnableBrooms(Transform thisStone)
    {
        // Turn counts already point at the next thrower while a stone runs, so a false result here
        // means the player threw.
        if (GameEventHandler.instance.playerTurn() == false)
        {
            broomMaterial.color = playerColor;
        }
        else
        {
            broomMaterial.color = npcColor;
        }

        currentStone = thisStone;
        broomsParent.SetActive(true);
    }

    public void DisableBrooms()
    {
        broomsParent.SetActive(false);
        currentStone = null;
    }

    // Update is called once per frame
    void Update()
    {
        // Tracks the stone each frame; once DisableBrooms clears it, the brooms stay where they
        // stopped.
        if (currentStone)
            transform.position = currentStone.position;
    }
}
