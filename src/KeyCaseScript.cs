using UnityEngine;

/// <summary>
/// Carries only the two deactivateWithKey and deactivateWithCase flags; it has no behaviour of its
/// own.
/// </summary>
public class KeyCaseScript : MonoBehaviour {

    public bool deactivateWithKey;
    public bool deactivateWithCase;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
