/*
 * Keeps the last checkpoint as static state shared by all instances, and ends the game by logging
 * a message and loading the GameOver scene.
 */
using UnityEngine;

public class GameScript : MonoBehaviour {
    public static int lastCheckpoint = 0;
    public static void GameOver(string msg) {
        Debug.Log("GAMEOVER - switch to gameoverscreen");
        Debug.Log(msg);
        Application.LoadLevel("GameOver");
    }
    
    public static void setLastCheckpoint(int pos) {
        lastCheckpoint = pos;
        Debug.Log("GameScript -> Changed Checkpoint to: " + pos);
    }
}
