/*
 * Runs a level's game state and UI. Awake stores the singleton and finds the UI by object name,
 * and Start uses those references. Update sets Time.timeScale from state (0 only in Pause), counts
 * the win label up toward the saved score, and refreshes the cached player. The button handlers
 * play tweens, change state, load scenes and report events through MessageToJava.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour {
	
		public static GameManager _instance;

		public TweenPosition tween;

		public TweenPosition tween_gameOver;

		public TweenPosition tween_gameWin;

		public TweenPosition tween_missionMenu;

		public GameObject bt_pause;

		GameObject bt_ok;

		UILabel winScore;

		UILabel lab_score;

		bool isTween;

		bool isCount;

		public GameObject ScoreShowPre;

	    public GameState state = GameState.Computer;

		Transform target;

		void Awake()
		{
			_instance = this;
			lab_score = GameObject.Find("score").GetComponent<UILabel>();

			tween = GameObject.Find("pauseWindow").GetComponent<TweenPosition>();

			tween_gameOver = GameObject.Find("GameOver").GetComponent<TweenPosition>();
		 
		 	tween_gameWin = GameObject.Find("GameWin").GetComponent<TweenPosition>();

			tween_missionMenu = GameObject.Find("missionMenu").GetComponent<TweenPosition>();

			bt_pause = GameObject.Find("bt_pause");

			// Replaces the Computer default with Game, so time runs at scale 1 from the first
			// Update.
			state = GameState.Game;

			// The player may not exist yet. target then stays null, and Update tries again each
			// frame.
			if(GameObject.FindGameObjectWithTag(Tag.Player) == null)
			{
				return;
			}

			target = GameObject.FindGameObjectWithTag(Tag.Player).transform;
		}
	
		void Start()
		{
		 	bt_ok = GameObject.Find("GameWin").transform.Find("ok").gameObject;

			bt_ok.SetActive(false);

		 	winScore = GameObject.Find("GameWin").transform.Find("scoreCur").GetComponent<UILabel>();

			// The label starts at "0" so that int.Parse in Update succeeds and the count begins
			// from zero.
			winScore.text = "0";

			lab_score.text = InfoManager._instance.score.ToString();
        }
	
		void Update()
		{
			// timeScale is set every frame from state, so changing state alone pauses or resumes
			// the game.
			if(state == GameState.Pause)
			{
				Time.timeScale = 0;
			}
			else
			{
				Time.timeScale = 1;
			}

			// isCount turns on 0.5 seconds after a win, set by CountScore.
			if(isCount)
			{
				int score = InfoManager._instance.score;
				// The label's own text holds the running count, so no separate counter is kept.
				int shown = int.Parse(winScore.text);
				if(shown < score)
				{
					// The step is score/60, so the count takes about 60 frames. For example, a
					// score of 600 rises 10 per frame. Scores below 60 step by 1. It stops on the score.
					shown = Mathf.Min(score, shown + Mathf.Max(1, score/60));
					winScore.text = shown.ToString();
				}
				else
				{
					// This runs every frame once the count reaches the score, showing the ok
					// button.
					bt_ok.SetActive(true);
				}
			}

			if(GameObject.FindGameObjectWithTag(Tag.Player) == null)
			{
				return;
			}

			target = GameObject.FindGameObjectWithTag(Tag.Player).transform;
		}
	
	    public Transform GetPlayer()
	    {
	        return target;
	    }

		public void OnGameWin()
		{
			tween_gameWin.PlayForward();
			state = GameState.Win;
			StartCoroutine(CountScore());
			MessageToJava.PassToJava();
		}

		IEnumerator CountScore()
		{
			// WaitForSeconds uses scaled time. Win keeps timeScale at 1, so the delay does elapse.
			yield return new WaitForSeconds(0.5f);

			isCount = true;
		}

		public void OnGameOver()
		{
			tween_gameOver.PlayForward();
			MessageToJava.GameOverToJava();
		}
	
	    public void AddScore(int value)
	    {
	        InfoManager._instance.SaveScore(value);
	        // The label shows InfoManager's total after saving, not the value just added.
	        lab_score.text = InfoManager._instance.score.ToString();
	    }

	    public void ShowScoreMessage(int score,Vector3 point)
	    {
	        AddScore(score);

	        GameObject player = GameObject.FindGameObjectWithTag(Tag.Player);

	        // The popup is placed at the player's screen position. This needs Camera.main and a
	        // tagged player.
	        Vector2 scrPos = Camera.main.WorldToScreenPoint(player.transform.position);

	        GameObject go = Instantiate(ScoreShowPre, scrPos, Quaternion.identity);

	        go.GetComponent<UILabel>().text = score.ToString();
	    }

		public int GetSoundSetting()
		{
			// PlayerPrefs.GetInt returns 0 when the "sound" key has never been set.
			return PlayerPrefs.GetInt("sound");
		}

		public void OnPuseMenuButton()
		{
			tween.PlayForward();
			state = GameState.Pause;

			// Hiding the pause button while paused stops a second pause. OnResumeButton shows it
			// again.
			bt_pause.SetActive(false);

			MessageToJava.PauseToJava();
		}

		public void OnResumeButton()
		{
			tween.PlayReverse();

			state = GameState.Game;

			bt_pause.SetActive(true);
		}

		public void OnShowMissionMenu()
		{
			tween_missionMenu.PlayForward();
			MessageToJava.PassToJava();
		}

		public void OnExit()
		{
			Application.Quit();
			InfoManager._instance.ClearScore();
		}

		public void OnTryAgin()
		{
			InfoManager._instance.ClearScore();
			int level = Application.loadedLevel;
			bt_pause.SetActive(true);
			Application.LoadLevel(level);
			// Removes an object named GameManager only when the loaded level index reads 1.
			if(Application.loadedLevel == 1 && GameObject.Find("GameManager") != null)
			{
				Destroy(GameObject.Find("GameManager"));
			}

			MessageToJava.RestartToJava();
 		}

        public void OnMenu()
        {
            Application.LoadLevel(0);
            // Resetting to Game restores timeScale 1 if the menu is opened while paused.
            state = GameState.Game;

            if (Application.loadedLevel == 1 && GameObject.Find("GameManager") != null)
            {
                Destroy(GameObject.Find("GameManager"));
            }
        }
	}
