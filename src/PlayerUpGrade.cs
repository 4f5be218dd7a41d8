/*
 * Swaps the player's ground-pose sprite arrays between a built-in skin and a saved one, reached
 * through a static instance set in Awake. Start looks up the three pose components on the child
 * named PlayerGround and rebuilds the horizontal idle frames of skin 1 from textures in Resources.
 * Setting isChange makes the next Update hand the skin 1 arrays to the ground component once.
 * SaveOldSkin must run before LoadOldSkin, since the saved fields stay null until then.
 */
using UnityEngine;

public class PlayerUpGrade : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so with several instances it points to the last one woken.
	/// </summary>
	public static PlayerUpGrade _instance;

	private int type;

	private PlayerMove playerMove;

	//==Animation View
	public PlayerGround playerGroud;
	public PlayerJump playerJump;
	public PlayerDown playerDown;

	// Đổi anim tại đây
	// Ground
	public Sprite[] anim1_ground_hor_idle;
	public Sprite[] anim1_ground_hor_shoot;
	public Sprite[] anim1_ground_hor_throw;
	public Sprite[] anim1_ground_up_idle;
	public Sprite[] anim1_ground_up_shoot;

	// Jump
	public Sprite[] anim1_jump_up_idle;
	public Sprite[] anim1_jump_up_shoot;
	public Sprite[] anim1_jump_hor_idle;
	public Sprite[] anim1_jump_hor_shoot;
	public Sprite[] anim1_jump_hor_throw;
	public Sprite[] anim1_jump_down_idle;
	public Sprite[] anim1_jump_down_shoot;

	// Down
	public Sprite[] anim1_down_hor_idle;
	public Sprite[] anim1_down_hor_shoot;
	public Sprite[] anim1_down_hor_throw;

	// Anim save
	// Ground
	private Sprite[] animold_ground_hor_idle;
	private Sprite[] animold_ground_hor_shoot;
	private Sprite[] animold_ground_hor_throw;
	private Sprite[] animold_ground_up_idle;
	private Sprite[] animold_ground_up_shoot;

	// Jump
	private Sprite[] animold_jump_up_idle;
	private Sprite[] animold_jump_up_shoot;
	private Sprite[] animold_jump_hor_idle;
	private Sprite[] animold_jump_hor_shoot;
	private Sprite[] animold_jump_hor_throw;
	private Sprite[] animold_jump_down_idle;
	private Sprite[] animold_jump_down_shoot;

	// Down
	private Sprite[] animold_down_hor_idle;
	private Sprite[] animold_down_hor_shoot;
	private Sprite[] animold_down_hor_throw;

	// Biến đổi skin
	public bool isChange = false;

	public Texture2D[] anim_idle;

	void Awake()
	{
		_instance = this;
	}

	// Use this for initialization
	void Start () {
		playerMove = GetComponent<PlayerMove> ();

		//==Ground
		playerGroud = transform.Find ("PlayerGround").GetComponent<PlayerGround>();
		// All three components come from the same PlayerGround child; if that child is missing,
		// Find returns null and GetComponent throws.
		playerJump = transform.Find ("PlayerGround").GetComponent<PlayerJump> ();
		playerDown = transform.Find ("PlayerGround").GetComponent<PlayerDown> ();

		anim_idle = Resources.LoadAll<Texture2D> ("change1/ground/ground_hor_idle");
		for (int i = 0; i < anim_idle.Length; i++) {
			// Textures pair with existing sprites by index, each new sprite keeping its old rect
			// with a centred pivot; the array must hold at least as many sprites as textures
			// loaded, or indexing throws.
			anim1_ground_hor_idle [i] = Sprite.Create (anim_idle [i], anim1_ground_hor_idle [i].textureRect, new Vector2 (0.5f, 0.5f));
		}
	}
	
	// Update is called once per frame
	void Update () {
		// The skin is applied once when isChange is set, so its frames then play on.
		if (isChange) {
			ChangeAnim (1);
			isChange = false;
		}
	}

	// Lưu animation hiện tại
	public void SaveOldSkin (){
		// Only array references are stored, so later edits inside the same arrays also change what
		// LoadOldSkin restores.
		animold_ground_hor_idle = playerGroud.spBody_Hor_Idle;
		animold_ground_hor_shoot = playerGroud.spBody_Hor_Shoot;
		animold_ground_hor_throw = playerGroud.spBody_Hor_Throw;
		animold_ground_up_idle = playerGroud.spBody_Up_Idle;
		animold_ground_up_shoot = playerGroud.spBody_Up_Shoot;
	}

	// Load animation hiện tại
	public void LoadOldSkin(){
		playerGroud.spBody_Hor_Idle = animold_ground_hor_idle;
		playerGroud.spBody_Hor_Shoot = animold_ground_hor_shoot;
		playerGroud.spBody_Hor_Throw = animold_ground_hor_throw;
		playerGroud.spBody_Up_Idle = animold_ground_up_idle;
		playerGroud.spBody_Up_Shoot = animold_ground_up_shoot;

		playerGroud.SetIndexToZero ();
		playerGroud.SetLenght ();
	}

	// Thay Anim
	public void ChangeAnim(int type=1){
		this.type = type;
		switch (type) {
		case 1:
			playerGroud.spBody_Hor_Idle = anim1_ground_hor_idle;
			playerGroud.spBody_Hor_Shoot = anim1_ground_hor_shoot;
			playerGroud.spBody_Hor_Throw = anim1_ground_hor_throw;
			playerGroud.spBody_Up_Idle = anim1_ground_up_idle;
			playerGroud.spBody_Up_Shoot = anim1_ground_up_shoot;

			// The frame counters are reset right after the arrays swap, with the same two calls
			// LoadOldSkin makes.
			playerGroud.SetIndexToZero ();
			playerGroud.SetLenght ();
			break;
		case 2:
			break;
		}
	}

}
