/*
 * Decides each physics step whether a guard sees or hears the player, and draws its vision cone. A
 * ray toward the middle of the player's capsule decides sight, and a sighting ends the game at
 * once. A second ray limited to h_hearDistance detects a moving, non-sneaking player; the parent
 * NPCScript then waits, turns toward the player and waits again. Start builds a dynamic mesh for
 * the cone and looks up PlayerMovementScript and NPCScript, so playerCollider must be assigned.
 * hearsPlayer blocks further listening until NPCScript calls setHearBoolean(false).
 */
using UnityEngine;
using System.Linq;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class GuardScript : MonoBehaviour {

    Mesh v_mesh;
    MeshFilter v_meshFilter;
    MeshRenderer v_meshRenderer;

    public float v_fallofStart;
    /// <summary>
    /// Maximum seeing distance, also the length of the drawn cone.
    /// </summary>
    public float v_fallofEnd;
    /// <summary>
    /// Full width of the view cone in degrees, half on each side of the guard's forward direction.
    /// </summary>
    public float v_angle;

    public float h_hearDistance;
    public float h_waitTime;
    public float h_turnAmount;

    /// <summary>
    /// Rays per side of the cone; 2 * resolution + 1 rays are cast in total.
    /// </summary>
    public int resolution;

    public CharacterController playerCollider;
    public PlayerMovementScript playerScript;

    public bool seesPlayer;
    public bool hearsPlayer;

    /// <summary>
    /// Reused action list, overwritten by initHearActions each time the guard hears the player.
    /// </summary>
    private Action[] actions = new Action[3];

    private NPCScript npcScript;

    public bool cone = true;

    // Use this for initialization
    void Start () {
        v_mesh = new Mesh();
        v_mesh.name = "Vision Cone";
        v_mesh.MarkDynamic();
        v_mesh.Optimize();
        v_meshFilter = GetComponent<MeshFilter>();
        if (v_meshFilter == null) {
            gameObject.AddComponent(typeof(MeshFilter));
            v_meshFilter = GetComponent<MeshFilter>();
        }
        v_meshFilter.mesh = v_mesh;
        v_meshRenderer = GetComponent<MeshRenderer>();
        if (v_meshRenderer == null) {
            gameObject.AddComponent(typeof(MeshRenderer));
            v_meshRenderer = GetComponent<MeshRenderer>();
        }

        // playerScript is looked up again from the collider's parents, replacing any value set in
        // the inspector.
        playerScript = playerCollider.gameObject.GetComponentInParent<PlayerMovementScript>();

        npcScript = GetComponentInParent<NPCScript>();
    }
	
	// Update is called once per frame
	void FixedUpdate () {
        // Sight is checked before hearing, so a sighting calls GameOver in the same step.
        checkPlayerVision();

        if (seesPlayer) {
            GameScript.GameOver("You have been seen!");
        }

        hearPlayer();

        if (cone) {
            showCone();
        }
    }

    private void hearPlayer() {
        // The guard listens only while its agent is enabled, that is, not during an action
        // sequence, and only if it has not already heard the player.
        if (npcScript.isEnabled() && !hearsPlayer) {
            Vector3 player = playerCollider.gameObject.transform.position;
            player.y += playerCollider.height / 2;
            Ray ray = new Ray(transform.position, player - transform.position);
            
            // Hearing ignores other colliders on the ray: any Player-tagged hit within
            // h_hearDistance counts, and that object must carry PlayerMovementScript.
            RaycastHit[] hits = Physics.RaycastAll(ray, h_hearDistance);

            for (int i = 0; i < hits.Length; i++) {
                GameObject hitObj = hits[i].collider.gameObject;

                if (hitObj.CompareTag("Player") && hitObj.GetComponent<PlayerMovementScript>().isMoving && !hitObj.GetComponent<PlayerMovementScript>().isSneaking) {

                    hearsPlayer = true;

                    Debug.Log("huh?! (Guard Sound)");

                    initHearActions();

                    Vector3 npcToPlayer = playerCollider.gameObject.transform.position - transform.position;
                    // signed angle from npc forward to player
                    float angle = Vector3.Angle(transform.forward, npcToPlayer);

                    // Vector3.Angle gives 0 to 180 degrees, so the sign comes from the cross
                    // product. A player 90 degrees to the guard's left yields a negative y and an
                    // angle of -90.
                    if (Vector3.Cross(transform.forward, npcToPlayer).y < 0) {
                        angle = -angle;
                    }

                    // The signed angle replaces h_turnAmount as the amount of the middle Turn
                    // action.
                    actions[1].amount = angle;
                    
                    // NPCScript.Action calls setHearBoolean(false) after the last action finishes,
                    // which lets the guard listen again.
                    StartCoroutine(npcScript.Action(new NPCScript.SetBoolean(setHearBoolean), actions));

                }
            }
        }
    }

    public void setHearBoolean(bool val) {
        hearsPlayer = val;
    }

    private void initHearActions () {
        actions[0] = new Action();
        actions[0].type = "Wait";
        actions[0].amount = h_waitTime;

        actions[1] = new Action();
        actions[1].type = "Turn";
        actions[1].amount = h_turnAmount;

        actions[2] = new Action();
        actions[2].type = "Wait";
        actions[2].amount = h_waitTime;
    }

    /// <summary>
    /// Sorts all hits along the ray by distance and walks them in order. The player counts only
    /// when it is the first hit, or when every hit before it is halfsized. seesPlayer is written
    /// only when a player hit qualifies while the player is not sneaking; otherwise it keeps its
    /// previous value.
    /// </summary>
    private void checkPlayerVision () {
        Vector3 player = playerCollider.gameObject.transform.position;
        player.y += playerCollider.height / 2;

        bool hittedHalfsized = false;
        Ray ray = new Ray(transform.position, player - transform.position);
        Debug.DrawRay(transform.position, player - transform.position, Color.white);
        var hits = Physics.RaycastAll(ray).OrderBy(h => h.distance).ToArray();

        for (int i = 0; i < hits.Length; i++) {

            GameObject hitObj = hits[i].collider.gameObject;
            // if ray is cutted by tree
            if (hitObj.CompareTag("halfsized") && (i == 0 || hittedHalfsized)) {
                hittedHalfsized = true;
            } else if (hitObj.CompareTag("Player") && (i == 0 || (hittedHalfsized && i > 0))) {
                if (hitObj.tag == "Player" && !playerScript.isSneaking) {
                    float distance = (hits[i].point - transform.position).magnitude;
                    // Unsigned angle between the guard's forward axis and the hit point. With
                    // v_angle 60, a player at 25 degrees within v_fallofEnd is seen, but one at 35
                    // degrees is not.
                    float angle = Vector3.Angle(Quaternion.Euler(transform.rotation.eulerAngles) * new Vector3(0, 0, 1), hits[i].point - transform.position);
                    if (distance <= v_fallofEnd && Mathf.Abs(angle) <= v_angle/2) {
                        seesPlayer = true;
                    } else {
                        seesPlayer = false;
                    }
                    break;
                }
            } else {
                // Any other blocker ends the search. After a halfsized hit, a second obstacle
                // resets the flag instead, so the search continues, but nothing behind it is seen.
                if (!hittedHalfsized)
                    break;
                else
                    hittedHalfsized = false;
            }
        }

        if (hits.Length > 0) {
            Debug.DrawLine(transform.position, hits[0].point, Color.cyan);
        }
        Debug.DrawRay(transform.position, Quaternion.Euler(transform.rotation.eulerAngles) * new Vector3(0, 0, 1) * (v_fallofEnd + 2), Color.blue);
    }

    /// <summary>
    /// Rebuilds the cone as a triangle fan in the guard's local space: vertex 0 is the origin and
    /// vertices 1 to 2r+1 form the rim. Each rim point lies at the first hit distance, or at
    /// v_fallofEnd when nothing is hit.
    /// </summary>
    private void showCone () {
        Vector3[] vertices = new Vector3[resolution * 2 + 2];
        vertices[0] = new Vector3(0, 0, 0);

        // The step angle spreads the rays over the full cone. With resolution 2 and v_angle 60,
        // the step is 15 and the rays fall at -30, -15, 0, 15 and 30 degrees.
        float angle = v_angle / (resolution * 2);

        for (int i = -resolution; i <= resolution; i++) {
            // The directions are cast in the guard's facing, while the vertices are stored in the
            // guard's own axes.
            Vector3 vec = new Vector3(Mathf.Sin(angle* i * Mathf.PI / 180), 0, Mathf.Cos(angle * i * Mathf.PI / 180)).normalized;
            Ray ray = new Ray(transform.position, Quaternion.Euler(transform.rotation.eulerAngles) * vec);
            RaycastHit raycastHit;

            if (Physics.Raycast(ray, out raycastHit, v_fallofEnd)) {
                // Offsetting by resolution + 1 maps i = -resolution to vertex 1, keeping vertex 0
                // for the apex.
                vertices[i + resolution + 1] = vec * raycastHit.distance;
            } else {
                vertices[i + resolution + 1] = vec * v_fallofEnd;
            }

            float dis = vertices[i + resolution + 1].magnitude;
            Debug.DrawRay(ray.origin, ray.direction * dis, Color.red);
        }

        v_mesh.vertices = vertices;

        // The fan is 2 * resolution triangles of the form (0, k, k+1). With resolution 2, the
        // indices are 0,1,2, 0,2,3, 0,3,4, 0,4,5, so the last triangle ends on vertex 2r+1.
        var indices = new int[resolution * 2 * 3];
        for (int i = 0; i < resolution * 2 * 3; i++) {
            if (i % 3 == 0) {
                indices[i] = 0;
            } else if (i % 3 == 1) {
                if (i == 1) {
                    indices[i] = 1;
                } else {
                    indices[i] = indices[i - 2];
                }
            } else {
                if (i == 2) {
                    indices[i] = 2;
                } else {
                    indices[i] = indices[i - 1] + 1;
                }
            }
        }
        v_mesh.triangles = indices;
    }
}
