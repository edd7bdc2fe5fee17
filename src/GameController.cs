using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Holds the stage of the match. Input moves nobody until StartGame enters the GAME stage.
/// </summary>
public class GameController : MonoBehaviour
{
	public enum STAGE
	{
		MENU,
		GAME
	}

	public STAGE gameStage;
	public UnityEvent OnStartGame;

	// Called by the menu's play button.
	public void StartGame()
	{
		gameStage = STAGE.GAME;
		OnStartGame.Invoke();
	}
}
