/*
 * Drives a melee enemy that loads its sprite sets from Resources in Start and runs a
 * distance-based state machine each FixedUpdate while the game is not paused. Each step first
 * plays the animation for the current state and then re-reads the player's distance to pick the
 * next state, so a new state shows on the following step. Within 3 units it stares for its first
 * second in range and then walks toward the player, and within 1.2 units it attacks. A bullet hit
 * or an outside OnDamage call sets isDie once and adds the score, and the die animation then runs
 * until its last frame destroys the object.
 */
using UnityEngine;
public class Enemy_Mask : MonoBehaviour {
	AnimaController anim;
	private enum State
	{
		IDLE = 0,
		AMAZE = 1,
		DIE =2,
		ATK=3,
		WALK =4,
	}
	public int addScore=500;
	State state;
	private Transform player;
	public float coolTime=2.0f;
	Sprite[] idle;
	Sprite[] die;
	Sprite[] amaze;
	Sprite[] atk; 
	Sprite[] walk;
	// Use this for initialization
	void Start () {
		anim = GetComponent<AnimaController> ();

		player = GameObject.FindGameObjectWithTag (Tag.Player)?.transform;
		idle = Resources.LoadAll<Sprite> ("enemy/enemy13/idle");
		die = Resources.LoadAll<Sprite> ("enemy/enemy13/die");
		walk = Resources.LoadAll<Sprite> ("enemy/enemy13/walk");
		amaze = Resources.LoadAll<Sprite> ("enemy/enemy13/amaze");
		atk = Resources.LoadAll<Sprite> ("enemy/enemy13/atk");
	}
	
	void FixedUpdate () {
		if (GameManager._instance.state == GameState.Pause) {
			return;
		}
		switch (state) {
		case State.IDLE:
			anim.Play(idle,18);
			break;
		case State.AMAZE:
			anim.Play(amaze,10);
			break;
		case State.ATK:
			OnAtk();
			break;
		case State.WALK:
			anim.Play(walk,18);
			OnWalk();
			break;
		default:
			break;
		}

		// Without a player the rest of the step is skipped, including the death handling below.
		if (GameObject.FindGameObjectWithTag (Tag.Player) == null)
		{
			state = State.IDLE;
			return ;
		}
		player = GameObject.FindGameObjectWithTag (Tag.Player).transform;
		if (isDie) {
			anim.Play (die, 13);
			// The object is removed only once the die animation reaches its final sprite.
			if (anim.index == die.Length-1) {
				Destroy(this.gameObject);
			}
		} else {
			float dis =Vector3.Distance(player.transform.position,transform.position); 
			// Between 3.0 and 4.0 units no branch matches, so the previous state is kept.
			if (dis>4.0f)
			{
				state = State.IDLE;
			}else if (dis>1.2f && dis<3.0f)
			{
				timer+=Time.deltaTime;
				if (timer<1.0f)
				{
					state = State.AMAZE;
				}else
				{
					state =State.WALK;
				}

			}else if (dis<=1.2f)
			{
				state = State.ATK;
			}





		}
	}
	void OnWalk(){
		if (player == null) {
			return ;
		}
		if (transform.position.x <player.position.x) {
			transform.localScale = new Vector3(-1,1,1);
			transform.Translate(Vector3.right*Time.deltaTime*1.5f);
		}else{
			transform.localScale = new Vector3(1,1,1);
			transform.Translate(Vector3.left*Time.deltaTime*1.5f);
		}
	}
	void OnAtk(){
		anim.Play(atk,9);
		// The player is sent OnDamage when the attack animation is on its last sprite.
		if (anim.index == atk.Length-1 && player != null) {
			player.gameObject.SendMessage ("OnDamage");
		}
	}
	public void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.tag == Tag.Bullet)
		{
			OnDamage(10);
		}

	}
	public void OnDamage(int value=10){
		if (!isDie) 
		{
			state =State.DIE;
			
			if (GameManager._instance.GetSoundSetting()==1) {
				AudioSource.PlayClipAtPoint (SoundManager.main.soundEnemyDie, transform.position);
			}
			GameManager._instance.AddScore(addScore);
			isDie=true;
		}
		

	}
	private float timer;
	private bool isDie ;
}
