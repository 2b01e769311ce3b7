/*
 * Keeps an NPC idle until StartNPC: Start disables its "TestAsset_NPC" animator, and StartNPC
 * hides the ringing phone and enables NPCScript and that animator.
 */
using UnityEngine;

public class StartNPCScript : MonoBehaviour {

	public GameObject phoneRinging;
	public GameObject npcToStart;
	Animator anim;

	// Use this for initialization
	void Start () {
		if(npcToStart != null){
			anim = npcToStart.transform.FindChild("TestAsset_NPC").GetComponent<Animator>();
			anim.enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void StartNPC(){
		if(phoneRinging != null && phoneRinging.activeInHierarchy){
			phoneRinging.SetActive(false);
		}
		if(npcToStart != null){
			npcToStart.GetComponent<NPCScript>().enabled = true;
			anim.enabled = true;
		}
	}
}
