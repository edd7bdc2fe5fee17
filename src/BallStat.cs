using UnityEngine;

public class BallStat : MonoBehaviour
{
	// The character holding the ball, null while it is free.
	public GameObject grappler;
}
