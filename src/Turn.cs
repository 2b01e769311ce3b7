/*
 * Declares a serializable type deriving from Action with no members of its own.
 */
using UnityEngine;

[System.Serializable]
public class Turn : Action {
}
