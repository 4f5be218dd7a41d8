/*
 * Records its scene index in Awake. LoadNextLevel opens the "Loading" scene, stores the next level
 * in Globe.LevelIndex and unlocks it through LevelSystem.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour {

		public static LevelManager _instance;
	
		public int levelIndex;

		bool isPass;

		void Awake()
		{
			// Reads GameManager._instance outside scene 1, so GameManager must already be set up
			// then.
			SetGameStateOnStart();
			_instance = this;
			levelIndex = Application.loadedLevel;
		}

		public void LoadNextLevel()
		{
			Application.LoadLevel("Loading");
			// For levelIndex 2 this stores 3 and unlocks "Level003". From 3 upward it wraps to 0.
			if(levelIndex <3)
			{
				Globe.LevelIndex = levelIndex+1;
				LevelSystem.SetLevels("Level00" + (levelIndex+1).ToString(),true);
			}
			else
			{
				Globe.LevelIndex = 0;
			}
		}

		void SetGameStateOnStart()
		{
			if(Application.loadedLevel !=1)
			{
				GameManager._instance.state = GameState.Game;
			 }
		}

		void OnPassLevel(int index)
		{
			int closeCount = PlayerPrefs.GetInt("CloseCount");
			int allClose = PlayerPrefs.GetInt("AllCloseCount");

			if(closeCount > 0)
			{
				if((index+1) != (allClose - closeCount) && !isPass)
				{
					closeCount--;

					print("开启了第" + index + "关");

					isPass = true;
				}
				else
				{
					print("这个关卡已经被开启过了");
				}
			}
			// isPass limits the decrement to one per instance, and the count is saved either way.
			PlayerPrefs.SetInt("CloseCount",closeCount);
		}
}
