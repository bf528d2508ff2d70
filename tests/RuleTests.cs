/*
 * Pins down the rules behind gameplay: per-round points and combo factors, tile counts, movement
 * and bombs by round, tile physics bands, personal-best and sign-in checks, server fallbacks and
 * the duel display. Most tests start a game, set GameManager fields such as Round or ComboLevel
 * directly, resend StartRound and read the result. The values therefore come from the game's
 * tables without playing up to them.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : GameTest
{
	/// <summary>
	/// Combo levels 0 to 5 multiply the round's base points by 1, 2, 3, 4, 6 and 10; for example,
	/// level 4 on a base of 100 gives 600.
	/// </summary>
	[Theory]
	[InlineData(0, 1)]
	[InlineData(1, 2)]
	[InlineData(2, 3)]
	[InlineData(3, 4)]
	[InlineData(4, 6)]
	[InlineData(5, 10)]
	public void ComboLevelMultipliesTheRoundsPoints(int level, int factor)
	{
		StartGame("NormalDiffSelect");
		GM.ComboLevel = level;
		Send("StartRound");
		Assert.Equal(GM.PointsPerRound[GM.Round] * factor, GM.PointsThisRound);
	}

	/// <summary>
	/// Normal round 99 and sprint round 33 are each worth a flat 100000 at combo level 0.
	/// </summary>
	[Theory]
	[InlineData("NormalDiffSelect", 99)]
	[InlineData("SprintDiffSelect", 33)]
	public void LateRoundsAreWorthAHundredThousand(string mode, int round)
	{
		StartGame(mode);
		GM.ComboLevel = 0;
		GM.Round = round;
		Send("StartRound");
		Assert.Equal(100000, GM.PointsThisRound);
	}

	/// <summary>
	/// At level 5, with ComboCounter one below ComboLevels[6], one right answer completes the top
	/// combo. The counter resets and the next round is worth 1000000, which a second right answer
	/// adds to Points with its own sound.
	/// </summary>
	[Fact]
	public void FullTopComboGivesTheMillionPointRound()
	{
		StartGame("NormalDiffSelect");
		GM.ComboLevel = 5;
		GM.ComboCounter = GM.ComboLevels[6] - 1;
		Answer(true);
		float points = GM.Points;
		Assert.Equal(new[] { 1000000, 0 }, new[] { (int)GM.PointsThisRound, GM.ComboCounter });
		Run(2);
		Assert.Equal(1000000, GM.PointsThisRound);
		Answer(true);
		Assert.Contains("(sound) Sound_Million_Points", Output);
		Assert.Equal(points + 1000000, GM.Points);
	}

	/// <summary>
	/// Running past PointsTimePerRound for the current tile count drains the round's points to 0,
	/// and a right answer then still clears both combo counter and level.
	/// </summary>
	[Fact]
	public void AnswerAfterThePointsRanOutDropsTheCombo()
	{
		StartGame("NormalDiffSelect");
		GM.ComboCounter = 2;
		Run(GM.PointsTimePerRound[GM.CurrentNumber] + 1.1f);
		Assert.Equal(0, GM.PointsThisRound);
		Answer(true);
		Assert.Equal(new[] { 0, 0 }, new[] { GM.ComboCounter, GM.ComboLevel });
	}

	/// <summary>
	/// With one normal game played and a stored best of 10, the first right answer shows the label
	/// and plays the sound. The second answer plays no sound, so the split yields two parts.
	/// </summary>
	[Fact]
	public void PersonalBestShowsOnceWhenAnEarlierGameIsBeaten()
	{
		PlayerPrefs.SetInt("GuestNormalPlayed", 1);
		PlayerPrefs.SetInt("GuestNormalScore", 10);
		StartGame("NormalDiffSelect");
		Answer(true);
		Assert.Equal("PERSONAL BEST!", GM.ComboLabel.UILabel.text);
		Assert.Equal(Color.green, GM.ComboLabel.UILabel.color);
		Assert.True(Output.Contains("(sound) Sound_PersonalBest") && GM.PersonalBestShown);
		Assert.True(GM.ComboLabel.transform.localScale.x > 0);
		Answer(true);
		Assert.Equal(2, Output.Split("(sound) Sound_PersonalBest").Length);
	}

	/// <summary>
	/// With no earlier game stored, a right answer shows no personal best.
	/// </summary>
	[Fact]
	public void NoPersonalBestInTheFirstGame()
	{
		StartGame("NormalDiffSelect");
		Answer(true);
		Assert.False(GM.PersonalBestShown);
		Assert.Equal("", GM.ComboLabel.UILabel.text);
	}

	/// <summary>
	/// Each row sets Round and expects a tile count in range, a change from the previous count, and
	/// the move and bomb flags. Moving rounds set MoveObjectsFreq to 5 - (Round + 1) * 0.075; for
	/// example, round 4 gives 5 - 0.375 = 4.625. Other rounds leave it at 9999999.
	/// </summary>
	[Theory]
	[InlineData("NormalDiffSelect", 0, 4, 7, false, false)]
	[InlineData("NormalDiffSelect", 4, 4, 7, true, false)]
	[InlineData("NormalDiffSelect", 6, 4, 7, false, true)]
	[InlineData("NormalDiffSelect", 45, 20, 23, false, false)]
	[InlineData("NormalDiffSelect", 70, 8, 11, false, false)]
	[InlineData("SprintDiffSelect", 2, 4, 7, true, false)]
	[InlineData("SprintDiffSelect", 13, 16, 19, false, true)]
	[InlineData("SprintDiffSelect", 40, 20, 23, false, false)]
	public void RoundsSetTheTilesMovesAndBombs(string mode, int round, int fewest, int most, bool moving, bool bombed)
	{
		StartGame(mode);
		int before = GM.CurrentNumber;
		GM.Round = round;
		Send("StartRound");
		Assert.InRange(GM.CurrentNumber, fewest, most);
		Assert.NotEqual(before, GM.CurrentNumber);
		Assert.Equal(new[] { moving, bombed }, new[] { GM.Moving, GM.Bombed });
		Assert.Equal(moving ? 5 - (round + 1) * 0.075f : 9999999, GM.MoveObjectsFreq);
	}

	/// <summary>
	/// A tile's collision picks ChaosSpeed and drag from the game type and round band; for example,
	/// type 1 at round 65 gives 0.5 and 0.1. When either value differs from 1 and 0, the tile gets
	/// an upward velocity of ChaosSpeed times one frame and an angular x of 0.1.
	/// </summary>
	[Theory]
	[InlineData(1, 60, 1, 0)]
	[InlineData(1, 65, 0.5f, 0.1f)]
	[InlineData(1, 75, 1, 0.05f)]
	[InlineData(1, 85, 1.5f, 0.01f)]
	[InlineData(1, 95, 2, 0)]
	[InlineData(1, 120, 5, 0)]
	[InlineData(2, 30, 0.5f, 0.1f)]
	[InlineData(2, 36, 1.5f, 0.01f)]
	[InlineData(2, 45, 5, 0)]
	public void ChaosForceFollowsTheRoundBands(int type, int round, float speed, float drag)
	{
		GM.GameType = type;
		GM.Round = round;
		RandomForce tile = GM.ObjectControllers[4].Objects[0].gameObject.GetComponent<RandomForce>();
		tile.gameObject.SetActive(true);
		tile.gameObject.SendMessage("OnCollisionEnter", new Collision { contacts = new[] { new ContactPoint { normal = new Vector3(0, 1, 0) } } });
		Run(Session.FrameTime);
		bool chaos = speed != 1 || drag != 0;
		Assert.Equal(speed, tile.ChaosSpeed);
		Assert.Equal(drag, tile.rigidbody.drag);
		Assert.Equal(chaos ? speed * Session.FrameTime : 0, tile.rigidbody.velocity.y, 4);
		Assert.Equal(chaos ? 0.1f : 0, tile.rigidbody.angularVelocity.x);
	}

	/// <summary>
	/// Typing nothing and checking the name plays the wrong sound, keeps the name entry up and
	/// saves no GuestName.
	/// </summary>
	[Fact]
	public void SignInRefusesAnEmptyName()
	{
		Send("ShowEnterName", "KillGuestorFace");
		S.Line("type");
		Send("CheckName");
		Run(1);
		Assert.Contains("(sound) Sound_Wrong", Output);
		Assert.True(Up(GM.EnterNameGO) && !Up(GM.MainMenuGO));
		Assert.False(PlayerPrefs.HasKey("GuestName"));
	}

	/// <summary>
	/// A stored 5000, above the retrieved score, is kept, while the played count still takes the
	/// retrieved 2.
	/// </summary>
	[Fact]
	public void ServerStatsOnlyRaiseTheLocalOnes()
	{
		PlayerPrefs.SetInt("GuestNormalScore", 5000);
		SignInGuest("Ana");
		Assert.Equal(new[] { 5000, 2 }, new[] { PlayerPrefs.GetInt("GuestNormalScore"), PlayerPrefs.GetInt("GuestNormalPlayed") });
	}

	/// <summary>
	/// Clearing UNITY_WWW_DIR makes the retrieve fail, so the local score stays 0 and the game-over
	/// rating label stays empty.
	/// </summary>
	[Fact]
	public void NoServerAnswerKeepsTheStats()
	{
		Environment.SetEnvironmentVariable("UNITY_WWW_DIR", null);
		SignInGuest("Ana");
		Assert.Contains("UserRetrieve failed!", Output);
		Assert.Equal(0, PlayerPrefs.GetInt("GuestNormalScore"));
		Send("ShowGameOver");
		Run(1);
		Assert.Equal("", GM.ScoreRatingLabel.text);
	}

	/// <summary>
	/// Each of these letters, small or capital, becomes the plain capital, and spaces are kept.
	/// </summary>
	[Fact]
	public void FixStringPlainsTheLetters()
	{
		Assert.Equal("CCCC SS ZZ DD", GM.FixString("čćČĆ šŠ žŽ đĐ"));
	}

	/// <summary>
	/// Duel labels are named by combo factor and player number, and the expected colours follow
	/// ComboLevel1 2 and ComboLevel2 4. Duel tiles are scaled to 0.8, and the placeholder parent
	/// sits at its LocPos with tiles turned 45 to 55 degrees.
	/// </summary>
	[Fact]
	public void DuelHudFollowsEachPlayer()
	{
		GM.GameType = 3;
		GM.ComboLevel1 = 2;
		GM.ComboLevel2 = 4;
		Send("ShowGamePlay", "StartRound");
		Run(1);
		Assert.Equal(Color.green, Label("ComboX31").color);
		Assert.Equal(Color.grey, Label("ComboX32").color);
		Assert.Equal(Color.green, Label("ComboX62").color);
		Assert.Equal(GM.PointsThisRound2.ToString("0"), Text("Points2"));
		Assert.Equal(0.8f, GM.ObjectControllers[GM.CurrentNumber].Objects[0].localScale.x, 3);
		ResizeObjectPlaceholders holders = Engine.FindAll<ResizeObjectPlaceholders>().Single();
		Assert.Equal(holders.LocPos, holders.transform.localPosition);
		Assert.InRange(holders.Objects[0].localEulerAngles.z, 45, 55);
	}

	/// <summary>
	/// A right answer at 1.9 seconds, just before the 2.1-second explosion seen in the job tests,
	/// stops the fuse. The bomber still reports Exploded, but no explosion object appears.
	/// </summary>
	[Fact]
	public void BombDoesNotExplodeOnceAnswered()
	{
		StartGame("NormalDiffSelect");
		GM.Round = 6;
		Send("StartRound");
		Bomber bomber = GM.ObjectControllers[GM.CurrentNumber].newBomb.First(b => b != null).gameObject.GetComponent<Bomber>();
		Run(1.9f);
		Send(GM.CurrentNumber % 2 == 1 ? "CheckOdd" : "CheckEven");
		Assert.Equal(0, bomber.Fuse.emissionRate);
		Run(0.3f);
		Assert.True(bomber.Exploded);
		Assert.Null(GameObject.Find("Explosion(Clone)"));
	}
}
