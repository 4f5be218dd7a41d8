/*
 * Controls a walking shooter that loads its sprites from Resources and derives the length of its
 * shooting window from the shoot animation. Each unpaused Update with a player present does one of
 * three things. A dying enemy plays the die animation until its last sprite destroys the object.
 * An enemy farther than 2 units walks toward the player at 2 units per second. An enemy in range
 * runs a timed shoot-then-idle cycle. The closing switch plays the animation for the chosen state
 * and leaves Die to the branch above. OnDamage, also reached from a Bullet collision, sets Die and
 * adds the score once.
 */
using UnityEngine;

public class Enemy_Shoot3 : MonoBehaviour {
	AnimaController anim;
	public Sprite[] anim_idle;
	public Sprite[] anim_walk;
	public Sprite[] anim_shoot;
	public Sprite[] anim_die;
	public EnemyState state;
	private Transform player;
	private float timer;
	private float atkTimer;
	private float atkCoolTimer =3;
	public GameObject bullet;
	public Transform shootPos;
	bool isShoot;
	bool isDie;
	private float z_rotation;
	public int addScore=500;
	// Use this for initialization
	void Start () {
		anim = GetComponent<AnimaController> ();
		
		anim_die = Resources.LoadAll<Sprite> ("enemy/enemy_shoot/die");
		anim_idle = Resources.LoadAll<Sprite> ("enemy/enemy_shoot/idle");
		anim_shoot = Resources.LoadAll<Sprite> ("enemy/enemy_shoot/shoot");
		anim_walk = Resources.LoadAll<Sprite> ("enemy/enemy_shoot/walking");
		// This allows one tenth of a second per shoot sprite, so a 10-sprite animation gives a 1.0
		// second shooting window.
		atkTimer = anim_shoot.Length/10.0f;
	}
	
	// Update is called once per frame
	void Update () {
		if (GameManager._instance.state == GameState.Pause) {
			return;
		}
		if (GameObject.FindGameObjectWithTag (Tag.Player) == null)
		{
			return ;
		}
		player = GameObject.FindGameObjectWithTag (Tag.Player).transform;
		float  dis = Vector3.Distance (player.position, transform.position);
		
		if (state == EnemyState.Die) {
			anim.Play (anim_die,20);
			if (anim.index==anim_die.Length-1)
			{
				Destroy(gameObject);
			}
		}else if(dis>2.0f)
		{
			state =EnemyState.Walk;
			if (transform.position.x<player.position.x)
			{
				transform.Translate(Vector3.right*Time.deltaTime*2f);
				transform.localScale = new Vector3(-1,1,1);
			}else
			{
				transform.Translate(Vector3.left*Time.deltaTime*2f);
				transform.localScale = new Vector3(1,1,1);
			}
			
		}else {
			// timer only advances while the enemy is in range, so it keeps its value while
			// walking. For example, with atkTimer at 1.0, values from 0 to 1.0 shoot, values from
			// 1.0 to 4.0 idle and clear isShoot, and at 4.0 the cycle restarts.
			timer+=Time.deltaTime;
			if (timer<atkTimer)
			{
				state = EnemyState.Shoot;			
				// The enemy turns toward the player only on sprite 5, so the facing and bullet
				// direction are fixed at the moment of firing.
				if(anim.index==5 )
				{
					if (transform.position.x<player.position.x)
					{
						transform.localScale = new Vector3(-1,1,1);
						z_rotation = 180;

					}else
					{
						transform.localScale = new Vector3(1,1,1);
						z_rotation = 0;
					}
			
					// isShoot limits each shooting window to one bullet even though sprite 5 can
					// last several Updates.
					if (!isShoot)
					{
						Instantiate(bullet,shootPos.position,Quaternion.Euler(0,0,z_rotation));
						isShoot=true;
					}
				}
			}else
			{
				state = EnemyState.Idle;
				isShoot=false;
			}
			if (timer >= atkTimer+atkCoolTimer)
			{
				timer = 0;
				
			}
		}
		switch (state)
		{
		case EnemyState.Idle:
			anim.Play(anim_idle,15);
			break;
		case EnemyState.Walk:
			anim.Play(anim_walk,15);
			break;
		case EnemyState.Die:
		
			break;
		case EnemyState.Shoot:
			anim.Play(anim_shoot,13);
			break;
		default:
			break;
		}
	}
	
	public void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.tag == Tag.Bullet)
		{
			OnDamage();
		}
		
	}
	public void OnDamage(int value=20){
		// The state changes to Die on every call, while isDie keeps the sound and score to the
		// first call.
		state = EnemyState.Die;
		if (!isDie) {
			if (GameManager._instance.GetSoundSetting()==1) {
				AudioSource.PlayClipAtPoint (SoundManager.main.soundEnemyDie, this.transform.position);
			}
			GameManager._instance.AddScore(addScore);
			isDie=true;
		}
	}
}
