using UnityEngine;

/// <summary>
/// A character's HP bar, handed out by PoolCharUI.
/// </summary>
public class CharUI : MonoBehaviour
{
	// The character that the bar belongs to, null while the bar waits in the pool.
	public Transform target;
	// The part of the bar that is filled, from 0 to 1.
	public float fillAmount;

	public void UpdateHP(float current, float max)
	{
		fillAmount = current / max;
	}
}
