/*
 * Declares a serializable subclass of Action with only an empty constructor.
 */
using UnityEngine;

[System.Serializable]
public class Wait : Action {

	public Wait(){}
}
