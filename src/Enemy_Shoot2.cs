/*
 * Controls a stationary shooter that loads its idle, shoot and die sprites from Resources in
 * Start, replacing any sprites set in the inspector. Each unpaused Update with a player present
 * picks a state from the distance. Beyond dis_attention it idles, within dis_atk it faces the
 * player and shoots, and in between the state is left as it was. Firing and a small step toward
 * the player are both paced by counting Update calls on particular animation frames. OnDamage
 * switches to Die, after which the die animation plays and the object is destroyed half a second
 * later.
 */
using UnityEngine;

public class Enemy_Shoot2 : MonoBehaviour {
	AnimaController anim;
	public Sprite[] anim_idle;
	public Sprite[] anim_shoot;
	public Sprite[] anim_die;
	Transform player;
	public GameObject bullet;
	public Transform shootPos;
	private int tickCount=0;
	private bool isDie;
	private float z_rotation;
	public int addScore=500;
	public float dis_attention=6.0f;
	public float dis_atk=3.0f;
	/// <summary>
	/// As a public field, Unity serializes it, so its inspector value becomes the starting state.
	/// </summary>
	public EnemyState state;
	// Use this for initialization
	void Start () {
		anim = transform.GetComponent<AnimaController> ();
		
		anim_idle = Resources.LoadAll<Sprite> ("enemy/enemy_shoot2/idle");
		anim_shoot = Resources.LoadAll<Sprite> ("enemy/enemy_shoot2/shoot");
		anim_die = Resources.LoadAll<Sprite> ("enemy/enemy7/die");
	}

	void Update () {
		if (GameManager._instance.state == GameState.Pause) {
			return;
		}
		if (GameObject.FindGameObjectWithTag (Tag.Player) == null)
		{
			return ;
		}
		player = GameObject.FindGameObjectWithTag (Tag.Player).transform;
		float dis = Vector3.Distance (player.position, transform.position);
		
		if (state == EnemyState.Die) {
			// Destroy is issued again on each Update while dying, and the switch below keeps
			// playing the die animation until the object is removed.
			Destroy(gameObject,0.5f);
		} else {
			if (dis >dis_attention)
			{
				state =EnemyState.Idle;
			}else if (dis<=dis_atk)
			{
				state =EnemyState.Shoot;
				if (transform.position.x<player.position.x)
				{
					transform.localScale = new Vector3(-1,1,1);
					z_rotation = 180;
					
				}else
				{
					transform.localScale = new Vector3(1,1,1);
					z_rotation = 0;
				}
				// tickCount counts Update calls spent on frame 3. Every ninth call fires a bullet and
				// resets the count.
				if(anim.index==3 )
				{
					tickCount++;
					if (tickCount==9)
					{
							Instantiate(bullet,shootPos.position,Quaternion.Euler(0,0,z_rotation));tickCount=0;
					}
				}

			}
		
			// This runs whenever the enemy is alive and shares tickCount with firing. Every ninth
			// Update on frame 10 moves the enemy 0.1 units toward the player.
			if (anim.index==10)
			{
				tickCount++;
				if (tickCount==9)
				{
					Vector3 pos = transform.localPosition;
					if (transform.position.x <player.position.x)
					{
						transform.localPosition = new Vector3(pos.x+0.1f,pos.y,pos.z);
					}else
					{
						transform.localPosition = new Vector3(pos.x-0.1f,pos.y,pos.z);
					}
					tickCount=0;
				}
			}
		}


		// The switch plays the animation that matches the state chosen above, so a state change
		// shows up in the same Update.
		switch (state)
		{
		case EnemyState.Idle:
			anim.Play(anim_idle,6);
			break;
		case EnemyState.Die:
			anim.Play(anim_die,6);
			break;
		case EnemyState.Shoot:
			anim.Play(anim_shoot,10);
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
	/// <summary>
	/// The state changes to Die on every call, but the sound and score happen only on the first
	/// call, guarded by isDie.
	/// </summary>
	public void OnDamage(int value=20){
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
