/*
 * Walks an NPC along a linked chain of NavPointNative points with its NavMeshAgent. Update sets
 * the agent's speed from running. When the NPC comes within minDistance of a point, Update runs
 * that point's actions as a coroutine with the agent disabled, then heads to the next point and
 * resets the previous point's actions. A second Action overload runs any action list and reports
 * completion through a SetBoolean callback. Awake caches the agent that Start and Update rely on.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class NPCScript : MonoBehaviour
{
    private NavMeshAgent agent;
    private NavPointNative[] navPointsNative;

    /// <summary>
    /// The first point of the chain, which is also where a looping NPC starts again.
    /// </summary>
    public NavPointNative navPointNative;
    private NavPointNative currentPoint;
    private NavPointNative prevPoint;

    private Sprite standingSprite;
    private Transform npcSprite;

    public bool running = false;
    private bool runningCoR = false;
    /// <summary>
    /// Counts run calls, so only the most recent timer clears running.
    /// </summary>
    private int runCount = 0;
    private bool finishedActions = false;
    private bool native = true;

    public float speed = 3;
    public float turnSpeed = 5;
    public float runSpeed = 6;
    private bool interruptRunning = true;
    private bool debug = true;
    public Color debugColor = Color.yellow;

    public bool loop = true;
    public float minDistance = 0.1f;

    void Awake()
    {
        agent = gameObject.GetComponent<NavMeshAgent>();

    }

    // Use this for initialization
    void Start()
    {
        if (native)
        {
            currentPoint = navPointNative;
        }
        else
        {

        }
        if (currentPoint != null)
        {
            agent.SetDestination(currentPoint.getPosition3());
        }
        // Any name other than NPC must be at least three characters long, because Substring(0, 3)
        // is evaluated.
        if (this.transform.name == "NPC" || this.transform.name.Substring(0, 3) == "Civ" || this.transform.name.Substring(0, 3) == "Gua")
        {
            npcSprite = this.transform.FindChild("TestAsset_NPC");
            if(this.transform.FindChild("TestAsset_NPC") != null && this.transform.FindChild("TestAsset_NPC").GetComponent<SpriteRenderer>() != null)
                standingSprite = this.transform.FindChild("TestAsset_NPC").gameObject.GetComponent<SpriteRenderer>().sprite;
        }
    }

    void Update()
    {
        if (agent.enabled)
        {
            if (running)
            {
                agent.speed = runSpeed;
            }
            else
            {
                agent.speed = speed;
            }

            if (agent.remainingDistance <= minDistance)
            {
                // finishedActions stops the same point's actions from starting twice while the NPC
                // stays within minDistance.
                if (!finishedActions)
                {
                    StartCoroutine(Action());
                }
                // Action() disables the agent synchronously before its first yield, so this block
                // normally runs only after finishedActions has been set. Without a next point the
                // NPC stays at the last one.
                if (agent.enabled && getNextNPN() != null)
                {
                    prevPoint = currentPoint;
                    currentPoint = getNextNPN();
                    finishedActions = false;
                    // The previous point's actions are reset after leaving it, so they run again
                    // on the next lap.
                    resetNavPointActions(prevPoint);
                    agent.SetDestination(currentPoint.getPosition3());
                }
                
            }
        }

    }

    /// <summary>
    /// Runs the current point's actions one after another. Each Wait or Turn action gets its Invoke
    /// coroutine started after the animator is frozen on the standing sprite. Each action is then
    /// polled at the end of every frame until isFinished. At the end the animator and agent are
    /// re-enabled and finishedActions is set.
    /// </summary>
    IEnumerator Action()
    {
        agent.enabled = false;
        NavPointNative point = currentPoint;

        // With no actions the loop is skipped and everything completes inside StartCoroutine, so
        // Update moves to the next point in the same frame.
        for (int i = 0; i < point.getActionsSize(); i++)
        {

            Action action = point.getActionAtIndex(i);
            if (!gameObject.name.StartsWith("Guard"))
                Debug.Log(gameObject.name + " NP: " + currentPoint.gameObject.name + " State: " + action.isFinished());

            if (action.getActionType() == "Wait")
            {

                if (npcSprite != null)
                {
                    npcSprite.GetComponent<Animator>().enabled = false;
                    npcSprite.GetComponent<SpriteRenderer>().sprite = standingSprite;

                }
                StartCoroutine(action.Invoke(true, agent));
            }
            else if (action.getActionType() == "Turn")
            {
                if (npcSprite != null)
                {
                    npcSprite.GetComponent<Animator>().enabled = false;
                    npcSprite.GetComponent<SpriteRenderer>().sprite = standingSprite;
                }
                StartCoroutine(action.Invoke(true, agent, transform, turnSpeed));
            }

            while (!action.isFinished())
            {
                yield return new WaitForEndOfFrame();
            }



        }
        if (npcSprite != null && !npcSprite.GetComponent<Animator>().enabled)
            npcSprite.GetComponent<Animator>().enabled = true;
      
       
        agent.enabled = true;
        finishedActions = true;
        
    }

    public delegate void SetBoolean(bool val);

    /// <summary>
    /// Same sequence as above, but for a given list. It leaves finishedActions unchanged, and on
    /// completion it re-enables the agent so the patrol resumes toward currentPoint, then calls
    /// method(false).
    /// </summary>
    public IEnumerator Action(SetBoolean method, Action[] actions)
    {
        agent.enabled = false;

        for (int i = 0; i < actions.Length; i++)
        {

            Action action = actions[i];
            
            if (action.getActionType() == "Wait")
            {

                if (npcSprite != null)
                {
                    npcSprite.GetComponent<Animator>().enabled = false;
                    npcSprite.GetComponent<SpriteRenderer>().sprite = standingSprite;

                }
                StartCoroutine(action.Invoke(true, agent));
            }
            else if (action.getActionType() == "Turn")
            {
                if (npcSprite != null)
                {
                    npcSprite.GetComponent<Animator>().enabled = false;
                    npcSprite.GetComponent<SpriteRenderer>().sprite = standingSprite;
                }
                StartCoroutine(action.Invoke(true, agent, transform, turnSpeed));
            }

            while (!action.isFinished())
            {
                yield return new WaitForEndOfFrame();
            }



        }
        if (npcSprite != null && !npcSprite.GetComponent<Animator>().enabled)
            npcSprite.GetComponent<Animator>().enabled = true;


        agent.enabled = true;
        method(false);

    }

    private NavPointNative getNextNPN()
    {
        if (!native)
            return null;

        // At the end of the chain a looping NPC starts again from its first point; without loop there
        // is no next point (null), and Update leaves the NPC standing at its last point.
        if (currentPoint.next == null && loop)
            return navPointNative;
        return currentPoint.next;

        
    }

    public void run(bool getInterrupted, float time)
    {
        interruptRunning = getInterrupted;
        StartCoroutine(Run(time));
    }

    IEnumerator Run(float time)
    {
        // Example: two calls of run(x, 3) one second apart. The first wakes at 3 with run 1
        // against runCount 2 and stops; the second clears running at 4.
        int run = ++runCount;
        runningCoR = true;
        running = true;
        if (runningCoR)
        {
            yield return new WaitForSeconds(time);
            // Only the latest run ends running; an earlier one still waiting leaves it on.
            if (run != runCount)
                yield break;
            running = false;
            runningCoR = false;
        }
    }


    public void resetNavPointActions(NavPointNative point)
    {
        if (point != null)
        {
            for (int i = 0; i < point.getActionsSize(); i++)
            {
                point.getActionAtIndex(i).resetAction();
            }
        }
    }

    /// <summary>
    /// The agent is disabled during any action sequence, so false means the NPC is busy.
    /// </summary>
    public bool isEnabled() {
        return agent.enabled;
    }
}
