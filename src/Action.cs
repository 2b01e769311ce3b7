/*
 * Action is a serializable step that turns or waits an object with a NavMeshAgent. The type
 * property accepts only "Turn" or "Wait" and stores anything else as "Undefined". Invoke is a
 * coroutine that runs the step with the agent switched off, turns it back on, then stores its
 * finish argument in finished. resetAction clears that flag so the step can run again.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Action {
    //parameters
    [SerializeField]
    public float amount;
    [SerializeField]
    private string _type;
    public string amountType;

    //timing
    public bool finished;

    //constructors
    public Action() {}

    //setters, getters
    public string type {get{ return _type;} set{if(value == "Turn" || value == "Wait"){ _type = value;}else{ _type = "Undefined";} init(0);}}
    /// <summary>
    /// The type setter calls this with 0, so assigning "Turn" or "Wait" zeroes amount; set the type
    /// before setAmount. For "Undefined", amount and amountType are left as they were.
    /// </summary>
    public void init(float amount)
    {
        if(type == "Turn")
        {
            this.amount = amount;
            amountType = "Degrees";
        } else if (type == "Wait")
        {
            this.amount = amount;
            amountType = "Seconds";
        }
    }

    public string getActionType()
    {
        if(this.type == "Turn")
        {
            return "Turn";
        } else if (this.type == "Wait")
        {
            return "Wait";
        }else
        {
            return "Undefined";
        }
    }
    /// <summary>
    /// args must be, for "Turn", the NavMeshAgent, the Transform and a boxed float turn speed; for
    /// "Wait", only the agent. The Undefined branch reads no args.
    /// </summary>
    public System.Collections.IEnumerator Invoke(bool finish, params object[] args)
    {
        if (type == "Turn")
        {
            NavMeshAgent agent = (NavMeshAgent)args[0];
            Transform transform = (Transform)args[1];
            float turnSpeed = (float)args[2];

            float angle = amount;
            agent.enabled = false;
            // The sign of amount picks the rotation direction, and angle counts the remaining
            // degrees. Example: amount -90 and turnSpeed 180 turn at -180 degrees per second for
            // about half a second; the last frame's step can overshoot.
            float turnS = amount >= 0 ? turnSpeed : -turnSpeed;
            angle = Mathf.Abs(angle);

            while (angle > 0)
            {
                float turnAngle = turnS * Time.deltaTime;
                transform.Rotate(transform.up, turnAngle);
                angle -= Mathf.Abs(turnAngle);
                yield return new WaitForEndOfFrame();
            }

            agent.enabled = true;
            // finished takes the finish argument, so passing false leaves the step unfinished.
            this.finished = finish;
        }

        else if(type == "Wait")
        {
            NavMeshAgent agent = (NavMeshAgent)args[0];

            agent.enabled = false;
            yield return new WaitForSeconds(amount);
            agent.enabled = true;
            this.finished = finish;
        }else
        {
            this.finished = finish;
            yield return new WaitForEndOfFrame(); // required because an iterator function expects to return something
        }
    }
    public void setAmount(float amount){this.amount = amount;}
    public float getAmount() {return amount;}
    public string getAmountType() {return amountType;}
    public bool isFinished(){return finished;}
    public void resetAction(){this.finished = false;}
}
