using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands out HP bars and takes them back, so that a bar given back serves the next character.
/// </summary>
public class PoolCharUI : MonoBehaviour
{
	public static PoolCharUI instance;

	private readonly Stack<CharUI> m_FreeCharUI = new Stack<CharUI>();

	private void Awake()
	{
		instance = this;
	}

	public CharUI GetCharUI(Transform target)
	{
		CharUI charUI = m_FreeCharUI.Count > 0 ? m_FreeCharUI.Pop() : new GameObject("CharUI").AddComponent<CharUI>();
		charUI.target = target;
		return charUI;
	}

	public void RemoveCharUI(CharUI charUI)
	{
		charUI.target = null;
		m_FreeCharUI.Push(charUI);
	}
}
