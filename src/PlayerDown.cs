/*
 * An empty component with no behaviour; Scenes adds it to the player's body.
 */
using UnityEngine;

public class PlayerDown : MonoBehaviour {
}
