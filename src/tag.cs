/*
 * Tag strings compared with GameObject.tag and passed to FindGameObjectWithTag; each value must
 * match a tag defined in the project.
 */
using UnityEngine;

// 标签列表
public class Tag : MonoBehaviour {

    public static string Player="Player";
    public static string Enemy="Enemy";
    public static string Enemy_Bullet="Enemy_Bullet";//敌人子弹
    public static string SandBag="SandBag";
    /// <summary>
    /// The value is lowercase mine, unlike the field name, so the project tag must use that
    /// spelling.
    /// </summary>
    public static string Mine="mine";
    public static string Enemy3="Enemy3";//教官
    public static string Enemy4="Enemy4";
    public static string Enemy5="Enemy5";
    public static string Enemy6="Enemy6";
    public static string Enemy7="Enemy7";
    public static string Enemy8="Enemy8";
    public static string Tank="Tank";
    public static string Bullet="Bullet";//玩家子弹
    public static string Ground="Ground";
    public static string NPC="NPC";
    public static string NPC1="NPC1";
    public static string Barrel="Barrel";
    public static string Fat="Fat";//触发过场动画
    public static string Boss="Boss";

}
