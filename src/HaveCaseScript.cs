/*
 * Switches the game into its next phase after the case is taken. haveCase changes the player
 * sprite, shows the barkeeper's lines, clears the ActionScript text, and closes and locks a door.
 * enterBar hides each guard's GameObject child and starts a timer. Update then waits for the
 * summed text pauses plus one second, enables the barkeeper's NPCScript and BarkeeperScript, and
 * deactivates this object.
 */
using UnityEngine;

public class HaveCaseScript : MonoBehaviour {

    public string[] textBaarkeeperin;
    public float[] waitBetweenTextInSec;
    public GameObject barkeeperText;
    public Material visibleMaterial;
    public Material invisibleMaterial;

    private float wait;

    private bool isenterBar;
    private float time;

    private GameObject player;
    
    public GameObject doorToClose;

    private GameObject[] guards;

    // Use this for initialization
    void Start () {
        // wait is the sum of the per-line pauses; for {2, 3} it is 5, so Update switches after
        // more than 6 seconds.
        foreach (float f in waitBetweenTextInSec)
        {
            wait += f;
        }
        player = GameObject.FindGameObjectWithTag("Player");
        // Only this local array is filled, and at least one object tagged guard must exist.
        GameObject[] guards = GameObject.FindGameObjectsWithTag("guard");
        // This changes the shared material asset, so every renderer using it changes too.
        guards[0].transform.FindChild("GameObject").GetComponent<Renderer>().sharedMaterial.CopyPropertiesFromMaterial(visibleMaterial);
    }

    void Update() {
        if (isenterBar) {
            time += Time.deltaTime;
            if (time > wait + 1)
            {
                barkeeperText.transform.parent.GetComponent<NPCScript>().enabled = true;
                barkeeperText.transform.parent.GetComponent<BarkeeperScript>().enabled = true;
                isenterBar = false;
                time = 0;
                // Deactivating this object stops its Update, so the switch happens once.
                transform.gameObject.SetActive(false);
            } 
        }
    }
    public void haveCase()
    {
        player.GetComponent<PlayerMovementScript>().SetPlayerSpriteCase();
        barkeeperText.SetActive(true);
        barkeeperText.GetComponent<TextScript>().textZeilen = textBaarkeeperin;
        barkeeperText.GetComponent<TextScript>().waitBetweenTextInSec = waitBetweenTextInSec;
        barkeeperText.GetComponent<ActionScript>().textZeilen = null;
        barkeeperText.GetComponent<ActionScript>().waitBetweenTextInSec = null;
        if (doorToClose != null)
        {
            DoorScript doorScript = doorToClose.GetComponent<DoorScript>();
            // triggerDoor toggles the door, so it is called only on an open door. The lock is set
            // afterwards, because a locked door would just show the hint.
            if (doorScript.isOpen)
            {
                doorScript.triggerDoor(doorToClose.transform.Find("doorTriggerLeft").gameObject);
            }
            doorScript.isLocked = true;
        }
    }

    public void enterBar()
    {
        isenterBar = true;
        GameObject[] guards = GameObject.FindGameObjectsWithTag("guard");
       
        guards[0].transform.FindChild("GameObject").GetComponent<Renderer>().sharedMaterial.CopyPropertiesFromMaterial(invisibleMaterial);
       

        foreach (GameObject guard in guards)
        {
            // Each guard's child named GameObject is deactivated.
            guard.transform.FindChild("GameObject").gameObject.SetActive(false);
        }

    }
}
