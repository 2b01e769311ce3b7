/*
 * One node of a patrol chain linked through next, holding the Actions an NPC performs on arrival.
 * ExecuteInEditMode lets Start run in the editor too. getPosition3 reads the transform live;
 * position3, cached in Start, is used only by ToString. getActionsSize reports 0 for a null array,
 * and getActionAtIndex returns null outside the bounds.
 */
using UnityEngine;
using System;

[ExecuteInEditMode]
[Serializable()]
public class NavPointNative : MonoBehaviour
{
    private Vector3 position3;
    public NavPointNative next;

    public Action[] actions = new Action[0];
    
    [NonSerialized()]
    private bool initialized = false;

    public bool run = false;
    

    void Start()
    {

        refreshNavPoint();
        position3 = transform.position;
    }

    public void refreshNavPoint()
    {
    }

    public void addAction(Action a)
    {
        // Each add copies the array into one a slot longer, keeping order and putting the new
        // action last.
        Action[] newActions = new Action[actions.Length + 1];
        for (int i = 0; i < actions.Length; i++)
        {
            newActions[i] = actions[i];
        }
        newActions[newActions.Length - 1] = a;
        actions = newActions;
    }

    public int getActionsSize()
    {
        if (actions != null)
        {
            return actions.Length;
        }
        return 0;
    }

    public Action getActionAtIndex(int index)
    {
        // is index bound?
        if (index >= 0 && index < actions.Length)
        {
            return actions[index];
        }
        return null;
    }

    public Vector3 getPosition3()
    {
        return transform.position;
    }

    public bool getRun()
    {
        return run;
    }

    public override string ToString()
    {
        return String.Format("[NavPointNative]{0}", this.position3);
    }
}
