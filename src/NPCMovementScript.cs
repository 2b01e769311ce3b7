/*
 * A serializable component with no members.
 */
using UnityEngine;
using System;

[Serializable]
public class NPCMovementScript : MonoBehaviour
{
}
