/*
 * Each frame, locks and hides the cursor, then reads Return to start or restart a level on the
 * start and game-over screens, or Escape to quit.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameObjectScript : MonoBehaviour {

	void Update () 
	{
		Cursor.lockState = CursorLockMode.Locked;
		Cursor.visible = false;

		if(Application.loadedLevelName == "GameOver" && Input.GetKeyDown(KeyCode.Return)) 
		{
			// The restart level depends on GameScript's stored checkpoint, so checkpoint 2 resumes
			// at the second level.
			if(GameScript.lastCheckpoint == 0)
			{
				Application.LoadLevel("Lv01");
			}
			else if(GameScript.lastCheckpoint == 1)
			{
			}
			else if(GameScript.lastCheckpoint == 2)
			{
				Application.LoadLevel("Lvl02");
			}
			else if(GameScript.lastCheckpoint == 3)
			{
			}
		}

		else if(Application.loadedLevelName == "StartScreen" && Input.GetKeyDown(KeyCode.Return)) 
		{
			Application.LoadLevel("Lv01");
		}
		
		else if(Input.GetKeyDown(KeyCode.Escape)) 
		{
			Application.Quit();
		}
	}
}
