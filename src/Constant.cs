/// <summary>
/// Declares the enums for player body, leg and overall poses, enemy and game states, gift kinds,
/// skins, shoot directions and spawn sides; every first member is zero, the rest counting up by
/// one.
/// </summary>
public enum BodyStatus
{
	Hor_Shoot = 0,
	Hor_Atk,
	Hor_Idle,
	Hor_Throw,
	Up_Shoot,
	Up_Idle,
	Down_Shoot,
	Down_Idle
}

public enum DownStatus
{
	IDLE = 0,
	WALK,
	UP,
	WALK_SHOOT_UP
}

public enum EnemyState
{
	Idle=0,
	Kill = 1,
	Walk,
	Die,
	Throw,
	Shoot,
}

public enum GameState
{
	Game=0,
	Pause,
	Over,
	Win,
	Computer
}

public enum Gift_Type
{
	Gun_f = 0,
	Gun_h,
    Gun_bullet
}

public enum LegStatus
{
	Idle = 0,
	Walk,
	DownShoot
}

public enum PlayerSkin
{
	Normal=0,
	Change1,
	Change2
}

public enum PlayerStatus
{ 
	GROUND = 0, 
	DOWN, 
	JUMP, 
	DIE
}

public enum ShootDir
{
	UP = 0,
	LEFT = 1,
	RIGHT = 2
}

public enum SpawnDirction
{
	Right,
	Left
}
