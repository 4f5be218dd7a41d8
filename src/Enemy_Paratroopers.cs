/*
 * Controls an enemy that hangs in place with gravity off until the player comes within 3 units
 * horizontally, then drops and plays its fall animation until a Ground collision sets isGround. On
 * the ground it faces the player and walks toward them while farther than 3 units. Otherwise it
 * repeats a 2-second cycle of half a second of shooting, which fires one bullet, followed by
 * idling. Update sets st from these checks, and the closing switch plays the matching animation.
 * OnDamage, also reached from a Bullet collision, adds the score once and picks a ground or
 * mid-air death, whose animations Update plays directly.
 */
using UnityEngine;

public class Enemy_Paratroopers : MonoBehaviour {
	enum State
	{
		DIE_GROUND,
		DIE_FALL,
		SHOOT,
		WALK,
		FALL,
		IDLE,
	}
	State st = State.FALL;
	AnimaController anim;
	private Transform player;
	public Sprite[] anim_die_ground;
	public Sprite[] anim_fall;
	public Sprite[] anim_shoot;
	public Sprite[] anim_die_fall;
	public Sprite[] anim_walk;
	public Sprite[] anim_idle;
	private bool isDie;
	private bool isGround;
	private bool isGo;

	public int addScore=500;
	// Use this for initialization
	void Start () {
		anim = transform.GetComponent<AnimaController> ();
		player = GameObject.FindGameObjectWithTag (Tag.Player)?.transform;
		// Gravity stays off so the enemy does not fall before Update triggers the drop.
		rigidbody.useGravity = false;
	
	}
	private float timer;
	public GameObject bullet;
	public Transform shootPos;
	private float z_rotation;
	bool canShoot= true;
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
		// Only the horizontal gap decides the drop, and isGo stays true once set, so the enemy
		// keeps acting even if the player moves away.
		float dis = Mathf.Abs(transform.position.x-player.position.x);
		if (dis<3.0f)
		{
			rigidbody.useGravity = true;
			isGo = true;
		}
		
		if (!isGo)
		{
			return ;
		}
		if (isDie) {
			if(st == State.DIE_GROUND)
			{
				anim.Play (anim_die_ground, 8);
				if (anim.index == anim_die_ground.Length-1) {
					Destroy(this.gameObject,0.01f);
				}
			}else if(st == State.DIE_FALL)
			{
				anim.Play(anim_die_fall,8);  
				// A mid-air death is removed about half a second after it starts, without waiting
				// for the animation to finish.
				Destroy(this.gameObject,0.5f);
			}
		}else 
		{
			if (!isGround)
			{
				st = State.FALL;					
			}else
			{	


				LookAtPlayer();
				 // The distance is recomputed in full 3D here, replacing the horizontal value used
				 // for the drop.
				 dis = Vector3.Distance(player.position,transform.position);
				
				if (dis>3.0f)
				{
					st =State.WALK;
					if (transform.position.x >player.position.x)
					{
						transform.localScale = new Vector3(1,1,1);
						transform.Translate(Vector3.left*Time.deltaTime*1.0f);
					}else
					{
						transform.localScale = new Vector3(-1,1,1);
						transform.Translate(Vector3.right*Time.deltaTime*1.0f);
					}
				}else
				{
					timer+=Time.deltaTime;
					if (timer<0.5f)
					{
						st = State.SHOOT;
						if (anim.index==3 && canShoot)
						{
						// z_rotation comes from LookAtPlayer: 180 when the player is to the right,
						// 0 otherwise.
						Instantiate(bullet,shootPos.position,Quaternion.Euler(0,0,z_rotation));canShoot=false;}
					}else
					{
						canShoot=true;
						st = State.IDLE;
					}
					// For example, timer values from 0.0 to 0.5 shoot, values from 0.5 to 2.0 idle
					// and re-arm canShoot, and past 2.0 the cycle restarts at 0.
					if (timer >2.0f)
					{
						timer = 0; 
					}
				}
			}
		}
		switch (st)
		{
		case State.SHOOT:
			anim.Play(anim_shoot,13);
			break;
		case State.WALK:
			anim.Play(anim_walk,13);
			break;
		case State.FALL:
			anim.Play(anim_fall,13);
			break;
		case State.IDLE:
			anim.Play(anim_idle,13);
			break;
		default:
			break;
		}

	}
	void LookAtPlayer(){
		if (transform.position.x <player.position.x)
		{
			transform.localScale = new Vector3(-1,1,1);
			z_rotation = 180;
		}else
		{
			transform.localScale = new Vector3(1,1,1);
			z_rotation = 0;
		}
	}
	public void OnCollisionEnter(Collision col){
		if (col.gameObject.tag == Tag.Ground)
		{
			isGround = true;
		}
		if (col.gameObject.tag == Tag.Bullet)
		{
			OnDamage();
		}

	}
	public void OnDamage(){
		if (isDie)
		{
			return ;
		}
		if (GameManager._instance.GetSoundSetting()==1) {
			AudioSource.PlayClipAtPoint (SoundManager.main.soundEnemyDie, this.transform.position);
		}
		GameManager._instance.AddScore(addScore);
		isDie = true;

		if (isGround)
		{
			st = State.DIE_GROUND; 
		}else
		{

			st = State.DIE_FALL;
		}
	
	}
}
