/*
 * Plays each feature of the game end to end through the GameTest helpers. Every test begins with a
 * freshly launched scene and cleared PlayerPrefs, drives the GameManager by sending it messages by
 * name, and advances simulated time with Run. It then checks screen objects, PlayerPrefs, label
 * texts and the captured console output. The Run durations matter, since timed steps such as
 * sign-in, countdowns, fuses and tweens only take effect once enough simulated seconds have
 * passed. Several tests set GameManager fields or PlayerPrefs directly to reach a state quickly
 * instead of playing up to it.
 */
using System;
using System.Linq;
using Holoville.HOTween;
using UnityEngine;
using Xunit;

/// <summary>One test for each job of the game, played through the example's scene.</summary>
public class JobTests : GameTest
{
	/// <summary>
	/// Right after launch only the title and sign-in choice screens are up; Up looks at the first
	/// object of each screen array. The later Run calls show that the Facebook button is enabled,
	/// the post link name is stored and the rating counter reaches 1 only after further simulated
	/// seconds.
	/// </summary>
	[Fact]
	public void LaunchShowsTheSignInChoiceAndSetsUp()
	{
		Assert.Equal(new[] { "TitleGO", "GuestorFaceGO" }, new[] { GM.TitleGO, GM.GuestorFaceGO, GM.MainMenuGO, GM.GamePlayGO, GM.OptionsGO, GM.DuelBuyGO }.Where(Up).Select(s => s[0].name));
		Assert.Equal(1, PlayerPrefs.GetFloat("SoundFX"));
		Assert.Equal(1, GM.MusicFXPB.value);
		Assert.Equal(1, GM.Sound_Correct.volume);
		Assert.True(ChartBoostAndroid.hasCachedInterstitial(null));
		Assert.Equal(1, PlayerPrefs.GetInt("InternetAvailable"));
		Assert.DoesNotContain("No Analytics Object", Output);
		Run(0.4f);
		Assert.True(GM.FaceButton.isEnabled);
		Run(1.7f);
		Assert.Equal("Play it too", PlayerPrefs.GetString("FacebookPostLinkName"));
		Assert.Equal(1, PlayerPrefs.GetInt("RatingCounter"));
	}

	/// <summary>
	/// Launch is called again because the constructor already launched with empty prefs, so the
	/// second session is the one that reads Facebooked=1 and skips the sign-in choice. A stored
	/// RatingCounter of 4 is expected to trigger a ratings request and drop to 0, whereas the plain
	/// launch test ends at 1.
	/// </summary>
	[Fact]
	public void LaunchAfterFacebookShowsTheMenuAndRetrievesStats()
	{
		PlayerPrefs.SetInt("Facebooked", 1);
		PlayerPrefs.SetInt("RatingCounter", 4);
		Launch();
		Run(2.1f);
		Assert.True(Up(GM.MainMenuGO) && Up(GM.TitleGO) && !Up(GM.GuestorFaceGO));
		Assert.Equal(1500, PlayerPrefs.GetInt("FacebookNormalScore"));
		Assert.Contains("Ratings request", Output);
		Assert.Equal(0, PlayerPrefs.GetInt("RatingCounter"));
	}

	/// <summary>
	/// The score and played count checked here are what sign-in retrieves from the stub server
	/// directory; NoServerAnswerKeepsTheStats shows they stay 0 without it. Signing in a second
	/// time under another name must keep the same GuestID.
	/// </summary>
	[Fact]
	public void GuestSignIn()
	{
		SignInGuest("Ana");
		string id = PlayerPrefs.GetString("GuestID");
		Assert.NotEmpty(id);
		Assert.Equal("Ana", PlayerPrefs.GetString("GuestName"));
		Assert.Contains("saveuser.php id=" + id + " name=Ana", Output);
		Assert.Equal(1500, PlayerPrefs.GetInt("GuestNormalScore"));
		Assert.Equal(2, PlayerPrefs.GetInt("GuestNormalPlayed"));
		Assert.True(Up(GM.MainMenuGO) && !Up(GM.EnterNameGO) && !Up(GM.GuestorFaceGO));
		Assert.True(GM.EditNameButton.activeSelf);
		SignInGuest("Ana B");
		Assert.Equal(id, PlayerPrefs.GetString("GuestID"));
	}

	/// <summary>
	/// SignInFacebook supplies the id and name through environment variables; the non-ASCII name
	/// checks that it is stored and sent unchanged.
	/// </summary>
	[Fact]
	public void FacebookSignIn()
	{
		SignInFacebook();
		Assert.Equal(1, PlayerPrefs.GetInt("Facebooked"));
		Assert.Equal("1001", PlayerPrefs.GetString("FacebookID"));
		Assert.Equal("Žana", PlayerPrefs.GetString("FacebookName"));
		Assert.Contains("saveuser.php id=1001 name=Žana", Output);
		Assert.True(Up(GM.MainMenuGO) && !Up(GM.GuestorFaceGO));
	}

	/// <summary>
	/// The constructor cleared FACEBOOK_ID, so this login fails, yet the game still reaches the
	/// main menu with Facebooked left at 0.
	/// </summary>
	[Fact]
	public void FacebookSignInRefusedShowsTheMenuAsGuest()
	{
		Send("FacebookLogin");
		Run(2);
		Assert.Contains("Error: not logged in", Output);
		Assert.Equal(0, PlayerPrefs.GetInt("Facebooked"));
		Assert.True(Up(GM.MainMenuGO) && !Up(GM.GuestorFaceGO));
	}

	/// <summary>
	/// Follows one normal game: the active tile count equals CurrentNumber, a right answer adds the
	/// round's points truncated to int, and each wrong answer costs a life and clears the combo.
	/// </summary>
	[Fact]
	public void NormalGameScoresLosesLivesAndEnds()
	{
		SignInGuest("Ana");
		StartGame("NormalDiffSelect");
		Assert.True(Up(GM.GamePlayGO));
		Assert.Equal(GM.CurrentNumber, GM.ObjectControllers[GM.CurrentNumber].Objects.Count(t => t.gameObject.activeSelf));
		float points = GM.PointsThisRound;
		// The correct marker is hidden before any answer and is scaled to 1 within 0.3 seconds of
		// a right one.
		Assert.Equal(0, GM.CorrectObject.transform.localScale.x);
		Send(GM.CurrentNumber % 2 == 1 ? "CheckOdd" : "CheckEven");
		Run(0.3f);
		Assert.Equal(1, GM.CorrectObject.transform.localScale.x);
		Assert.Equal((int)points + " POINTS!", GM.ScoreLabel.UILabel.text);
		Assert.Equal((int)points, GM.Points);
		Assert.Equal(1, GM.ComboCounter);
		Run(0.4f);
		Answer(false);
		Assert.Equal(2, GM.Lives);
		// With two lives left, the life icon at index 3 is shrunk while the one at index 2 still
		// shows.
		Assert.True(GM.LivesTransforms[3].localScale.x == 0 && GM.LivesTransforms[2].localScale.x > 0);
		Assert.Equal(0, GM.ComboCounter);
		Assert.Equal(0, GM.ComboLevel);
		Assert.Contains("(vibrate)", Output);
		Answer(false);
		Assert.Equal(0, GM.CorrectObject.transform.localScale.x);
		// The third wrong answer ends the game, and the extra second lets the game-over screen
		// come up.
		Answer(false);
		Run(1);
		Assert.True(Up(GM.GameOverGO) && !Up(GM.GamePlayGO));
		Assert.Equal(3, PlayerPrefs.GetInt("GuestNormalPlayed"));
		// The played count goes from 2 to 3 while the stored best is expected to stay 1500, and
		// the score is still sent with type=1.
		Assert.Equal(1500, PlayerPrefs.GetInt("GuestNormalScore"));
		Assert.Contains("updateuser.php", Output);
		Assert.Contains("savescore.php id=" + GM.GuestID + " name=Ana type=1 score=" + (int)points, Output);
		Assert.Equal("Better than 62% of players\n", GM.ScoreRatingLabel.text);
	}

	/// <summary>
	/// Sprint mode reads PointsPerRoundSprint, doubled at the start, and ends on time rather than
	/// lives: the game is still running at 89 seconds and over by 91, with Lives at 0.
	/// </summary>
	[Fact]
	public void SprintGameUsesItsTablesAndEndsAfter90Seconds()
	{
		SignInGuest("Ana");
		StartGame("SprintDiffSelect");
		Assert.Equal(GM.PointsPerRoundSprint[GM.Round] * 2, GM.PointsThisRound);
		Run(89);
		Assert.True(Up(GM.GamePlayGO));
		Run(2);
		Assert.True(Up(GM.GameOverGO));
		Assert.Equal(0, GM.Lives);
		Assert.Equal(2, PlayerPrefs.GetInt("GuestSprintPlayed"));
	}

	/// <summary>
	/// With no unlock stored, CheckDual opens the purchase screen and the stubbed purchase is
	/// refused. DualUnlocked stays unset and the difficulty screen keeps its DualLock object.
	/// </summary>
	[Fact]
	public void DuelIsBehindThePurchase()
	{
		Send("DualSelect", "CheckDual");
		Run(1);
		Assert.True(Up(GM.DuelBuyGO));
		Send("BuyDual");
		Run(1);
		Assert.Contains("Purchase refused", Output);
		Assert.False(PlayerPrefs.HasKey("DualUnlocked"));
		Assert.True(Up(GM.DuelBuyGO));
		Send("ShowDifficulty");
		Run(1);
		Assert.True(GameObject.Find("DualLock") != null);
	}

	/// <summary>
	/// DualUnlocked is set while the purchase screen is up; within the next second the screen
	/// closes and the difficulty screen opens without the lock.
	/// </summary>
	[Fact]
	public void DuelPlayerWithoutLivesLoses()
	{
		Send("ShowDualBuy");
		Run(0.1f);
		PlayerPrefs.SetInt("DualUnlocked", 1);
		Run(1);
		Assert.False(Up(GM.DuelBuyGO));
		Assert.True(Up(GM.DifficultyGO));
		Assert.Null(GameObject.Find("DualLock"));
		Send("DualSelect", "CheckDual");
		Run(1);
		Send("KillCountdown", "StartGameRunning", "ShowGamePlay", "StartRound");
		Run(0.1f);
		Assert.True(Up(GM.DualGO));
		// The suffix passed to Answer routes the answer to one duel side: three wrong answers from
		// player 1 take Lives1 to 0, ending the round and giving player 2 one duel point.
		Answer(true, "2");
		Assert.True(GM.Points2 > 0);
		for (int i = 0; i < 3; i++) Answer(false, "1");
		Assert.Equal(new[] { 0, 3 }, new[] { GM.Lives1, GM.Lives2 });
		Assert.Equal(1, GM.DualScore2);
		Assert.True(Up(GM.DualGameOverGO));
		Assert.Equal("YOU LOSE!", Text("Player1lose"));
		Assert.Equal("", Text("Player1win"));
		Assert.Equal("YOU WIN!", Text("Player2win"));
		Assert.Equal("1", Text("DualScore2"));
		// GameDualNextRound restores both players' lives to 3, clears player 2's points and
		// returns to the countdown.
		Send("GameDualNextRound");
		Run(1);
		Assert.Equal(new[] { 3, 3 }, new[] { GM.Lives1, GM.Lives2 });
		Assert.Equal(0, GM.Points2);
		Assert.True(Up(GM.CountDownGO) && !Up(GM.DualGameOverGO));
	}

	/// <summary>
	/// Setting GameType to 3 reaches a duel without the menus. After 90 seconds the round ends on
	/// time; player 1 leads after the single right answer, so DualScore1 becomes 1 and Lives2 is 0.
	/// </summary>
	[Fact]
	public void DuelAfter90SecondsTheHigherPointsWin()
	{
		PlayerPrefs.SetInt("DualUnlocked", 1);
		GM.GameType = 3;
		Send("KillCountdown", "StartGameRunning", "ShowGamePlay", "StartRound");
		Run(0.1f);
		Answer(true, "1");
		Run(90);
		Assert.Equal(new[] { 1, 0 }, new[] { GM.DualScore1, GM.DualScore2 });
		Assert.Equal(0, GM.Lives2);
		Assert.Equal("YOU WIN!", Text("Player1win"));
		Assert.Equal("YOU LOSE!", Text("Player2lose"));
		// The checks at 0.6 and 1 second bracket the delay before the restart resets the scores
		// and lives.
		Send("GameRestartFromDualGameOver");
		Run(0.6f);
		Assert.Equal("YOU WIN!", Text("Player1win"));
		Run(0.4f);
		Assert.Equal(new[] { 0, 0, 3, 3 }, new[] { GM.DualScore1, GM.DualScore2, GM.Lives1, GM.Lives2 });
		Assert.True(Up(GM.CountDownGO));
	}

	/// <summary>
	/// The first ToggleGameOptions pauses the game: it stops running, the answer and pause buttons
	/// are disabled and PointsThisRound stops draining. The second toggle resumes the game, and the
	/// points keep falling.
	/// </summary>
	[Fact]
	public void PauseHoldsTheGameAndResumes()
	{
		StartGame("NormalDiffSelect");
		Run(1.5f);
		Send("ToggleGameOptions");
		float held = GM.PointsThisRound;
		Run(1);
		Assert.True(Up(GM.GameOptionsGO));
		Assert.False(GM.GameRunning || GM.OddButton.isEnabled || GM.OddButtonLeft.isEnabled || GM.PauseButtons[0].isEnabled);
		Assert.Equal(held, GM.PointsThisRound);
		Send("ToggleGameOptions");
		Run(1);
		Assert.True(GM.GameRunning && GM.OddButton.isEnabled && GM.OddButtonLeft.isEnabled && !Up(GM.GameOptionsGO));
		Assert.True(GM.PointsThisRound < held);
		// Restarting from the options sets Round back to 0 and shows the countdown; leaving
		// gameplay must leave no RandomSpritePicker tile active.
		Send("ToggleGameOptions", "GameRestartFromGameOptions");
		Run(1);
		Assert.Equal(0, GM.Round);
		Assert.True(Up(GM.CountDownGO));
		Send("KillGamePlayGameOptions");
		Run(1);
		Assert.False(Up(GM.GamePlayGO));
		Assert.Equal(0, Engine.FindAll<RandomSpritePicker>().Count(t => t.gameObject.activeInHierarchy));
	}

	/// <summary>
	/// After one right answer and three wrong ones, GameRestartFromGameOver must put lives back to
	/// 3 and clear points, round and combo level.
	/// </summary>
	[Fact]
	public void RestartAfterGameOverResetsTheGame()
	{
		StartGame("NormalDiffSelect");
		Answer(true);
		LoseGame();
		Send("GameRestartFromGameOver");
		Run(1);
		Assert.Equal(new[] { 3, 0, 0, 0 }, new[] { GM.Lives, (int)GM.Points, GM.Round, GM.ComboLevel });
		Assert.True(Up(GM.CountDownGO) && !Up(GM.GameOverGO));
	}

	/// <summary>
	/// SoundFX starts at 1, so SoundUp leaves it there. Eleven SoundDown calls, one more than the
	/// ten 0.1 steps down from 1, check that it stops at 0. One SoundUp then gives 0.1, and two
	/// MusicUp calls from 0.9 stop at 1.
	/// </summary>
	[Fact]
	public void OptionsMoveTheVolumesWithinBounds()
	{
		Send("SoundUp", "MusicDown");
		Assert.Equal(1, PlayerPrefs.GetFloat("SoundFX"));
		Assert.Equal(0.9f, GM.MusicFXPB2.value, 3);
		Assert.Equal(0.9f, GM.Sound_Background.volume, 3);
		for (int i = 0; i < 11; i++) Send("SoundDown");
		Assert.Equal(0, PlayerPrefs.GetFloat("SoundFX"));
		Assert.Equal(0, GM.SoundFXPB.value);
		Assert.Equal(0, GM.Sound_Wrong.volume);
		Send("SoundUp", "MusicUp", "MusicUp");
		Assert.Equal(0.1f, GM.Sound_Correct.volume, 3);
		Assert.Equal(1, PlayerPrefs.GetFloat("MusicFX"));
	}

	/// <summary>
	/// HandLeft shows the left-hand answer buttons and hides the right-hand ones; HandRight does
	/// the reverse.
	/// </summary>
	[Fact]
	public void HandMovesTheAnswerButtons()
	{
		StartGame("NormalDiffSelect");
		Send("HandLeft");
		Run(0.1f);
		Assert.True(GM.OddButtonLeft.gameObject.activeSelf && !GM.EvenButton.gameObject.activeSelf);
		Send("HandRight");
		Run(0.1f);
		Assert.True(GM.OddButton.gameObject.activeSelf && !GM.EvenButtonLeft.gameObject.activeSelf);
	}

	/// <summary>
	/// The name shown on the profile passes through FixString, so "Čačak" reads "CaCak". A guest
	/// has no picture, so the texture stays disabled.
	/// </summary>
	[Fact]
	public void ProfileShowsTheGuestsLines()
	{
		SignInGuest("Čačak");
		Send("ShowProfile");
		Run(0.1f);
		Assert.Equal("CaCak", Text("ProfileUserName"));
		Assert.Equal("Normal games played: 2", Text("ProfileNormalPlayed"));
		Assert.Equal("Sprint best score: 900", Text("ProfileSprintScore"));
		Assert.False(GameObject.Find("ProfilePicture").GetComponent<UITexture>().enabled);
	}

	/// <summary>
	/// The Facebook name "Žana" shows as "Zana", and the picture is loaded and enabled.
	/// </summary>
	[Fact]
	public void ProfileOfFacebookLoadsThePicture()
	{
		SignInFacebook();
		Send("ShowProfile");
		Run(0.1f);
		Assert.Equal("Zana", Text("ProfileUserName"));
		Assert.Equal("Normal best score: 1500", Text("ProfileNormalScore"));
		UITexture picture = GameObject.Find("ProfilePicture").GetComponent<UITexture>();
		Assert.True(picture.enabled && picture.mainTexture != null);
	}

	/// <summary>
	/// The first list shows the player at the top of the ten names and again after a blank line at
	/// position 27. The scores from the tenth line on are the tenth score, the blank line and the
	/// player's 1500.
	/// </summary>
	[Fact]
	public void TopListShowsBothListsAndThePlayer()
	{
		SignInGuest("Ana");
		Send("ShowTopList", "FillTopList");
		Run(1.5f);
		string[] names = Text("lblName1").Split('\n');
		Assert.Equal(new[] { "Ana", "Marko" }, names.Take(2));
		Assert.Equal("Ana", names.Last());
		Assert.Equal("1.\n2.\n3.\n4.\n5.\n6.\n7.\n8.\n9.\n10.\n\n27.", Text("lblpositions1"));
		Assert.Equal("9000\n\n1500", string.Join("\n", Text("lblscores1").Split('\n').Skip(9)));
		Assert.True(GM.TopListModeButton.isEnabled);
		// The mode label differs from the heading: NORMAL MODE appears together with the sprint
		// scores, and a second switch brings back SPRINT MODE with the first list.
		Send("SwitchTopList");
		Run(1.5f);
		Assert.Equal("NORMAL MODE", GM.TopListModeLabel.text);
		Assert.Equal("SPRINT GAME SCORES", GM.TopListModeLabel2.text);
		Assert.StartsWith("Luka\n", Text("lblName1"));
		Assert.EndsWith("\n900", Text("lblscores1"));
		Send("SwitchTopList");
		Run(1.5f);
		Assert.Equal("SPRINT MODE", GM.TopListModeLabel.text);
		Assert.StartsWith("Ana\n", Text("lblName1"));
	}

	/// <summary>
	/// CheckTutorial shows the first page while TutorialShown is unset, and goes straight to the
	/// difficulty screen after TutorialDoNotShow. Sending TutorialDoNotShow a second time clears
	/// the key again.
	/// </summary>
	[Fact]
	public void TutorialPagesAndDoNotShow()
	{
		Send("CheckTutorial");
		Run(1);
		Assert.True(Up(GM.TutorialGO) && !Up(GM.TitleGO));
		Send("ShowTutorial2", "KillTutorial");
		Run(1);
		Assert.True(Up(GM.Tutorial2GO) && !Up(GM.TutorialGO));
		Send("ShowTutorial3", "KillTutorial2");
		Run(1);
		Assert.True(Up(GM.Tutorial3GO) && !Up(GM.Tutorial2GO));
		Send("KillTutorial3", "TutorialDoNotShow", "CheckTutorial");
		Run(1);
		Assert.True(Up(GM.DifficultyGO) && !Up(GM.Tutorial3GO));
		Send("TutorialDoNotShow");
		Assert.False(PlayerPrefs.HasKey("TutorialShown"));
	}

	/// <summary>
	/// The game-over post stores LastFacebookPost. Showing game over again on the same day adds no
	/// post, which the single analytics event among the split parts confirms. Backdating the stamp
	/// by two days allows a second post, so the split gives three parts.
	/// </summary>
	[Fact]
	public void FacebookPostAtGameOverAtMostOnceADay()
	{
		SignInFacebook();
		StartGame("NormalDiffSelect");
		LoseGame();
		Assert.Contains("Facebook post: I just scored", Output);
		DateTime posted = DateTime.Parse(PlayerPrefs.GetString("LastFacebookPost"));
		Assert.True(DateTime.Now - posted < TimeSpan.FromMinutes(1));
		Send("ShowGameOver");
		Assert.Single(Output.Split("Facebook post:"), s => s.Contains("Analytics event: Facebook Post"));
		PlayerPrefs.SetString("LastFacebookPost", DateTime.Now.AddDays(-2).ToString());
		Send("ShowGameOver");
		Assert.Equal(3, Output.Split("Facebook post:").Length);
	}

	/// <summary>
	/// After logout, ShowGameOver takes the not-logged-in path and no post stamp is stored.
	/// </summary>
	[Fact]
	public void LogoutClosesTheFacebookSession()
	{
		SignInFacebook();
		Send("LogoutAction");
		Assert.Contains("Facebook session closed", Output);
		Send("ShowGameOver");
		Assert.Contains("Error: not logged in", Output);
		Assert.False(PlayerPrefs.HasKey("LastFacebookPost"));
	}

	/// <summary>
	/// Right after an ad is shown, the check reports no cached interstitial; CacheChartboost makes
	/// it report True.
	/// </summary>
	[Fact]
	public void AdsAreCachedAndShown()
	{
		Send("ShowChartBoost", "CheckCacheChartboost");
		Assert.Contains("Ad shown", Output);
		Assert.Contains("has cached interstitial: False", Output);
		Send("CacheChartboost", "CheckCacheChartboost");
		Assert.Contains("has cached interstitial: True", Output);
	}

	/// <summary>
	/// Facebook sign-in sends a ga.php request and a login event carrying the name. The game-over
	/// score event reports value 0 because no answer was given.
	/// </summary>
	[Fact]
	public void AnalyticsPostsAndEvents()
	{
		SignInFacebook();
		Assert.Contains("ga.php user=Žana", Output);
		Assert.Contains("Analytics event: Facebook Login / Žana", Output);
		Send("ShowTopList");
		Assert.Contains("Analytics screen: Top List", Output);
		StartGame("NormalDiffSelect");
		Send("ShowGameOver");
		Assert.Contains("event.php category=Score - Normal mode action=Žana value=0", Output);
	}

	/// <summary>
	/// Deleting InternetAvailable and running past five seconds shows that the check runs again and
	/// sets the key back to 1.
	/// </summary>
	[Fact]
	public void InternetCheckPingsThisMachineAgain()
	{
		Assert.Equal(1, PlayerPrefs.GetInt("InternetAvailable"));
		PlayerPrefs.DeleteKey("InternetAvailable");
		Run(5.1f);
		Assert.Equal(1, PlayerPrefs.GetInt("InternetAvailable"));
	}

	/// <summary>
	/// After one frame the points label shows PointsThisRound with no decimals, and RoundLabel
	/// shows Round plus one: 2 in the first round, and 1 once Round is set to 0.
	/// </summary>
	[Fact]
	public void HudFollowsTheGame()
	{
		StartGame("NormalDiffSelect");
		Run(Session.FrameTime);
		Assert.Equal(GM.PointsThisRound.ToString("0"), Text("Points"));
		Assert.Equal("2", Text("RoundLabel"));
		Assert.Equal(Color.green, Label("ComboX2").color);
		Assert.Equal(Color.grey, Label("ComboX3").color);
		GM.Round = 0;
		Run(Session.FrameTime);
		Assert.Equal("1", Text("RoundLabel"));
		// One combo hit fills the player-0 meter to between 0.05 and 0.2. Setting ComboCounter to
		// ComboLevels[2] raises ComboLevel to 2 and resets the counter within 3.5 seconds.
		Combometer meter = Engine.FindAll<Combometer>().First(c => c.Player == 0);
		GM.ComboCounter = 1;
		Run(0.3f);
		Assert.InRange(meter.UISlider.value, 0.05f, 0.2f);
		GM.ComboCounter = GM.ComboLevels[2];
		Run(3.5f);
		Assert.Equal(new[] { 2, 0 }, new[] { GM.ComboLevel, GM.ComboCounter });
	}

	/// <summary>
	/// After a second the first tile is at full size, kinematic, and placed at the first point of
	/// the controller's current stage.
	/// </summary>
	[Fact]
	public void TilesArePlacedMovedAndRemoved()
	{
		StartGame("NormalDiffSelect");
		ObjectController oc = GM.ObjectControllers[GM.CurrentNumber];
		Run(1);
		Transform tile = oc.Objects[0];
		Assert.Equal(1, tile.localScale.x);
		Assert.True(tile.rigidbody.isKinematic);
		Transform[] stage = oc.CurrentStage == 1 ? oc.Stage1 : oc.CurrentStage == 2 ? oc.Stage2 : oc.Stage3;
		Assert.Equal(stage[0].position, tile.position);
		RandomSpritePicker picker = tile.gameObject.GetComponent<RandomSpritePicker>();
		// Fifty randomizations check that each animation prefix is 1_yellow or a count from 2 to 5
		// with a colour. They also check that the atlas is chosen by the leading digit: prefix[0]
		// - '0' turns '3' into index 3.
		for (int i = 0; i < 50; i++) {
			tile.SendMessage("RandomizeObject");
			string prefix = tile.gameObject.GetComponent<UISpriteAnimation>().namePrefix;
			Assert.Matches("^(1_yellow|[2-5]_(yellow|blue|green|purple|red))$", prefix);
			Assert.Same(picker.UIAtlas[prefix[0] - '0'], tile.gameObject.GetComponent<UISprite>().atlas);
		}
		// MoveObjectsFreq is 2 for one MoveObjectsFrame and then 9999 during the two-second Run,
		// so one move is triggered per pass. Stages cycle as CurrentStage % 3 + 1 gives; for
		// example 3 % 3 + 1 = 1.
		for (int i = 0; i < 3; i++) {
			int next = oc.CurrentStage % 3 + 1;
			GM.MoveObjectsFreq = 2;
			Send("MoveObjectsFrame");
			GM.MoveObjectsFreq = 9999;
			Run(2);
			Assert.Equal(next, oc.CurrentStage);
			Assert.Equal((next == 1 ? oc.Stage1 : next == 2 ? oc.Stage2 : oc.Stage3)[0].position, tile.position);
		}
		// RemoveObjects shrinks the tile to zero and deactivates it within 0.6 seconds.
		oc.RemoveObjects();
		Run(0.6f);
		Assert.Equal(0, tile.localScale.x);
		Assert.False(tile.gameObject.activeSelf);
	}

	/// <summary>
	/// Round 6 brings a bomb, parented to the controller, and the tiles are no longer kinematic.
	/// The fuse goes off by 2.1 seconds, the sprite hides by 2.6 and the object is destroyed by
	/// 4.1, which Unity's overloaded == null detects.
	/// </summary>
	[Fact]
	public void BombExplodesHidesAndIsDestroyed()
	{
		StartGame("NormalDiffSelect");
		GM.Round = 6;
		Send("StartRound");
		ObjectController oc = GM.ObjectControllers[GM.CurrentNumber];
		Transform bomb = oc.newBomb.First(b => b != null);
		Assert.Same(oc.transform, bomb.parent);
		Assert.False(oc.Objects[0].rigidbody.isKinematic);
		Bomber bomber = bomb.gameObject.GetComponent<Bomber>();
		Run(2.1f);
		Assert.True(bomber.Exploded);
		Assert.Equal(0, bomber.Fuse.emissionRate);
		Assert.NotNull(GameObject.Find("Explosion(Clone)"));
		Assert.True(bomber.UISprite.enabled);
		Run(0.5f);
		Assert.False(bomber.UISprite.enabled);
		Run(1.5f);
		Assert.True(bomb == null);
	}

	/// <summary>
	/// Clicking RestartButton loads the level again: GM is a new instance, and the old one compares
	/// equal to null as a destroyed Unity object does.
	/// </summary>
	[Fact]
	public void RestartButtonLoadsTheLevel()
	{
		GameManager before = GM;
		S.Line("click RestartButton");
		Assert.Contains("LoadLevel game", Output);
		Assert.NotSame(before, GM);
		Assert.True(before == null);
	}

	/// <summary>
	/// The gizmos command logs a translucent blue cube at a Stage2 point of controller 4 and a
	/// yellow line from its Stage3 point to its Stage1 point.
	/// </summary>
	[Fact]
	public void GizmosDrawTheStagesAndPaths()
	{
		S.Line("gizmos");
		Vector3 point = GM.ObjectControllers[4].Stage2[0].position;
		Assert.Contains("Gizmo cube " + point + " size (0.2, 0.2, 0.2) RGBA(0.000, 0.000, 1.000, 0.300)", Output);
		Assert.Contains("Gizmo line " + GM.ObjectControllers[4].Stage3[0].position + " to " + GM.ObjectControllers[4].Stage1[0].position + " " + Color.yellow, Output);
	}
}
