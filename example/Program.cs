// The start: does the engine's part and no more. It lays out one match as a scene would, prints the main
// player's item, then runs one frame for each line of standard input and prints the state after it.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.Cameras;

/// <summary>
/// Builds one match the way a scene would and steps it one frame per input line; the public fields
/// let the tests reach the objects it made.
/// </summary>
public class Match
{
	public readonly GameController gameController;
	public readonly GameObject player;
	public readonly GameObject opponent;
	public readonly GameObject ball;

	/// <summary>
	/// Reads lines until the end of input; an empty line still runs a frame, with nothing pressed.
	/// </summary>
	public static void Main()
	{
		Match match = new Match();
		Console.WriteLine("Main player's item: " + MainPlayer.instance.GetMainPlayer().name);
		for (string line; (line = Console.ReadLine()) != null;)
			Console.WriteLine(match.Frame(line));
	}

	public Match()
	{
		// Empties the scene first, so objects left by an earlier Match, as the tests make one
		// after another, are no longer found by FindObjectsOfType.
		Engine.Clear();
		GameObject game = new GameObject("Game");
		gameController = game.AddComponent<GameController>();
		game.AddComponent<PoolCharUI>();
		// AudioSource goes on before SoundPlayer, because AddComponent runs SoundPlayer's Awake at
		// once and that Awake takes the AudioSource.
		game.AddComponent<AudioSource>();
		game.AddComponent<SoundPlayer>();
		game.AddComponent<ShopListener>();
		GameObject rig = new GameObject("CameraRig");
		rig.AddComponent<FreeLookCam>();
		// The camera is a child of the rig; the tests read the rig back as
		// Camera.main.transform.parent.
		new GameObject("Camera").AddComponent<Camera>().transform.parent = rig.transform;
		ball = new GameObject("Ball");
		// The ball starts 1.5 to the left of the player, beyond the grapple distance of 1.
		ball.transform.position = new Vector3(-1.5f, 0, 0);
		ball.AddComponent<Rigidbody>();
		ball.AddComponent<BallStat>();
		player = Character("Player", Vector3.zero, true);
		// The opponent stands 1.2 in front of the player, where the tests expect the player's
		// punches to reach it.
		opponent = Character("Opponent", new Vector3(0, 0, 1.2f), false);
	}

	// Components are added in the order in which their Awake needs the others.
	public static GameObject Character(string name, Vector3 position, bool player)
	{
		GameObject character = new GameObject(name);
		character.transform.position = position;
		character.AddComponent<Animator>();
		character.AddComponent<Rigidbody>();
		character.AddComponent<Collider>().radius = 1;
		// Bones are children named after HumanBodyBones values, since GetBoneTransform finds them
		// by name.
		Bone(character, HumanBodyBones.Hips, new Vector3(0, 1, 0));
		Bone(character, HumanBodyBones.LeftHand, new Vector3(-0.3f, 1, 0.3f));
		Bone(character, HumanBodyBones.RightHand, new Vector3(0.3f, 1, 0.3f));
		character.AddComponent<PlayerMove>();
		CharStat charStat = character.AddComponent<CharStat>();
		charStat.staminaMax = 10;
		charStat.punch.damageSound = new AudioClip { name = "punch" };
		if (player)
		{
			character.AddComponent<CharController>();
			ItemLoader itemLoader = character.AddComponent<ItemLoader>();
			// Two child models; currentItem, 0 unless set, picks the one GetCurrentItem returns.
			itemLoader.items = new[] { Model(character, "ModelA"), Model(character, "ModelB") };
			character.AddComponent<MainPlayer>();
		}
		return character;
	}

	private static void Bone(GameObject character, HumanBodyBones bone, Vector3 localPosition)
	{
		GameObject limb = Model(character, bone.ToString());
		limb.transform.localPosition = localPosition;
		limb.AddComponent<Collider>().radius = 0.3f;
		limb.AddComponent<Rigidbody>();
	}

	private static GameObject Model(GameObject character, string name)
	{
		GameObject model = new GameObject(name);
		model.transform.parent = character.transform;
		return model;
	}

	// A line names axes (Vertical=1), buttons (Fire1), the key C, "start" (the menu's play button) or "buy ID".
	public string Frame(string line)
	{
		// Input is cleared each frame, so a button or key is down only for the frame of its line.
		Input.axes.Clear();
		Input.buttons.Clear();
		Input.keys.Clear();
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Only a two-word line starting with buy is a purchase; a lone buy is taken as a button
		// name.
		if (words.Length == 2 && words[0] == "buy")
			Shop.Buy(new ShopItem { id = words[1], name = words[1] });
		else
			foreach (string word in words)
			{
				string[] axis = word.Split('=');
				// start is checked before the split result, and a word such as a=b=c, which splits
				// into three parts, becomes a button.
				if (word == "start")
					gameController.StartGame();
				else if (axis.Length == 2)
					Input.axes[axis[0]] = float.Parse(axis[1], CultureInfo.InvariantCulture);
				else if (word == "C")
					Input.keys.Add(KeyCode.C);
				else
					Input.buttons.Add(word);
			}
		Engine.Frame();
		GameObject grappler = ball.GetComponent<BallStat>().grappler;
		return $"{State(player)} | {State(opponent)} | ball {ball.transform.position} held by {(grappler ? grappler.name : "nobody")}";
	}

	/// <summary>
	/// Searches every bar in the scene for the one whose target is this character's transform; null
	/// if none is.
	/// </summary>
	public static CharUI Bar(GameObject character) => UnityEngine.Object.FindObjectsOfType<CharUI>().FirstOrDefault(ui => ui.target == character.transform);

	private static string State(GameObject character)
	{
		CharStat charStat = character.GetComponent<CharStat>();
		// hp prints empty when no bar targets the character, since Bar then gives null.
		return $"{character.name} {character.transform.position} stamina {charStat.staminaCurrent:F1} hp {Bar(character)?.fillAmount:F2} ragdoll {charStat.isRagDoll}";
	}
}
