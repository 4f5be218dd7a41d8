/*
 * Forwards the more-games button to the Android host.
 */
using UnityEngine;

public class StageSelect : MonoBehaviour
{
	/// <summary>
	/// 显示更多游戏
	/// </summary>
	public void MoreGame()
	{
		MessageToJava.MoreGameToJava ();
	}

}
