/*
 * Drives the game through Match: each test builds a new Match, whose constructor empties the
 * shared scene, feeds it lines as Match.Frame reads them, then checks the components. Gold, the
 * ads record and Shop.paid are static and outlive a test, so the purchase tests compare against
 * values read first and reset paid in finally. Expected distances follow from the 0.02 s frame, so
 * moveSpeed 2 gives 0.04 a frame.
 */
using System;
using SOLTEREL.Achievements;
using UnityEngine;
using Xunit;

// The engine's stand-in keeps one scene, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MatchTests
{
	private static Match Play(params string[] lines) => Play(new Match(), lines);

	private static Match Play(Match match, params string[] lines)
	{
		foreach (string line in lines)
			match.Frame(line);
		return match;
	}

	/// <summary>
	/// Sends the same line for the given number of frames.
	/// </summary>
	private static void Repeat(Match match, string line, int frames)
	{
		for (int i = 0; i < frames; i++)
			match.Frame(line);
	}

	private static CharStat Stat(GameObject character) => character.GetComponent<CharStat>();

	[Fact]
	public void StartGameRefillsStaminaAndTurnsAnimatorsOn()
	{
		// One empty frame first, so every Start has run before stamina and animators are changed.
		Match match = Play("");
		CharStat[] characters = { Stat(match.player), Stat(match.opponent) };
		foreach (CharStat character in characters)
		{
			character.staminaCurrent = 5;
			character.GetComponent<Animator>().enabled = false;
		}
		match.gameController.StartGame();
		Assert.Equal(GameController.STAGE.GAME, match.gameController.gameStage);
		Assert.All(characters, character => Assert.True(character.staminaCurrent == 10 && character.GetComponent<Animator>().enabled));
	}

	[Fact]
	public void InputMovesThePlayerAlongTheCameraOnlyInTheGame()
	{
		// Two frames still in the menu stage, where input must leave the player at the origin.
		Match match = Play("Vertical=1", "Vertical=1");
		Assert.Equal(Vector3.zero.ToString(), match.player.transform.position.ToString());
		// With the camera facing +x, Vertical=1 should move along x: 10 frames of 0.04 give 0.4.
		Camera.main.transform.forward = Vector3.right;
		match.Frame("start");
		Repeat(match, "Vertical=1", 10);
		Vector3 position = match.player.transform.position;
		Assert.Equal(0.4, position.x, 2);
		Assert.Equal(0, position.z, 2);
		Transform hips = match.player.GetComponent<Animator>().GetBoneTransform(HumanBodyBones.Hips);
		// After LateUpdate the rig is expected to sit on the player's hips.
		Assert.Equal(hips.position.ToString(), Camera.main.transform.parent.position.ToString());
	}

	[Fact]
	public void CrouchIsSlowerAndJumpLeavesOnlyTheFloorUncrouched()
	{
		Match match = Play("start", "C Vertical=1");
		// One crouched frame at crouchSpeed 1 covers 1 × 0.02.
		Assert.Equal(0.02, match.player.transform.position.z, 3);
		match.Frame("Jump");
		match.Frame("C");
		Assert.Equal(0, match.player.transform.position.y);
		match.Frame("Jump");
		match.Frame("");
		Assert.True(match.player.transform.position.y > 0);
		// Jumping at 4 against gravity 9.81 takes about 0.82 s, some 41 frames, so 60 frames are
		// enough to land.
		Repeat(match, "", 60);
		Assert.Equal(0, match.player.transform.position.y);
	}

	[Fact]
	public void PunchesAlternateHandsAndHurtOnlyOthersInReach()
	{
		// The punch shows a frame after Fire1; each hit is expected to take 3 of the opponent's 10
		// stamina and none of the player's.
		Match match = Play("start", "Fire1", "");
		PlayerMove playerMove = match.player.GetComponent<PlayerMove>();
		Assert.True(playerMove.stateSynhronization_PunchLeft);
		Assert.Equal(7, Stat(match.opponent).staminaCurrent, 1);
		Assert.Equal(10, Stat(match.player).staminaCurrent, 1);
		match.Frame("Fire1");
		Assert.False(playerMove.stateSynhronization_PunchLeft);
		match.Frame("");
		Assert.True(playerMove.stateSynhronization_PunchRight);
		Assert.Equal(4, Stat(match.opponent).staminaCurrent, 1);
		// Moved out of reach, the opponent must keep its 4 stamina.
		match.opponent.transform.position = new Vector3(5, 0, 5);
		Play(match, "Fire1", "");
		Assert.Equal(4, Stat(match.opponent).staminaCurrent, 1);
	}

	[Fact]
	public void BallIsGrabbedInReachAndThrownTheWayTheCharacterFaces()
	{
		// From 1.5 away, beyond grapple distance 1, Fire2 must grab nothing.
		Match match = Play("start", "Fire2", "");
		BallStat ball = match.ball.GetComponent<BallStat>();
		Assert.Null(ball.grappler);
		// The default camera's right is +x, so Horizontal=-1 walks left: 14 frames of 0.04 cover
		// 0.56, leaving the player 0.94 from the ball.
		Repeat(match, "Horizontal=-1", 14);
		Play(match, "Fire2", "");
		Assert.Same(match.player, ball.grappler);
		Assert.True(match.player.GetComponent<PlayerMove>().stateSynhronization_Grappling);
		// Thrown toward -x at throwSpeed 8, the ball could travel 1.6 in 10 frames, so more than 1
		// is required.
		Play(match, "Fire2", "");
		Assert.Null(ball.grappler);
		float x = match.ball.transform.position.x;
		Repeat(match, "", 10);
		Assert.True(match.ball.transform.position.x < x - 1);
	}

	[Fact]
	public void OnlyTheHolderDropsTheBallWhenKnockedOut()
	{
		Match match = Play("start");
		Repeat(match, "Horizontal=-1", 14);
		Play(match, "Fire2", "");
		BallStat ball = match.ball.GetComponent<BallStat>();
		// 20 damage exceeds staminaMax 10; the opponent's knockout must leave the player's ball
		// alone, the player's must free it.
		Stat(match.opponent).TakeDamage(20);
		Assert.Same(match.player, ball.grappler);
		Stat(match.player).TakeDamage(20);
		Assert.Null(ball.grappler);
	}

	[Fact]
	public void KnockedOutCharacterLiesUntilStaminaForStandUpAndRecoversOnlyIdle()
	{
		// Four hits of 3 take the opponent's 10 stamina below zero.
		Match match = Play("start", "Fire1", "", "Fire1", "", "Fire1", "", "Fire1", "");
		CharStat opponent = Stat(match.opponent);
		Assert.True(opponent.isRagDoll);
		Assert.False(opponent.accesMoving);
		Assert.False(match.opponent.GetComponent<Animator>().enabled);
		Assert.False(opponent.ragdollRB[1].isKinematic);
		float before = 0;
		int frame = 0;
		for (; frame < 400 && opponent.isRagDoll; frame++)
		{
			before = opponent.staminaCurrent;
			match.Frame("");
		}
		Assert.InRange(before, opponent.staminaMaxForStandUp, opponent.staminaMaxForStandUp + 0.1f);
		// From 0 to 2 at 0.4 a second plus 2% of stamina a second: about 4.8 s at any frame rate.
		Assert.InRange(frame * Time.deltaTime, 4.5f, 5f);
		Assert.True(opponent.accesMoving);
		Assert.True(opponent.ragdollRB[1].isKinematic);
		Assert.Equal(opponent.staminaCurrent / opponent.staminaMax, Match.Bar(match.opponent).fillAmount, 2);
		CharStat player = Stat(match.player);
		// Stamina set to 5 must not grow while the player walks, only on the idle frame after.
		player.staminaCurrent = 5;
		Repeat(match, "Vertical=1", 10);
		Assert.Equal(5, player.staminaCurrent);
		match.Frame("");
		Assert.True(player.staminaCurrent > 5);
	}

	[Fact]
	public void DisabledCharacterGivesItsBarToTheNext()
	{
		Match match = Play("");
		CharUI bar = Match.Bar(match.opponent);
		// Disabling the CharStat must hand the bar back to the pool, and the next character must
		// take the same bar within one frame.
		Stat(match.opponent).enabled = false;
		Assert.Null(bar.target);
		GameObject next = Match.Character("Next", new Vector3(5, 0, 0), false);
		match.Frame("");
		Assert.Same(next.transform, bar.target);
	}

	[Fact]
	public void MainPlayerIsTheCurrentItemOfItsItemLoader()
	{
		// No frame is run, so the current item is read from ItemLoader at the call itself.
		Match match = new Match();
		ItemLoader itemLoader = match.player.GetComponent<ItemLoader>();
		itemLoader.currentItem = 1;
		Assert.Same(itemLoader.items[1], MainPlayer.instance.GetMainPlayer());
	}

	/// <summary>
	/// buyCount 100 and maxCount 1000, so one purchase lifts CurrentCount from 0 to 100.
	/// </summary>
	private static void Buy(string id) => Shop.Buy(new ShopItem { id = id, name = id, buyCount = 100, maxCount = 1000 });

	[Fact]
	public void PaidPurchasesGrantGoldAndRemoveAds()
	{
		// The Match supplies the ShopListener that hears the purchases.
		new Match();
		int gold = AchievementsManager.Gold;
		Shop.paid = true;
		try
		{
			// Five gold packs are expected to add 500 gold together.
			foreach (string id in new[] { "Gold1", "Gold2", "Gold3", "Gold4", "Gold5" })
				Buy(id);
			Buy("RemoveBannerAdsWeek");
		}
		finally
		{
			// Reset even on failure, so later tests buy unpaid again.
			Shop.paid = false;
		}
		Assert.Equal(gold + 500, AchievementsManager.Gold);
		DateTime week = DateTime.Now.AddDays(7);
		// A one-minute window allows for the time between the purchase and this check.
		Assert.InRange(AdsManager.Instance.disabledUntil[AdsManager.AdType.Banner], week.AddMinutes(-1), week);
	}

	[Fact]
	public void UnpaidUnknownOrUnheardPurchasesChangeNothing()
	{
		Match match = new Match();
		int gold = AchievementsManager.Gold;
		int adTypesOff = AdsManager.Instance.disabledUntil.Count;
		// Unpaid, then an unknown id, then a known one with the listener disabled: none may change
		// gold or the ads.
		Buy("Gold1");
		Shop.paid = true;
		try
		{
			Buy("Gold6");
			match.gameController.GetComponent<ShopListener>().enabled = false;
			Buy("Gold1");
		}
		finally
		{
			Shop.paid = false;
		}
		Assert.Equal(gold, AchievementsManager.Gold);
		Assert.Equal(adTypesOff, AdsManager.Instance.disabledUntil.Count);
	}
}
