/*
 * Runs a Unity odd-or-even number game and all of its menus from one MonoBehaviour. Each screen is
 * a group of GameObjects that a Show, Tween and Kill method trio brings in and out by playing NGUI
 * tweens chosen by tween group; Start hides most groups and then opens either the login choice or
 * the main menu, depending on stored preferences. StartRound picks CurrentNumber, places that
 * controller's objects and starts a HOTween tween that drains the round's points toward zero.
 * CheckOdd and CheckEven test the parity of CurrentNumber and branch to CorrectAnswer or
 * WrongAnswer; both call StartRound again until LoseLife ends the game. Scores, play counts and
 * identity are kept in PlayerPrefs and exchanged with a score server through WWW coroutines,
 * alongside Facebook, Chartboost and analytics calls.
 */
using System;
using System.Collections;
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Keeps all game, screen and audio state in public fields assigned in the Inspector. Most of them
/// are dereferenced without null checks, so the scene must assign every array and UI reference
/// before Start runs.
/// </summary>
[System.Serializable]
public class GameManager : MonoBehaviour{
public int ScreenWidth;
public StoreKitGUIManager StoreKitGUIManager;
public UIButton[] PauseButtons;
public GameObject EditNameButton;
/// <summary>
/// Target object for the HOTween property tweens on Points, Points1, Points2 and the
/// PointsThisRound fields. The tweens change the fields of whichever GameManager this refers to, so
/// it has to be the instance whose values the round logic reads.
/// </summary>
public GameManager GM;
public ChartBoostEventListener CBListener;
public GameObject DuelPurchaseButton;
public UIButton DuelButton;
public string GuestID;
public string GuestName;
/// <summary>
/// Selects the mode: 1 is normal, 2 is sprint (ended at 90 seconds) and 3 is the two-player duel.
/// NormalDiffSelect, SprintDiffSelect and DualSelect set it, and nearly every method branches on
/// it.
/// </summary>
public int GameType = 1;
public bool GameStarted;
public bool GameRunning;
/// <summary>
/// Records which duel player (1 or 2) pressed the last answer button. CheckOdd1/2 and CheckEven1/2
/// set it before the shared check, so CorrectAnswer, WrongAnswer and LoseLife update that player's
/// fields.
/// </summary>
public int AnswerPlayer;
/// <summary>
/// Combo multiplier step. StartRound multiplies the round's points by 2, 3, 4, 6 or 10 for levels 1
/// to 5, and level 0 stays at x1. CorrectAnswer and WrongAnswer lower it but never below 0, and
/// GameReset sets it to 0.
/// </summary>
public int ComboLevel = 1;
public int ComboLevel1 = 1;
public int ComboLevel2 = 1;
/// <summary>
/// Streak count that StartRound compares with ComboLevels[ComboLevel + 1]. It rises on an answer
/// given while points were still above zero and resets to 0 otherwise.
/// </summary>
public int ComboCounter;
public int ComboCounter1;
public int ComboCounter2;
/// <summary>
/// Streak thresholds indexed by ComboLevel + 1. With combo levels up to 5, the array needs at least
/// seven entries.
/// </summary>
public int[] ComboLevels;
public int[] ComboLevelsSprint;
/// <summary>
/// Incremented at the start of StartRound, so after a reset to 0 the first round is 1. It selects
/// the number band, the moving and bomb flags, and the index into the points tables.
/// </summary>
public int Round = 1;
public int DualScore1;
public int DualScore2;
/// <summary>
/// Remaining lives in modes 1 and 2. LoseLife shrinks the icon at LivesTransforms[Lives] and then
/// decrements; reaching 0 triggers the game-over path.
/// </summary>
public int Lives = 3;
public int Lives1 = 3;
public int Lives2 = 3;
/// <summary>
/// Life icons are used at indices 1 to 3 only, so each of these arrays needs at least four entries.
/// </summary>
public Transform[] LivesTransforms;
public Transform[] LivesTransforms1;
public Transform[] LivesTransforms2;
/// <summary>
/// Index of the active ObjectController, which StartRound draws between 4 and 23. Its parity is the
/// answer: an odd value makes CheckOdd correct and an even value makes CheckEven correct.
/// </summary>
public int CurrentNumber = 4;
/// <summary>
/// Set by StartRound for rounds inside its bomb bands and cleared again on every reroll.
/// </summary>
public bool Bombed;
/// <summary>
/// Set by StartRound for rounds inside its moving bands. When true, StartRound gives
/// MoveObjectsFreq a real period instead of a value too large to ever trigger.
/// </summary>
public bool Moving;
/// <summary>
/// Seconds added by Update only while GameRunning is true, so time spent in the options screen does
/// not count. Modes 2 and 3 end after 90 seconds, and SaveScore sends the value floored.
/// </summary>
public float GameTime;
public int StartGameTime = 60;
public float Points = 0;
public float Points1 = 0;
public float Points2 = 0;
/// <summary>
/// Points still on offer for the current answer. StartRound sets it, a tween drains it to 0, and
/// CorrectAnswer banks its floored value; the 1 and 2 variants are the duel players' copies.
/// </summary>
public float PointsThisRound;
public float PointsThisRound1;
public float PointsThisRound2;
/// <summary>
/// Handles to the draining tweens. Answers Kill them, the options screen pauses and resumes them,
/// and restarts stop them; each may be null before the first round.
/// </summary>
public Tweener PointsThisRoundTweener;
public Tweener PointsThisRoundTweener1;
public Tweener PointsThisRoundTweener2;
public bool MoveObjects;
/// <summary>
/// Seconds since the last MoveObjectsFrame. Update fires a move once this exceeds MoveObjectsFreq,
/// and StartRound seeds both values.
/// </summary>
public float MoveObjectsCounter;
public float MoveObjectsFreq;
/// <summary>
/// Indexed by CurrentNumber and swept over indices 4 to 23 by RemoveAllObjects, so it needs at
/// least 24 entries. Each controller places, moves and removes one round's objects.
/// </summary>
public ObjectController[] ObjectControllers;
public UIButton OddButton;
public UIButton EvenButton;
public UIButton OddButtonLeft;
public UIButton EvenButtonLeft;
public UIButton OddButton1;
public UIButton EvenButton1;
public UIButton OddButton2;
public UIButton EvenButton2;
public TweenHelper CorrectObject;
public TweenHelper WrongObject;
public TweenHelper CorrectObject1;
public TweenHelper WrongObject1;
public TweenHelper CorrectObject2;
public TweenHelper WrongObject2;
public UISlider SoundFXPB;
public UISlider MusicFXPB;
public UISlider SoundFXPB2;
public UISlider MusicFXPB2;
public float[] SecondsPerRound;
/// <summary>
/// Drain durations in seconds, indexed by CurrentNumber, for the tween that takes PointsThisRound
/// to 0.
/// </summary>
public int[] PointsTimePerRound;
/// <summary>
/// Base points indexed by Round while Round is below 100 in modes 1 and 3, so the array needs 100
/// entries. From round 100 on, StartRound uses a flat 100000.
/// </summary>
public float[] PointsPerRound;
/// <summary>
/// Sprint base points indexed by Round while Round is below 34; later sprint rounds use a flat
/// 100000.
/// </summary>
public float[] PointsPerRoundSprint;
public float[] ChaosSpeed;
public int ChaosStartRound = 60;
public TweenHelper ScoreLabel;
public TweenHelper ScoreLabel1;
public TweenHelper ScoreLabel2;
public TweenHelper ComboLabel;
public UILabel ScoreRatingLabel;
public UILabel TopListModeLabel;
public UILabel TopListModeLabel2;
public int CorrectCount;
/// <summary>
/// Lets the personal-best banner play at most once per game. The game-over path in LoseLife sets it
/// back to false.
/// </summary>
public bool PersonalBestShown;
public UIButton TopListModeButton;
public AudioSource Sound_Correct;
public AudioSource Sound_Wrong;
public AudioSource Sound_Background;
public AudioSource Sound_ReadySetGo;
public AudioSource Sound_PersonalBest;
public AudioSource Sound_GameOver;
public AudioSource Sound_BombExplode;
public AudioSource Sound_GameOver_Duel;
public AudioSource Sound_Million_Points;
/// <summary>
/// Set by StartRound when a level-5 combo completes and the round is worth a flat million.
/// CorrectAnswer then plays Sound_Million_Points instead of Sound_Correct.
/// </summary>
public bool ShouldPlayMillionPoints = false;
/// <summary>
/// Name of the screen last entered, written by the Show methods and by a few Kill methods.
/// </summary>
public string ScreenActive;
/// <summary>
/// Each array is one screen: its GameObjects are activated together and animated by the UITweeners
/// in their children.
/// </summary>
public GameObject[] GamePlayGO;
public GameObject[] GameOverGO;
public GameObject[] TitleGO;
public GameObject[] DifficultyGO;
public GameObject[] MainMenuGO;
public GameObject[] CountDownGO;
public GameObject[] EnterNameGO;
public GameObject[] TopListGO;
public GameObject[] GuestorFaceGO;
public GameObject[] ProfileGO;
public GameObject[] OptionsGO;
public GameObject[] GameOptionsGO;
public GameObject[] DualGO;
public GameObject[] DualGameOverGO;
public GameObject[] TutorialGO;
public GameObject[] Tutorial2GO;
public GameObject[] Tutorial3GO;
public GameObject[] DuelBuyGO;
public UIButton FaceButton;
public UIButton GuestButton;
public Collider TopListaCollider;

/// <summary>
/// Boots the app: initializes billing and Chartboost, hides the screen groups, starts the endless
/// connectivity check and applies saved volumes. The cached Facebook post keys are deleted before
/// RetrieveFacebookPostData fetches them again. A stored Facebooked flag of 1 goes straight to the
/// main menu and refreshes stats; otherwise the login choice is shown.
/// </summary>
public virtual void Start() {
  string publicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
  IABAndroid.init(publicKey);
  Screen.sleepTimeout = SleepTimeout.NeverSleep;
  // Deactivates each listed screen group. Tutorial2GO and Tutorial3GO are not in this sequence and
  // keep their scene state.
  foreach (GameObject i in GamePlayGO) {
    i.SetActive(false);
  }
  foreach (GameObject i in GameOverGO) {
    i.SetActive(false);
  }
  foreach (GameObject i in DualGameOverGO) {
    i.SetActive(false);
  }
  foreach (GameObject i in TitleGO) {
    i.SetActive(false);
  }
  foreach (GameObject i in DifficultyGO) {
    i.SetActive(false);
  }
  foreach (GameObject i in MainMenuGO) {
    i.SetActive(false);
  }
  foreach (GameObject i in CountDownGO) {
    i.SetActive(false);
  }
  foreach (GameObject i in EnterNameGO) {
    i.SetActive(false);
  }
  foreach (GameObject i in TopListGO) {
    i.SetActive(false);
  }
  foreach (GameObject i in GuestorFaceGO) {
    i.SetActive(false);
  }
  foreach (GameObject i in OptionsGO) {
    i.SetActive(false);
  }
  foreach (GameObject i in GameOptionsGO) {
    i.SetActive(false);
  }
  foreach (GameObject i in DualGO) {
    i.SetActive(false);
  }
  foreach (GameObject i in ProfileGO) {
    i.SetActive(false);
  }
  foreach (GameObject i in TutorialGO) {
    i.SetActive(false);
  }
  foreach (GameObject i in DuelBuyGO) {
    i.SetActive(false);
  }
  // Runs for the whole session, refreshing the InternetAvailable preference every few seconds.
  StartCoroutine_Auto(TestInternetAvailability());
  // Writes default volumes of 1 on first launch and copies the saved values into the sliders and
  // audio sources.
  SetStartVolumes();
  EditNameButton.SetActive(false);
  ChartBoostAndroid.init("YOUR_CHARTBOOST_APP_ID", "YOUR_CHARTBOOST_APP_SIGNATURE");
  ChartBoostAndroid.onStart();
  // Requests an interstitial only when none is cached, so ShowChartBoost has one ready.
  if (!ChartBoostAndroid.hasCachedInterstitial(null)) {
    ChartBoostAndroid.cacheInterstitial(null);
  }
  if (!ChartBoostAndroid.hasCachedInterstitial(null)) {
    ChartBoostAndroid.cacheInterstitial(null);
  }
  // Clearing these keys makes FacebookPostScore do nothing until RetrieveFacebookPostData stores
  // fresh text, because it requires FacebookPostMessage to exist.
  PlayerPrefs.DeleteKey("FacebookPostMessage");
  PlayerPrefs.DeleteKey("FacebookPostLink");
  PlayerPrefs.DeleteKey("FacebookPostLinkName");
  PlayerPrefs.DeleteKey("FacebookPostLinkImage");
  PlayerPrefs.DeleteKey("FacebookPostCaption");
  PlayerPrefs.Save();
  StartCoroutine_Auto(RetrieveFacebookPostData());
  // A Facebook user skips the login choice. Everyone else, including guests who entered a name
  // before, sees the guest-or-Facebook screen.
  if (PlayerPrefs.GetInt("Facebooked") == 1) {
    StartCoroutine_Auto(UserRetrieve());
    ShowTitle();
    ShowMainMenu();
    StartCoroutine_Auto(RateApp());
  }
  else {
    ShowGuestorFace();
    ShowTitle();
  }
  if (Analytics.Instance == null) {
    MonoBehaviour.print("No Analytics Object");
  }
}


/// <summary>
/// Only logs whether an interstitial is cached; it changes no state.
/// </summary>
public virtual void CheckCacheChartboost() {
  Debug.Log("has cached interstitial: " + ChartBoostAndroid.hasCachedInterstitial(null));
}


public virtual void CacheChartboost() {
  ChartBoostAndroid.cacheInterstitial(null);
}


/// <summary>
/// Shows the cached interstitial and records an analytics event. Recaching happens in Start and
/// ShowDifficulty, not here.
/// </summary>
public virtual void ShowChartBoost() {
  ChartBoostAndroid.showInterstitial(null);
  MonoBehaviour.print("********Chartboost showing ad.");
  Analytics.gua.sendEventHit("Chartboost", "Chartboost Ad Shown", string.Empty, 0);
}


/// <summary>
/// Disables both login buttons so the choice cannot be made twice, initializes the Facebook plugin,
/// waits one second and then requests the "me" graph object. completionHandler re-enables the
/// buttons and continues the flow.
/// </summary>
public virtual IEnumerator FacebookLogin() {
  FaceButton.isEnabled = false;
  GuestButton.isEnabled = false;
  FacebookAndroid.init(true);
  yield return new WaitForSeconds(1);
  Facebook.instance.graphRequest("me", this.completionHandler);
}


/// <summary>
/// Posts the server-supplied message for Facebook users at most about once a day. With no
/// LastFacebookPost record, daysSincePost stays at 5, so the first post always passes. Otherwise a
/// post at 10:00 yesterday checked at 11:00 today gives about 1.04 days and posts, while 23 hours
/// gives 0.96 and skips.
/// </summary>
public virtual void FacebookPostScore() {
  if (PlayerPrefs.GetInt("Facebooked") == 1 && PlayerPrefs.HasKey("FacebookPostMessage")) {
    string lastPost = PlayerPrefs.GetString("LastFacebookPost");
    float daysSincePost = 5;
    if (PlayerPrefs.HasKey("LastFacebookPost")) {
      // Parses the text that FacebookPostScoreHandler wrote with DateTime.Now.ToString(), so both
      // sides use the device's current culture format.
      daysSincePost = (float) (DateTime.Now - DateTime.Parse(lastPost)).TotalDays;
    }
    if (daysSincePost > 1 || !PlayerPrefs.HasKey("LastFacebookPost")) {
      Facebook.instance.postMessageWithLinkAndLinkToImage(PlayerPrefs.GetString("FacebookPostMessage"), PlayerPrefs.GetString("FacebookPostLink"), PlayerPrefs.GetString("FacebookPostLinkName"), PlayerPrefs.GetString("FacebookPostLinkImage"), PlayerPrefs.GetString("FacebookPostCaption"), this.FacebookPostScoreHandler);
      Analytics.gua.sendEventHit("Facebook Post", "Facebook Posted", string.Empty, 0);
    }
  }
}


/// <summary>
/// Only a successful post stamps LastFacebookPost. An error is just logged, which leaves the next
/// game over free to try again.
/// </summary>
public virtual void FacebookPostScoreHandler(string error, object result) {
  if (error != null) {
    Debug.LogError(error);
  }
  else {
    PlayerPrefs.SetString("LastFacebookPost", DateTime.Now.ToString());
    PlayerPrefs.Save();
  }
}


/// <summary>
/// Finishes the Facebook login. When the graph result contains an id, it asks for publish
/// permissions, stores the id and name with Facebooked set to 1, and registers the user on the
/// server. Everything from re-enabling the buttons onward also runs after an error, so a failed
/// login still reaches the main menu with Facebooked unchanged.
/// </summary>
public virtual void completionHandler(string error, object result) {
  if (error != null) {
    Debug.LogError(error);
  }
  else {
    Prime31.Utils.logObject(result);
    IDictionary dict = result as IDictionary;
    MonoBehaviour.print(dict);
    if (dict.Contains("id")) {
      string[] readPermissions = new string[]{"publish_actions", "manage_friendlists"};
      FacebookAndroid.reauthorizeWithPublishPermissions(readPermissions, FacebookSessionDefaultAudience.Everyone);
      PlayerPrefs.SetInt("Facebooked", 1);
      PlayerPrefs.SetString("FacebookID", dict["id"].ToString());
      PlayerPrefs.SetString("FacebookName", dict["name"].ToString());
      PlayerPrefs.Save();
      StartCoroutine_Auto(SaveFacebookUser());
      Analytics.gua.sendEventHit("Facebook Login", dict["name"].ToString(), string.Empty, 0);
    }
  }
  FaceButton.isEnabled = true;
  GuestButton.isEnabled = true;
  EditNameButton.SetActive(false);
  StartCoroutine_Auto(UserRetrieve());
  StartCoroutine_Auto(KillGuestorFace());
  ShowTitle();
  ShowMainMenu();
  StartCoroutine_Auto(RateApp());
  StartCoroutine_Auto(GAStart());
}


/// <summary>
/// Runs every frame: it keeps the hand-side buttons in sync, advances GameTime during play, ends
/// the timed modes at 90 seconds and ticks object movement. Each timed end clears GameRunning
/// before starting LoseLife, so it fires only once.
/// </summary>
public virtual void Update() {
  ButtonsHandler();
  if (GameRunning) {
    GameTime += Time.deltaTime;
  }
  // Sprint ends at 90 seconds by forcing Lives to 1, so the single LoseLife call drops it to 0 and
  // runs the normal game-over path.
  if (GameRunning && GameTime > 90 && GameType == 2) {
    Lives = 1;
    GameRunning = false;
    RemoveAllObjects();
    Sound_GameOver.Play();
    StartCoroutine_Auto(LoseLife());
  }
  // Duel time-out: the player with fewer points loses all remaining lives at once, and on a tie
  // the else branch makes player 1 the loser. Setting the loser's lives to 1 and AnswerPlayer to
  // that player lets LoseLife take them to 0, credit the other player's DualScore and show the
  // duel result.
  if (GameRunning && GameTime > 90 && GameType == 3) {
    if (Points1 > Points2) {
      GameRunning = false;
      Sound_GameOver_Duel.Play();
      RemoveAllObjects();
      Lives2 = 1;
      AnswerPlayer = 2;
      StartCoroutine_Auto(LoseLife());
    }
    else {
      GameRunning = false;
      Sound_GameOver_Duel.Play();
      RemoveAllObjects();
      Lives1 = 1;
      AnswerPlayer = 1;
      StartCoroutine_Auto(LoseLife());
    }
  }
  // Movement tick: with MoveObjectsFreq at 3.275, objects move once every 3.275 seconds of play.
  // Still rounds set the period to 9999999, so this branch does not trigger in practice.
  if (GameRunning) {
    MoveObjectsCounter += Time.deltaTime;
    if (MoveObjectsCounter > MoveObjectsFreq) {
      MoveObjectsFrame();
      MoveObjectsCounter = 0;
    }
  }
}


/// <summary>
/// Clears controllers 4 through 23, the whole range StartRound can pick, so no round's objects stay
/// behind.
/// </summary>
public virtual void RemoveAllObjects() {
  int i = 4;
  while (i <= 23) {
    ObjectControllers[i].RemoveObjects();
    ++i;
  }
}


/// <summary>
/// Removes one life in the current mode and ends the game if it was the last. The icon to shrink is
/// chosen by the count before the decrement: with Lives at 3, the icon at index 3 scales to zero
/// and Lives becomes 2. Everything up to the first yield runs inside StartCoroutine, so a caller
/// that tests Lives right after starting this already sees the new value.
/// </summary>
public virtual IEnumerator LoseLife() {
  TweenParms pars = new TweenParms();
  if (GameType == 1 || GameType == 2) {
    pars.Prop("localScale", new Vector3(0, 0, 0));
    pars.Ease(EaseType.EaseInOutCirc);
    pars.Delay(0);
    if (Lives == 3) {
      HOTween.To(LivesTransforms[3], 0.5f, pars);
    }
    if (Lives == 2) {
      HOTween.To(LivesTransforms[2], 0.5f, pars);
    }
    if (Lives == 1) {
      HOTween.To(LivesTransforms[1], 0.5f, pars);
    }
    --Lives;
  }
  // Duel: only AnswerPlayer loses a life. Reaching 0 gives the other player a point in DualScore1
  // or DualScore2 and opens the duel result screen; no stats are saved in this mode.
  if (GameType == 3) {
    pars.Prop("localScale", new Vector3(0, 0, 0));
    pars.Ease(EaseType.EaseInOutCirc);
    pars.Delay(0);
    if (AnswerPlayer == 1 && Lives1 == 3) {
      HOTween.To(LivesTransforms1[3], 0.5f, pars);
    }
    if (AnswerPlayer == 1 && Lives1 == 2) {
      HOTween.To(LivesTransforms1[2], 0.5f, pars);
    }
    if (AnswerPlayer == 1 && Lives1 == 1) {
      HOTween.To(LivesTransforms1[1], 0.5f, pars);
    }
    if (AnswerPlayer == 2 && Lives2 == 3) {
      HOTween.To(LivesTransforms2[3], 0.5f, pars);
    }
    if (AnswerPlayer == 2 && Lives2 == 2) {
      HOTween.To(LivesTransforms2[2], 0.5f, pars);
    }
    if (AnswerPlayer == 2 && Lives2 == 1) {
      HOTween.To(LivesTransforms2[1], 0.5f, pars);
    }
    if (AnswerPlayer == 1) {
      --Lives1;
    }
    if (AnswerPlayer == 2) {
      --Lives2;
    }
    if (AnswerPlayer == 1 && Lives1 == 0) {
      ++DualScore2;
      ShowDualGameOver();
      GameRunning = false;
    }
    if (AnswerPlayer == 2 && Lives2 == 0) {
      ++DualScore1;
      ShowDualGameOver();
      GameRunning = false;
    }
  }
  if (GameType == 1 || GameType == 2) {
    // Game over for modes 1 and 2: screens swap at once. After 0.5 seconds, the play count and
    // best score of the active account type (guest or Facebook) are updated locally, then
    // UpdatePlayer and SaveScore push them to the server.
    if (Lives == 0) {
      StartCoroutine_Auto(KillGamePlay());
      ShowGameOver();
      GameRunning = false;
      GameStarted = false;
      yield return new WaitForSeconds(0.5f);
      if (GameType == 1) {
        if (PlayerPrefs.GetInt("Facebooked") == 0) {
          PlayerPrefs.SetInt("GuestNormalPlayed", PlayerPrefs.GetInt("GuestNormalPlayed") + 1);
          Analytics.gua.sendEventHit("Score", "Normal Score", GuestName, (int) Points);
          // The best is stored as an int, so a total of 1545.9 is saved as 1545, and only when it
          // beats the saved value.
          if (PlayerPrefs.GetInt("GuestNormalScore") < Points) {
            PlayerPrefs.SetInt("GuestNormalScore", (int) Points);
          }
        }
        else {
          PlayerPrefs.SetInt("FacebookNormalPlayed", PlayerPrefs.GetInt("FacebookNormalPlayed") + 1);
          Analytics.gua.sendEventHit("Score", "Normal Score", PlayerPrefs.GetString("FacebookName"), (int) Points);
          if (PlayerPrefs.GetInt("FacebookNormalScore") < Points) {
            PlayerPrefs.SetInt("FacebookNormalScore", (int) Points);
          }
        }
      }
      if (GameType == 2) {
        if (PlayerPrefs.GetInt("Facebooked") == 0) {
          PlayerPrefs.SetInt("GuestSprintPlayed", PlayerPrefs.GetInt("GuestSprintPlayed") + 1);
          Analytics.gua.sendEventHit("Score", "Sprint Score", GuestName, (int) Points);
          if (PlayerPrefs.GetInt("GuestSprintScore") < Points) {
            PlayerPrefs.SetInt("GuestSprintScore", (int) Points);
          }
        }
        else {
          PlayerPrefs.SetInt("FacebookSprintPlayed", PlayerPrefs.GetInt("FacebookSprintPlayed") + 1);
          Analytics.gua.sendEventHit("Score", "Sprint Score", PlayerPrefs.GetString("FacebookName"), (int) Points);
          if (PlayerPrefs.GetInt("FacebookSprintScore") < Points) {
            PlayerPrefs.SetInt("FacebookSprintScore", (int) Points);
          }
        }
      }
      PlayerPrefs.Save();
      StartCoroutine_Auto(UpdatePlayer());
      StartCoroutine_Auto(SaveScore());
      // Reset here so the banner can play again in the next game.
      PersonalBestShown = false;
    }
  }
}


/// <summary>
/// Shared pattern followed by every screen Tween method. The group is activated; group 0 (enter)
/// disables each child button and re-enables it after 0.3 seconds through ButtonDelayedEnabler,
/// while group 1 (exit) disables the buttons at once. Every UITweener in the matching group is
/// reset and played forward, so the animation replays from its start each time.
/// </summary>
public virtual void TweenDualBuy(int tweenGroup) {
  Component[] components = null;
  Component[] buttons = null;
  foreach (GameObject i in DuelBuyGO) {
    i.SetActive(true);
    if (tweenGroup == 0) {
      buttons = i.GetComponentsInChildren(typeof(UIButton));
      foreach (UIButton button in buttons) {
        StartCoroutine_Auto(ButtonDelayedEnabler(button, 0.3f, true));
      }
    }
    if (tweenGroup == 1) {
      buttons = i.GetComponentsInChildren(typeof(UIButton));
      foreach (UIButton button in buttons) {
        button.isEnabled = false;
      }
    }
    components = i.GetComponentsInChildren(typeof(UITweener));
    foreach (UITweener component in components) {
      if (component.tweenGroup == tweenGroup) {
        component.Reset();
        component.Play(true);
      }
    }
  }
}


/// <summary>
/// Plays the exit tweens and deactivates the group after 0.8 seconds, which lets the exit animation
/// finish first; the other Kill methods use the same order.
/// </summary>
public virtual IEnumerator KillDualBuy() {
  TweenDualBuy(1);
  yield return new WaitForSeconds(0.8f);
  foreach (GameObject i in DuelBuyGO) {
    i.SetActive(false);
  }
}


/// <summary>
/// Opened by CheckDual while the duel mode has not been unlocked.
/// </summary>
public virtual void ShowDualBuy() {
  ScreenActive = "DualBuy";
  TweenDualBuy(0);
  Analytics.changeScreen("Duel Mode Purchase Screen");
}


/// <summary>
/// Same enter and exit handling as TweenDualBuy, applied to the first tutorial page.
/// </summary>
public virtual void TweenTutorial(int tweenGroup) {
  Component[] components = null;
  Component[] buttons = null;
  foreach (GameObject i in TutorialGO) {
    i.SetActive(true);
    if (tweenGroup == 0) {
      buttons = i.GetComponentsInChildren(typeof(UIButton));
      foreach (UIButton button in buttons) {
        StartCoroutine_Auto(ButtonDelayedEnabler(button, 0.3f, true));
      }
    }
    if (tweenGroup == 1) {
      buttons = i.GetComponentsInChildren(typeof(UIButton));
      foreach (UIButton button in buttons) {
        button.isEnabled = false;
      }
    }
    components = i.GetComponentsInChildren(typeof(UITweener));
    foreach (UITweener component in components) {
      if (component.tweenGroup == tweenGroup) {
        component.Reset();
        component.Play(true);
      }
    }
  }
}


public virtual IEnumerator KillTutorial() {
  TweenTutorial(1);
  yield return new WaitForSeconds(0.8f);
  foreach (GameObject i in TutorialGO) {
    i.SetActive(false);
  }
}


/// <summary>
/// Opened from CheckTutorial when no TutorialShown key exists. All three tutorial pages share the
/// "Tutorial" ScreenActive value.
/// </summary>
public virtual void ShowTutorial() {
  ScreenActive = "Tutorial";
  Analytics.changeScreen("Tutorial");
  TweenTutorial(0);
}


public virtual void TweenTutorial2(int tweenGroup) {
  Component[] components = null;
  Component[] buttons = null;
  foreach (GameObject i in Tutorial2GO) {
    i.SetActive(true);
    if (tweenGroup == 0) {
      buttons = i.GetComponentsInChildren(typeof(UIButton));
      foreach (UIButton button in buttons) {
        StartCoroutine_Auto(ButtonDelayedEnabler(button, 0.3f, true));
      }
    }
    if (tweenGroup == 1) {
      buttons = i.GetComponentsInChildren(typeof(UIButton));
      foreach (UIButton button in buttons) {
        button.isEnabled = false;
      }
    }
    components = i.GetComponentsInChildren(typeof(UITweener));
    foreach (UITweener component in components) {
      if (component.tweenGroup == tweenGroup) {
        component.Reset();
        component.Play(true);
      }
    }
  }
}


public virtual IEnumerator KillTutorial2() {
  TweenTutorial2(1);
  yield return new WaitForSeconds(0.8f);
  foreach (GameObject i in Tutorial2GO) {
    i.SetActive(false);
  }
}


public virtual void ShowTutorial2() {
  ScreenActive = "Tutorial";
  Analytics.changeScreen("Tutorial");
  TweenTutorial2(0);
}


public virtual void TweenTutorial3(int tweenGroup) {
  Component[] components = null;
  Component[] buttons = null;
  foreach (GameObject i in Tutorial3GO) {
    i.SetActive(true);
    if (tweenGroup == 0) {
      buttons = i.GetComponentsInChildren(typeof(UIButton));
      foreach (UIButton button in buttons) {
        StartCoroutine_Auto(ButtonDelayedEnabler(button, 0.3f, true));
      }
    }
    if (tweenGroup == 1) {
      buttons = i.GetComponentsInChildren(typeof(UIButton));
      foreach (UIButton button in buttons) {
        button.isEnabled = false;
      }
    }
    components = i.GetComponentsInChildren(typeof(UITweener));
    foreach (UITweener component in components) {
      if (component.tweenGroup == tweenGroup) {
        component.Reset();
        component.Play(true);
      }
    }
  }
}


public virtual IEnumerator KillTutorial3() {
  TweenTutorial3(1);
  yield return new WaitForSeconds(0.8f);
  foreach (GameObject i in Tutorial3GO) {
    i.SetActive(false);
  }
}


public virtual void ShowTutorial3() {
  ScreenActive = "Tutorial";
  Analytics.changeScreen("Tutorial");
  TweenTutorial3(0);
}


/// <summary>
/// Duel play layout. ShowGamePlay enters it when GameType is 3, in place of the single-player
/// GamePlayGO group.
/// </summary>
public virtual void TweenDual(int tweenGroup) {
  Component[] components = null;
  Component[] buttons = null;
  foreach (GameObject i in DualGO) {
    i.SetActive(true);
    if (tweenGroup == 0) {
      buttons = i.GetComponentsInChildren(typeof(UIButton));
      foreach (UIButton button in buttons) {
        StartCoroutine_Auto(ButtonDelayedEnabler(button, 0.3f, true));
      }
    }
    if (tweenGroup == 1) {
      buttons = i.GetComponentsInChildren(typeof(UIButton));
      foreach (UIButton button in buttons) {
        button.isEnabled = false;
      }
    }
    components = i.GetComponentsInChildren(typeof(UITweener));
    foreach (UITweener component in components) {
      if (component.tweenGroup == tweenGroup) {
        component.Reset();
        component.Play(true);
      }
    }
  }
}


public virtual IEnumerator KillDual() {
  TweenDual(1);
  yield return new WaitForSeconds(0.8f);
  foreach (GameObject i in DualGO) {
    i.SetActive(false);
  }
}


public virtual void ShowDual() {
  ScreenActive = "DualGamePlay";
  Analytics.changeScreen("Duel Gameplay");
  TweenDual(0);
}


public virtual void TweenGameOptions(int tweenGroup) {
  Component[] components = null;
  Component[] buttons = null;
  foreach (GameObject i in GameOptionsGO) {
    i.SetActive(true);
    if (tweenGroup == 0) {
      buttons = i.GetComponentsInChildren(typeof(UIButton));
      foreach (UIButton button in buttons) {
        StartCoroutine_Auto(ButtonDelayedEnabler(button, 0.3f, true));
      }
    }
    if (tweenGroup == 1) {
      buttons = i.GetComponentsInChildren(typeof(UIButton));
      foreach (UIButton button in buttons) {
        button.isEnabled = false;
      }
    }
    components = i.GetComponentsInChildren(typeof(UITweener));
    foreach (UITweener component in components) {
      if (component.tweenGroup == tweenGroup) {
        component.Reset();
        component.Play(true);
      }
    }
  }
}


/// <summary>
/// Resumes after the in-game options: re-enables all eight answer buttons and the pause buttons,
/// and resumes any draining points tweens that ShowGameOptions paused. It leaves GameRunning alone;
/// ToggleGameOptions sets it.
/// </summary>
public virtual IEnumerator KillGameOptions() {
  OddButton.isEnabled = true;
  OddButton1.isEnabled = true;
  OddButton2.isEnabled = true;
  EvenButton.isEnabled = true;
  EvenButton1.isEnabled = true;
  EvenButton2.isEnabled = true;
  OddButtonLeft.isEnabled = true;
  EvenButtonLeft.isEnabled = true;
  PauseButtonsEnabler(true);
  TweenGameOptions(1);
  if (PointsThisRoundTweener != null) {
    PointsThisRoundTweener.Play();
  }
  if (PointsThisRoundTweener1 != null) {
    PointsThisRoundTweener1.Play();
  }
  if (PointsThisRoundTweener2 != null) {
    PointsThisRoundTweener2.Play();
  }
  yield return new WaitForSeconds(0.8f);
  foreach (GameObject i in GameOptionsGO) {
    i.SetActive(false);
  }
}


/// <summary>
/// Pauses a game. Clearing GameRunning stops GameTime and object movement, the answer and pause
/// buttons are locked, and the points tweens are paused so the value on offer stays frozen until
/// KillGameOptions plays them again.
/// </summary>
public virtual void ShowGameOptions() {
  ScreenActive = "GameOptions";
  Analytics.changeScreen("Options");
  PauseButtonsEnabler(false);
  OddButton.isEnabled = false;
  OddButton1.isEnabled = false;
  OddButton2.isEnabled = false;
  EvenButton.isEnabled = false;
  EvenButton1.isEnabled = false;
  EvenButton2.isEnabled = false;
  OddButtonLeft.isEnabled = false;
  EvenButtonLeft.isEnabled = false;
  GameRunning = false;
  if (PointsThisRoundTweener != null) {
    PointsThisRoundTweener.Pause();
  }
  if (PointsThisRoundTweener1 != null) {
    PointsThisRoundTweener1.Pause();
  }
  if (PointsThisRoundTweener2 != null) {
    PointsThisRoundTweener2.Pause();
  }
  TweenGameOptions(0);
}


public virtual void TweenOptions(int tweenGroup) {
  Component[] components = null;
  Component[] buttons = null;
  foreach (GameObject i in OptionsGO) {
    i.SetActive(true);
    if (tweenGroup == 0) {
      buttons = i.GetComponentsInChildren(typeof(UIButton));
      foreach (UIButton button in buttons) {
        StartCoroutine_Auto(ButtonDelayedEnabler(button, 0.3f, true));
      }
    }
    if (tweenGroup == 1) {
      buttons = i.GetComponentsInChildren(typeof(UIButton));
      foreach (UIButton button in buttons) {
        button.isEnabled = false;
      }
    }
    components = i.GetComponentsInChildren(typeof(UITweener));
    foreach (UITweener component in components) {
      if (component.tweenGroup == tweenGroup) {
        component.Reset();
        component.Play(true);
      }
    }
  }
}


public virtual IEnumerator KillOptions() {
  TweenOptions(1);
  yield return new WaitForSeconds(0.8f);
  foreach (GameObject i in OptionsGO) {
    i.SetActive(false);
  }
}


/// <summary>
/// Options opened from the menus; it also clears GameRunning.
/// </summary>
public virtual void ShowOptions() {
  ScreenActive = "Options";
  Analytics.changeScreen("Options");
  GameRunning = false;
  TweenOptions(0);
}


public virtual void TweenProfile(int tweenGroup) {
  Component[] components = null;
  Component[] buttons = null;
  foreach (GameObject i in ProfileGO) {
    i.SetActive(true);
    if (tweenGroup == 0) {
      buttons = i.GetComponentsInChildren(typeof(UIButton));
      foreach (UIButton button in buttons) {
        StartCoroutine_Auto(ButtonDelayedEnabler(button, 0.3f, true));
      }
    }
    if (tweenGroup == 1) {
      buttons = i.GetComponentsInChildren(typeof(UIButton));
      foreach (UIButton button in buttons) {
        button.isEnabled = false;
      }
    }
    components = i.GetComponentsInChildren(typeof(UITweener));
    foreach (UITweener component in components) {
      if (component.tweenGroup == tweenGroup) {
        component.Reset();
        component.Play(true);
      }
    }
  }
}


public virtual IEnumerator KillProfile() {
  TweenProfile(1);
  yield return new WaitForSeconds(0.8f);
  foreach (GameObject i in ProfileGO) {
    i.SetActive(false);
  }
}


/// <summary>
/// Starts the picture download, which leaves the picture hidden for guest accounts.
/// </summary>
public virtual void ShowProfile() {
  TweenProfile(0);
  ScreenActive = "Profile";
  StartCoroutine_Auto(LoadFacebookProfilePicture());
}


public virtual void TweenGuestorFace(int tweenGroup) {
  Component[] components = null;
  Component[] buttons = null;
  foreach (GameObject i in GuestorFaceGO) {
    i.SetActive(true);
    if (tweenGroup == 0) {
      buttons = i.GetComponentsInChildren(typeof(UIButton));
      foreach (UIButton button in buttons) {
        StartCoroutine_Auto(ButtonDelayedEnabler(button, 0.3f, true));
      }
    }
    if (tweenGroup == 1) {
      buttons = i.GetComponentsInChildren(typeof(UIButton));
      foreach (UIButton button in buttons) {
        button.isEnabled = false;
      }
    }
    components = i.GetComponentsInChildren(typeof(UITweener));
    foreach (UITweener component in components) {
      if (component.tweenGroup == tweenGroup) {
        component.Reset();
        component.Play(true);
      }
    }
  }
}


public virtual IEnumerator KillGuestorFace() {
  TweenGuestorFace(1);
  yield return new WaitForSeconds(0.8f);
  foreach (GameObject i in GuestorFaceGO) {
    i.SetActive(false);
  }
}


/// <summary>
/// Login choice screen; opening it also advances the rating counter through RateApp.
/// </summary>
public virtual void ShowGuestorFace() {
  ScreenActive = "GuestOrFace";
  Analytics.changeScreen("Login");
  StartCoroutine_Auto(RateApp());
  TweenGuestorFace(0);
}


public virtual void TweenTopList(int tweenGroup) {
  Component[] components = null;
  Component[] buttons = null;
  foreach (GameObject i in TopListGO) {
    i.SetActive(true);
    if (tweenGroup == 0) {
      buttons = i.GetComponentsInChildren(typeof(UIButton));
      foreach (UIButton button in buttons) {
        StartCoroutine_Auto(ButtonDelayedEnabler(button, 0.3f, true));
      }
    }
    if (tweenGroup == 1) {
      buttons = i.GetComponentsInChildren(typeof(UIButton));
      foreach (UIButton button in buttons) {
        button.isEnabled = false;
      }
    }
    components = i.GetComponentsInChildren(typeof(UITweener));
    foreach (UITweener component in components) {
      if (component.tweenGroup == tweenGroup) {
        component.Reset();
        component.Play(true);
      }
    }
  }
}


public virtual IEnumerator KillTopList() {
  TweenTopList(1);
  yield return new WaitForSeconds(0.8f);
  foreach (GameObject i in TopListGO) {
    i.SetActive(false);
  }
}


public virtual void ShowTopList() {
  ScreenActive = "TopList";
  Analytics.changeScreen("Top List");
  TweenTopList(0);
}


public virtual void TweenEnterName(int tweenGroup) {
  Component[] components = null;
  Component[] buttons = null;
  foreach (GameObject i in EnterNameGO) {
    i.SetActive(true);
    if (tweenGroup == 0) {
      buttons = i.GetComponentsInChildren(typeof(UIButton));
      foreach (UIButton button in buttons) {
        StartCoroutine_Auto(ButtonDelayedEnabler(button, 0.3f, true));
      }
    }
    if (tweenGroup == 1) {
      buttons = i.GetComponentsInChildren(typeof(UIButton));
      foreach (UIButton button in buttons) {
        button.isEnabled = false;
      }
    }
    components = i.GetComponentsInChildren(typeof(UITweener));
    foreach (UITweener component in components) {
      if (component.tweenGroup == tweenGroup) {
        component.Reset();
        component.Play(true);
      }
    }
  }
}


/// <summary>
/// Sets ScreenActive to EnterName while hiding this screen.
/// </summary>
public virtual IEnumerator KillEnterName() {
  ScreenActive = "EnterName";
  TweenEnterName(1);
  yield return new WaitForSeconds(0.8f);
  foreach (GameObject i in EnterNameGO) {
    i.SetActive(false);
  }
}


/// <summary>
/// Prefills the label found by the scene name EnterNameLabel with the saved guest name, so a
/// returning guest can keep or edit it.
/// </summary>
public virtual void ShowEnterName() {
  TweenEnterName(0);
  Analytics.changeScreen("Guest Name Form");
  if (PlayerPrefs.HasKey("GuestName")) {
    UILabel label = GameObject.Find("EnterNameLabel").GetComponent("UILabel") as UILabel;
    label.text = PlayerPrefs.GetString("GuestName");
  }
}


/// <summary>
/// Unlike the other Tween methods, this one leaves buttons alone; ShowGamePlay and StartRound
/// manage the answer buttons.
/// </summary>
public virtual void TweenGamePlay(int tweenGroup) {
  Component[] components = null;
  foreach (GameObject i in GamePlayGO) {
    i.SetActive(true);
    components = i.GetComponentsInChildren(typeof(UITweener));
    foreach (UITweener component in components) {
      if (component.tweenGroup == tweenGroup) {
        component.Reset();
        component.Play(true);
      }
    }
  }
}


/// <summary>
/// Clears all round objects before the exit animation, so nothing is left visible when the group is
/// deactivated.
/// </summary>
public virtual IEnumerator KillGamePlay() {
  RemoveAllObjects();
  TweenGamePlay(1);
  yield return new WaitForSeconds(0.8f);
  foreach (GameObject i in GamePlayGO) {
    i.SetActive(false);
  }
}


/// <summary>
/// Disables the answer buttons so nothing can be answered before StartRound places objects and
/// re-enables the set for the current mode. A duel goes to ShowDual instead of GamePlayGO.
/// </summary>
public virtual void ShowGamePlay() {
  ScreenActive = "GamePlay";
  if (GameType == 1 || GameType == 2) {
    Analytics.changeScreen("Single Player Game");
  }
  OddButton.isEnabled = false;
  OddButton1.isEnabled = false;
  OddButton2.isEnabled = false;
  EvenButton.isEnabled = false;
  EvenButton1.isEnabled = false;
  EvenButton2.isEnabled = false;
  if (GameType == 3) {
    ShowDual();
  }
  else {
    TweenGamePlay(0);
  }
}


public virtual void TweenTitle(int tweenGroup) {
  Component[] components = null;
  Component[] buttons = null;
  foreach (GameObject i in TitleGO) {
    i.SetActive(true);
    if (tweenGroup == 0) {
      buttons = i.GetComponentsInChildren(typeof(UIButton));
      foreach (UIButton button in buttons) {
        StartCoroutine_Auto(ButtonDelayedEnabler(button, 0.3f, true));
      }
    }
    if (tweenGroup == 1) {
      buttons = i.GetComponentsInChildren(typeof(UIButton));
      foreach (UIButton button in buttons) {
        button.isEnabled = false;
      }
    }
    components = i.GetComponentsInChildren(typeof(UITweener));
    foreach (UITweener component in components) {
      if (component.tweenGroup == tweenGroup) {
        component.Reset();
        component.Play(true);
      }
    }
  }
}


public virtual IEnumerator KillTitle() {
  TweenTitle(1);
  yield return new WaitForSeconds(0.8f);
  foreach (GameObject i in TitleGO) {
    i.SetActive(false);
  }
}


public virtual void ShowTitle() {
  TweenTitle(0);
}


public virtual void TweenCountdown(int tweenGroup) {
  Component[] components = null;
  Component[] buttons = null;
  foreach (GameObject i in CountDownGO) {
    i.SetActive(true);
    if (tweenGroup == 0) {
      buttons = i.GetComponentsInChildren(typeof(UIButton));
      foreach (UIButton button in buttons) {
        StartCoroutine_Auto(ButtonDelayedEnabler(button, 0.3f, true));
      }
    }
    if (tweenGroup == 1) {
      buttons = i.GetComponentsInChildren(typeof(UIButton));
      foreach (UIButton button in buttons) {
        button.isEnabled = false;
      }
    }
    components = i.GetComponentsInChildren(typeof(UITweener));
    foreach (UITweener component in components) {
      if (component.tweenGroup == tweenGroup) {
        component.Reset();
        component.Play(true);
      }
    }
  }
}


/// <summary>
/// Marks the screen as CountDown while hiding it.
/// </summary>
public virtual IEnumerator KillCountdown() {
  ScreenActive = "CountDown";
  TweenCountdown(1);
  yield return new WaitForSeconds(0.8f);
  foreach (GameObject i in CountDownGO) {
    i.SetActive(false);
  }
}


/// <summary>
/// Plays the ready cue and enters the countdown screen; each restart method and CheckDual arrive
/// here.
/// </summary>
public virtual void ShowCountdown() {
  Sound_ReadySetGo.Play();
  TweenCountdown(0);
}


public virtual void TweenDifficulty(int tweenGroup) {
  Component[] components = null;
  Component[] buttons = null;
  foreach (GameObject i in DifficultyGO) {
    i.SetActive(true);
    if (tweenGroup == 0) {
      buttons = i.GetComponentsInChildren(typeof(UIButton));
      foreach (UIButton button in buttons) {
        StartCoroutine_Auto(ButtonDelayedEnabler(button, 0.3f, true));
      }
    }
    if (tweenGroup == 1) {
      buttons = i.GetComponentsInChildren(typeof(UIButton));
      foreach (UIButton button in buttons) {
        button.isEnabled = false;
      }
    }
    components = i.GetComponentsInChildren(typeof(UITweener));
    foreach (UITweener component in components) {
      if (component.tweenGroup == tweenGroup) {
        component.Reset();
        component.Play(true);
      }
    }
  }
}


public virtual IEnumerator KillDifficulty() {
  TweenDifficulty(1);
  yield return new WaitForSeconds(0.8f);
  foreach (GameObject i in DifficultyGO) {
    i.SetActive(false);
  }
}


/// <summary>
/// Mode selection screen. It requests an interstitial when none is cached, so one is ready when
/// ShowChartBoost runs.
/// </summary>
public virtual void ShowDifficulty() {
  ScreenActive = "GameModeSelection";
  Analytics.changeScreen("Game Type Selection");
  if (!ChartBoostAndroid.hasCachedInterstitial(null)) {
    ChartBoostAndroid.cacheInterstitial(null);
  }
  TweenDifficulty(0);
}


public virtual void TweenMainMenu(int tweenGroup) {
  Component[] components = null;
  Component[] buttons = null;
  foreach (GameObject i in MainMenuGO) {
    i.SetActive(true);
    if (tweenGroup == 0) {
      buttons = i.GetComponentsInChildren(typeof(UIButton));
      foreach (UIButton button in buttons) {
        StartCoroutine_Auto(ButtonDelayedEnabler(button, 0.3f, true));
      }
    }
    if (tweenGroup == 1) {
      buttons = i.GetComponentsInChildren(typeof(UIButton));
      foreach (UIButton button in buttons) {
        button.isEnabled = false;
      }
    }
    components = i.GetComponentsInChildren(typeof(UITweener));
    foreach (UITweener component in components) {
      if (component.tweenGroup == tweenGroup) {
        component.Reset();
        component.Play(true);
      }
    }
  }
}


public virtual IEnumerator KillMainMenu() {
  ScreenActive = "MainMenu";
  TweenMainMenu(1);
  yield return new WaitForSeconds(0.8f);
  foreach (GameObject i in MainMenuGO) {
    i.SetActive(false);
  }
}


public virtual void ShowMainMenu() {
  Analytics.changeScreen("Main Menu");
  TweenMainMenu(0);
}


public virtual void TweenDualGameOver(int tweenGroup) {
  Component[] components = null;
  Component[] buttons = null;
  foreach (GameObject i in DualGameOverGO) {
    i.SetActive(true);
    if (tweenGroup == 0) {
      buttons = i.GetComponentsInChildren(typeof(UIButton));
      foreach (UIButton button in buttons) {
        StartCoroutine_Auto(ButtonDelayedEnabler(button, 0.3f, true));
      }
    }
    if (tweenGroup == 1) {
      buttons = i.GetComponentsInChildren(typeof(UIButton));
      foreach (UIButton button in buttons) {
        button.isEnabled = false;
      }
    }
    components = i.GetComponentsInChildren(typeof(UITweener));
    foreach (UITweener component in components) {
      if (component.tweenGroup == tweenGroup) {
        component.Reset();
        component.Play(true);
      }
    }
  }
}


/// <summary>
/// Re-enables the four duel answer buttons locked by ShowDualGameOver, then fades the result screen
/// out.
/// </summary>
public virtual IEnumerator KillDualGameOver() {
  OddButton1.isEnabled = true;
  OddButton2.isEnabled = true;
  EvenButton1.isEnabled = true;
  EvenButton2.isEnabled = true;
  TweenDualGameOver(1);
  yield return new WaitForSeconds(0.8f);
  foreach (GameObject i in DualGameOverGO) {
    i.SetActive(false);
  }
}


/// <summary>
/// Locks the duel answer buttons so no answer lands after the result, and returns the music from
/// its halved in-game level to the full saved volume.
/// </summary>
public virtual void ShowDualGameOver() {
  ScreenActive = "DualGameOver";
  Analytics.changeScreen("Duel Mode GameOver");
  OddButton1.isEnabled = false;
  OddButton2.isEnabled = false;
  EvenButton1.isEnabled = false;
  EvenButton2.isEnabled = false;
  TweenDualGameOver(0);
  Sound_Background.volume = PlayerPrefs.GetFloat("MusicFX");
}


public virtual void TweenGameOver(int tweenGroup) {
  Component[] components = null;
  Component[] buttons = null;
  foreach (GameObject i in GameOverGO) {
    i.SetActive(true);
    if (tweenGroup == 0) {
      buttons = i.GetComponentsInChildren(typeof(UIButton));
      foreach (UIButton button in buttons) {
        StartCoroutine_Auto(ButtonDelayedEnabler(button, 0.3f, true));
      }
    }
    if (tweenGroup == 1) {
      buttons = i.GetComponentsInChildren(typeof(UIButton));
      foreach (UIButton button in buttons) {
        button.isEnabled = false;
      }
    }
    components = i.GetComponentsInChildren(typeof(UITweener));
    foreach (UITweener component in components) {
      if (component.tweenGroup == tweenGroup) {
        component.Reset();
        component.Play(true);
      }
    }
  }
}


public virtual IEnumerator KillGameOver() {
  TweenGameOver(1);
  yield return new WaitForSeconds(0.8f);
  foreach (GameObject i in GameOverGO) {
    i.SetActive(false);
  }
}


/// <summary>
/// Starts the score-rating request, tries the daily Facebook post and sends the final score to the
/// analytics endpoint under the guest or Facebook name. Music returns to full saved volume.
/// LoseLife calls this before its 0.5-second wait, so the saved best score has not been updated yet
/// at this point.
/// </summary>
public virtual void ShowGameOver() {
  StartCoroutine_Auto(GetScoreRating());
  ScreenActive = "SingleGameOver";
  Analytics.changeScreen("Game Over");
  FacebookPostScore();
  string UserName = null;
  if (PlayerPrefs.GetInt("Facebooked") == 0) {
    UserName = PlayerPrefs.GetString("GuestName");
  }
  else {
    UserName = PlayerPrefs.GetString("FacebookName");
  }
  if (GameType == 1) {
    StartCoroutine_Auto(GAEvent("Score - Normal mode", UserName, Points.ToString()));
  }
  if (GameType == 2) {
    StartCoroutine_Auto(GAEvent("Score - Sprint mode", UserName, Points.ToString()));
  }
  TweenGameOver(0);
  Sound_Background.volume = PlayerPrefs.GetFloat("MusicFX");
}


/// <summary>
/// Scores a correct answer. A positive PointsThisRound means the answer beat the drain and extends
/// the streak; an answer after the points reached 0 breaks the streak and lowers the combo level.
/// The floored round points are added to the total, e.g. Points 1200 and PointsThisRound 345.7 give
/// 1545, and after 0.5 seconds the per-round points are cleared and StartRound begins the next
/// round.
/// </summary>
public virtual IEnumerator CorrectAnswer() {
  if (GameType == 1 || GameType == 2) {
    CorrectObject.Show();
    // The value was frozen when CheckOdd or CheckEven killed the drain tween, so it reflects the
    // moment of the press.
    if (PointsThisRound > 0) {
      ++ComboCounter;
    }
    else {
      ComboCounter = 0;
      if (ComboLevel > 0) {
        --ComboLevel;
      }
    }
  }
  if (GameType == 3) {
    if (AnswerPlayer == 1) {
      CorrectObject1.Show();
      if (PointsThisRound1 > 0) {
        ++ComboCounter1;
      }
      else {
        ComboCounter1 = 0;
        if (ComboLevel1 > 0) {
          --ComboLevel1;
        }
      }
    }
    if (AnswerPlayer == 2) {
      CorrectObject2.Show();
      if (PointsThisRound2 > 0) {
        ++ComboCounter2;
      }
      else {
        ComboCounter2 = 0;
        if (ComboLevel2 > 0) {
          --ComboLevel2;
        }
      }
    }
  }
  // A million-point round flagged by StartRound gets its own cue instead of the normal one.
  if (!ShouldPlayMillionPoints) {
    Sound_Correct.Play();
  }
  else {
    Sound_Million_Points.Play();
  }
  if (GameType == 1 || GameType == 2) {
    // The label shows the floored value, so 345.7 is shown as "345 POINTS!".
    ScoreLabel.UILabel.text = Mathf.FloorToInt(PointsThisRound).ToString() + " POINTS!";
    ScoreLabel.ShowScore();
  }
  if (GameType == 3 && AnswerPlayer == 1) {
    ScoreLabel1.UILabel.text = Mathf.FloorToInt(PointsThisRound1).ToString() + " POINTS!";
    ScoreLabel1.ShowScore();
  }
  if (GameType == 3 && AnswerPlayer == 2) {
    ScoreLabel2.UILabel.text = Mathf.FloorToInt(PointsThisRound2).ToString() + " POINTS!";
    ScoreLabel2.ShowScore();
  }
  // The target total is computed once, so the personal-best check and the tween use the same
  // number.
  int tmpNewPoints = 0;
  if (GameType == 1 || GameType == 2) {
    tmpNewPoints = (int) (Points + Mathf.FloorToInt(PointsThisRound));
  }
  if (GameType == 3 && AnswerPlayer == 1) {
    tmpNewPoints = (int) (Points1 + Mathf.FloorToInt(PointsThisRound1));
  }
  if (GameType == 3 && AnswerPlayer == 2) {
    tmpNewPoints = (int) (Points2 + Mathf.FloorToInt(PointsThisRound2));
  }
  // The banner needs the saved best of that mode and account beaten and a play count above 0, so
  // an account with no finished game of that mode does not see it; duels are excluded.
  if (!PersonalBestShown && GameType != 3) {
    if (GameType == 1) {
      if (PlayerPrefs.GetInt("Facebooked") == 0) {
        if (tmpNewPoints > PlayerPrefs.GetInt("GuestNormalScore") && PlayerPrefs.GetInt("GuestNormalPlayed") > 0) {
          ComboLabel.ShowPersonalBest("green", "PERSONAL BEST!");
          Sound_PersonalBest.Play();
          PersonalBestShown = true;
        }
      }
      else {
        if (tmpNewPoints > PlayerPrefs.GetInt("FacebookNormalScore") && PlayerPrefs.GetInt("FacebookNormalPlayed") > 0) {
          ComboLabel.ShowPersonalBest("green", "PERSONAL BEST!");
          Sound_PersonalBest.Play();
          PersonalBestShown = true;
        }
      }
    }
    if (GameType == 2) {
      if (PlayerPrefs.GetInt("Facebooked") == 0) {
        if (tmpNewPoints > PlayerPrefs.GetInt("GuestSprintScore") && PlayerPrefs.GetInt("GuestSprintPlayed") > 0) {
          ComboLabel.ShowPersonalBest("green", "PERSONAL BEST!");
          Sound_PersonalBest.Play();
          PersonalBestShown = true;
        }
      }
      else {
        if (tmpNewPoints > PlayerPrefs.GetInt("FacebookSprintScore") && PlayerPrefs.GetInt("FacebookSprintPlayed") > 0) {
          ComboLabel.ShowPersonalBest("green", "PERSONAL BEST!");
          Sound_PersonalBest.Play();
          PersonalBestShown = true;
        }
      }
    }
  }
  TweenParms pars = new TweenParms();
  if (GameType == 1 || GameType == 2) {
    pars.Prop("Points", tmpNewPoints);
  }
  if (GameType == 3 && AnswerPlayer == 1) {
    pars.Prop("Points1", tmpNewPoints);
  }
  if (GameType == 3 && AnswerPlayer == 2) {
    pars.Prop("Points2", tmpNewPoints);
  }
  pars.Ease(EaseType.EaseInOutCirc);
  pars.Delay(0);
  // Tweens the Points field on GM over 0.3 seconds, so the total rises gradually instead of
  // jumping.
  HOTween.To(GM, 0.3f, pars);
  // The answered layout is removed before the 0.5-second pause; StartRound then picks a different
  // number.
  ObjectControllers[CurrentNumber].RemoveObjects();
  yield return new WaitForSeconds(0.5f);
  PointsThisRound = 0;
  PointsThisRound1 = 0;
  PointsThisRound2 = 0;
  StartRound();
}


/// <summary>
/// Handles a wrong answer: vibrates, forfeits the round's points, takes a life, lowers the combo
/// level by one and resets the streak. LoseLife runs synchronously up to its first yield, so the
/// Lives checks here already see the reduced count. With 1 life left, the wrong cue and the next
/// round are skipped and the game-over path takes over.
/// </summary>
public virtual IEnumerator WrongAnswer() {
  Handheld.Vibrate();
  PointsThisRound = 0;
  PointsThisRound1 = 0;
  PointsThisRound2 = 0;
  StartCoroutine_Auto(LoseLife());
  if (GameType == 1 || GameType == 2) {
    if (Lives > 0) {
      WrongObject.Show();
      Sound_Wrong.Play();
    }
  }
  if (GameType == 3) {
    if (AnswerPlayer == 1 && Lives1 > 0) {
      WrongObject1.Show();
      Sound_Wrong.Play();
    }
    if (AnswerPlayer == 2 && Lives2 > 0) {
      WrongObject2.Show();
      Sound_Wrong.Play();
    }
  }
  if (GameType == 1 || GameType == 2) {
    if (ComboLevel > 0) {
      --ComboLevel;
    }
    ComboCounter = 0;
  }
  if (GameType == 3) {
    if (AnswerPlayer == 1 && ComboLevel1 > 0) {
      --ComboLevel1;
    }
    if (AnswerPlayer == 2 && ComboLevel2 > 0) {
      --ComboLevel2;
    }
    if (AnswerPlayer == 1) {
      ComboCounter1 = 0;
    }
    if (AnswerPlayer == 2) {
      ComboCounter2 = 0;
    }
  }
  ObjectControllers[CurrentNumber].RemoveObjects();
  yield return new WaitForSeconds(0.5f);
  if (GameType == 1 || GameType == 2) {
    if (Lives > 0) {
      StartRound();
    }
  }
  if (GameType == 3) {
    if (AnswerPlayer == 1 && Lives1 > 0) {
      StartRound();
    }
    if (AnswerPlayer == 2 && Lives2 > 0) {
      StartRound();
    }
  }
}


/// <summary>
/// Answer handler for the odd button. It locks the answer buttons so a second press cannot score
/// twice, clears CanExplode, stops the bomb sound and kills the draining tween so PointsThisRound
/// keeps its value at the press. A CurrentNumber of 7 makes odd correct; 6 makes it wrong.
/// </summary>
public virtual void CheckOdd() {
  if (GameType == 1 || GameType == 2) {
    OddButton.isEnabled = false;
    EvenButton.isEnabled = false;
    OddButtonLeft.isEnabled = false;
    EvenButtonLeft.isEnabled = false;
  }
  if (GameType == 3) {
    OddButton1.isEnabled = false;
    EvenButton1.isEnabled = false;
    OddButton2.isEnabled = false;
    EvenButton2.isEnabled = false;
  }
  PlayerPrefs.SetInt("CanExplode", 0);
  Sound_BombExplode.Stop();
  MoveObjectsCounter = 0;
  if (PointsThisRoundTweener != null) {
    PointsThisRoundTweener.Kill();
  }
  if (PointsThisRoundTweener1 != null) {
    PointsThisRoundTweener1.Kill();
  }
  if (PointsThisRoundTweener2 != null) {
    PointsThisRoundTweener2.Kill();
  }
  if (CurrentNumber % 2 == 1) {
    StartCoroutine_Auto(CorrectAnswer());
  }
  else {
    StartCoroutine_Auto(WrongAnswer());
  }
}


/// <summary>
/// Duel entry points: each records which player pressed and then runs the shared check.
/// </summary>
public virtual void CheckEven1() {
  AnswerPlayer = 1;
  CheckEven();
}


public virtual void CheckEven2() {
  AnswerPlayer = 2;
  CheckEven();
}


public virtual void CheckOdd1() {
  AnswerPlayer = 1;
  CheckOdd();
}


public virtual void CheckOdd2() {
  AnswerPlayer = 2;
  CheckOdd();
}


/// <summary>
/// Mirror of CheckOdd with the parity test reversed: a CurrentNumber of 6 is correct here and 7 is
/// wrong.
/// </summary>
public virtual void CheckEven() {
  if (GameType == 1 || GameType == 2) {
    OddButton.isEnabled = false;
    EvenButton.isEnabled = false;
    OddButtonLeft.isEnabled = false;
    EvenButtonLeft.isEnabled = false;
  }
  if (GameType == 3) {
    OddButton1.isEnabled = false;
    EvenButton1.isEnabled = false;
    OddButton2.isEnabled = false;
    EvenButton2.isEnabled = false;
  }
  PlayerPrefs.SetInt("CanExplode", 0);
  Sound_BombExplode.Stop();
  MoveObjectsCounter = 0;
  if (PointsThisRoundTweener != null) {
    PointsThisRoundTweener.Kill();
  }
  if (PointsThisRoundTweener1 != null) {
    PointsThisRoundTweener1.Kill();
  }
  if (PointsThisRoundTweener2 != null) {
    PointsThisRoundTweener2.Kill();
  }
  if (CurrentNumber % 2 == 0) {
    StartCoroutine_Auto(CorrectAnswer());
  }
  else {
    StartCoroutine_Auto(WrongAnswer());
  }
}


/// <summary>
/// Advances Round and sets up the next question. It picks a CurrentNumber in the band for that
/// round, places its objects, re-enables the answer buttons, sets the points on offer with the
/// combo multiplier, starts the drain, checks for a million-point combo and configures movement.
/// The number is rerolled until it differs from the previous one, so the same layout never appears
/// twice in a row; each band holds four values, so the loop ends quickly.
/// </summary>
public virtual void StartRound() {
  ++Round;
  int previousNumber = CurrentNumber;
  GameRunning = true;
  ShouldPlayMillionPoints = false;
  if (GameType == 1) {
    while (true) {
      Bombed = false;
      Moving = false;
      // Normal bands: rounds 1-8 draw 4-7, 9-20 draw 8-11, 21-30 draw 12-15, 31-45 draw 16-19 and
      // 46-60 draw 20-23. Random.Range(4f, 7.99f) floored gives 4 to 7; for example, 6.58 becomes
      // 6.
      if (Round > 0 && Round <= 8) {
        CurrentNumber = (int) Mathf.Floor(UnityEngine.Random.Range(4f, 7.99f));
      }
      if (Round > 8 && Round <= 20) {
        CurrentNumber = (int) Mathf.Floor(UnityEngine.Random.Range(8f, 11.99f));
      }
      if (Round > 20 && Round <= 30) {
        CurrentNumber = (int) Mathf.Floor(UnityEngine.Random.Range(12f, 15.99f));
      }
      if (Round > 30 && Round <= 45) {
        CurrentNumber = (int) Mathf.Floor(UnityEngine.Random.Range(16f, 19.99f));
      }
      if (Round > 45 && Round <= 60) {
        CurrentNumber = (int) Mathf.Floor(UnityEngine.Random.Range(20f, 23.99f));
      }
      // Moving rounds are 5-6, 16-17, 23-27, 37-41 and 51-55; bomb rounds are 7-8, 18-20, 28-30,
      // 42-45 and 56-60. No round in these bands has both flags.
      if (Round == 5 || Round == 6) {
        Moving = true;
      }
      if (Round > 15 && Round <= 17) {
        Moving = true;
      }
      if (Round > 22 && Round <= 27) {
        Moving = true;
      }
      if (Round > 36 && Round <= 41) {
        Moving = true;
      }
      if (Round > 50 && Round <= 55) {
        Moving = true;
      }
      if (Round == 7 || Round == 8) {
        Bombed = true;
      }
      if (Round > 17 && Round <= 20) {
        Bombed = true;
      }
      if (Round > 27 && Round <= 30) {
        Bombed = true;
      }
      if (Round > 41 && Round <= 45) {
        Bombed = true;
      }
      if (Round > 55 && Round <= 60) {
        Bombed = true;
      }
      // After round 60, the bands repeat at ten rounds each without the moving or bomb flags, and
      // from round 101 on the draw stays at 20-23.
      if (Round > 60 && Round <= 70) {
        CurrentNumber = (int) Mathf.Floor(UnityEngine.Random.Range(4f, 7.99f));
      }
      if (Round > 70 && Round <= 80) {
        CurrentNumber = (int) Mathf.Floor(UnityEngine.Random.Range(8f, 11.99f));
      }
      if (Round > 80 && Round <= 90) {
        CurrentNumber = (int) Mathf.Floor(UnityEngine.Random.Range(12f, 15.99f));
      }
      if (Round > 90 && Round <= 100) {
        CurrentNumber = (int) Mathf.Floor(UnityEngine.Random.Range(16f, 19.99f));
      }
      if (Round > 100) {
        CurrentNumber = (int) Mathf.Floor(UnityEngine.Random.Range(20f, 23.99f));
      }
      if (CurrentNumber != previousNumber) {
        break;
      }
    }
  }
  if (GameType == 2 || GameType == 3) {
    while (true) {
      Bombed = false;
      Moving = false;
      // Sprint and duel use tighter bands: 1-4 draw 4-7, 5-8 draw 8-11, 9-11 draw 12-15, 12-15
      // draw 16-19, 16-25 draw 20-23, 26-34 return to 12-15, 35-40 draw 16-19 and 41 onward draw
      // 20-23.
      if (Round > 0 && Round <= 4) {
        CurrentNumber = (int) Mathf.Floor(UnityEngine.Random.Range(4f, 7.99f));
      }
      if (Round > 4 && Round <= 8) {
        CurrentNumber = (int) Mathf.Floor(UnityEngine.Random.Range(8f, 11.99f));
      }
      if (Round > 8 && Round <= 11) {
        CurrentNumber = (int) Mathf.Floor(UnityEngine.Random.Range(12f, 15.99f));
      }
      if (Round > 11 && Round <= 15) {
        CurrentNumber = (int) Mathf.Floor(UnityEngine.Random.Range(16f, 19.99f));
      }
      if (Round > 15 && Round <= 25) {
        CurrentNumber = (int) Mathf.Floor(UnityEngine.Random.Range(20f, 23.99f));
      }
      // Sprint and duel flags: moving on rounds 3, 4, 6, 10, 13 and 20-22; bombs on 7, 8, 11, 14
      // and 23-25.
      if (Round == 3 || Round == 4 || Round == 6 || Round == 10 || Round == 13) {
        Moving = true;
      }
      if (Round > 19 && Round <= 22) {
        Moving = true;
      }
      if (Round == 7 || Round == 8 || Round == 11 || Round == 14) {
        Bombed = true;
      }
      if (Round > 22 && Round <= 25) {
        Bombed = true;
      }
      if (Round > 25 && Round <= 34) {
        CurrentNumber = (int) Mathf.Floor(UnityEngine.Random.Range(12f, 15.99f));
      }
      if (Round > 34 && Round <= 40) {
        CurrentNumber = (int) Mathf.Floor(UnityEngine.Random.Range(16f, 19.99f));
      }
      if (Round > 40) {
        CurrentNumber = (int) Mathf.Floor(UnityEngine.Random.Range(20f, 23.99f));
      }
      if (CurrentNumber != previousNumber) {
        break;
      }
    }
  }
  // Places the chosen layout; CorrectAnswer or WrongAnswer removed the previous one before this
  // call.
  ObjectControllers[CurrentNumber].PlaceObjects();
  if (GameType == 1 || GameType == 2) {
    OddButton.isEnabled = true;
    EvenButton.isEnabled = true;
    OddButtonLeft.isEnabled = true;
    EvenButtonLeft.isEnabled = true;
  }
  if (GameType == 3) {
    OddButton1.isEnabled = true;
    EvenButton1.isEnabled = true;
    OddButton2.isEnabled = true;
    EvenButton2.isEnabled = true;
  }
  // Base points: modes 1 and 3 read PointsPerRound while Round is under 100, and sprint reads
  // PointsPerRoundSprint under 34. Later rounds are worth a flat 100000 before the multiplier.
  if (Round < 100) {
    if (GameType == 1 || GameType == 3) {
      PointsThisRound = PointsPerRound[Round];
    }
  }
  if (Round >= 100) {
    if (GameType == 1 || GameType == 3) {
      PointsThisRound = 100000;
    }
  }
  if (Round < 34 && GameType == 2) {
    PointsThisRound = PointsPerRoundSprint[Round];
  }
  if (Round >= 34 && GameType == 2) {
    PointsThisRound = 100000;
  }
  // Combo multiplier: a base of 500 gives 2000 at ComboLevel 3 and 5000 at level 5; level 0 keeps
  // the base.
  if (GameType == 1 || GameType == 2) {
    if (ComboLevel == 1) {
      PointsThisRound *= 2;
    }
    if (ComboLevel == 2) {
      PointsThisRound *= 3;
    }
    if (ComboLevel == 3) {
      PointsThisRound *= 4;
    }
    if (ComboLevel == 4) {
      PointsThisRound *= 6;
    }
    if (ComboLevel == 5) {
      PointsThisRound *= 10;
    }
  }
  // In a duel, each player gets a copy of the base scaled by their own combo level. With a base of
  // 500, player 1 at level 2 and player 2 at level 0 get 1500 and 500.
  if (GameType == 3) {
    PointsThisRound1 = PointsThisRound;
    PointsThisRound2 = PointsThisRound;
    if (ComboLevel1 == 1) {
      PointsThisRound1 *= 2;
    }
    if (ComboLevel1 == 2) {
      PointsThisRound1 *= 3;
    }
    if (ComboLevel1 == 3) {
      PointsThisRound1 *= 4;
    }
    if (ComboLevel1 == 4) {
      PointsThisRound1 *= 6;
    }
    if (ComboLevel1 == 5) {
      PointsThisRound1 *= 10;
    }
    if (ComboLevel2 == 1) {
      PointsThisRound2 *= 2;
    }
    if (ComboLevel2 == 2) {
      PointsThisRound2 *= 3;
    }
    if (ComboLevel2 == 3) {
      PointsThisRound2 *= 4;
    }
    if (ComboLevel2 == 4) {
      PointsThisRound2 *= 6;
    }
    if (ComboLevel2 == 5) {
      PointsThisRound2 *= 10;
    }
  }
  // The drain starts after a 1-second delay and falls to 0 over PointsTimePerRound[CurrentNumber]
  // seconds with an accelerating ease, so early answers keep most of the value. The handle is
  // stored so answers and the options screen can stop or pause the drain.
  TweenParms pars = new TweenParms();
  if (GameType == 1 || GameType == 2) {
    pars.Prop("PointsThisRound", 0);
    pars.Ease(EaseType.EaseInCirc);
    pars.Delay(1);
    PointsThisRoundTweener = HOTween.To(GM, PointsTimePerRound[CurrentNumber], pars);
  }
  if (GameType == 3) {
    pars.Prop("PointsThisRound1", 0);
    pars.Ease(EaseType.EaseInCirc);
    pars.Delay(1);
    PointsThisRoundTweener1 = HOTween.To(GM, PointsTimePerRound[CurrentNumber], pars);
    pars = new TweenParms();
    pars.Prop("PointsThisRound2", 0);
    pars.Ease(EaseType.EaseInCirc);
    pars.Delay(1);
    PointsThisRoundTweener2 = HOTween.To(GM, PointsTimePerRound[CurrentNumber], pars);
  }
  // Combo completion: comboPercent is exactly 1 only when the streak equals the next threshold,
  // e.g. ComboCounter 8 with ComboLevels[6] equal to 8. At level 5, that round is worth a flat
  // 1000000, the drain is paused so the value holds, and the streak restarts.
  float comboPercent = (float) ComboCounter / ComboLevels[ComboLevel + 1];
  if (comboPercent == 1 && ComboLevel == 5) {
    ShouldPlayMillionPoints = true;
    PointsThisRound = 1000000;
    ComboCounter = 0;
    if (PointsThisRoundTweener != null) {
      PointsThisRoundTweener.Pause();
    }
  }
  // The same check runs for each duel player in every mode, using that player's own counter and
  // level.
  comboPercent = (float) ComboCounter1 / ComboLevels[ComboLevel1 + 1];
  if (comboPercent == 1 && ComboLevel1 == 5) {
    PointsThisRound1 = 1000000;
    ShouldPlayMillionPoints = true;
    if (PointsThisRoundTweener1 != null) {
      PointsThisRoundTweener1.Pause();
    }
    ComboCounter1 = 0;
  }
  comboPercent = (float) ComboCounter2 / ComboLevels[ComboLevel2 + 1];
  if (comboPercent == 1 && ComboLevel2 == 5) {
    PointsThisRound2 = 1000000;
    ShouldPlayMillionPoints = true;
    if (PointsThisRoundTweener2 != null) {
      PointsThisRoundTweener2.Pause();
    }
    ComboCounter2 = 0;
  }
  // Defaults for a still round: a period of 9999999 seconds keeps Update from moving objects, and
  // CanExplode stays at 1 until an answer clears it.
  MoveObjectsCounter = 0;
  MoveObjectsFreq = 9999999;
  PlayerPrefs.SetInt("CanExplode", 1);
  // Moving rounds move faster as Round grows. The period is 5 - 0.075 * Round, held at a minimum
  // of 1 from round 54 onward. The counter is pre-advanced by Round percent of the period (at
  // least 0.1), so the first move comes sooner: round 23 gives a period of 3.275 and a head start
  // of about 0.75 seconds.
  if (Moving) {
    MoveObjectsFreq = 5 - Round * 0.075f;
    if (MoveObjectsFreq < 1) {
      MoveObjectsFreq = 1;
    }
    MoveObjectsCounter = Round / 100f * MoveObjectsFreq;
    if (MoveObjectsCounter < 0.1f) {
      MoveObjectsCounter = 0.1f;
    }
  }
}


public virtual void DualSelect() {
  GameType = 3;
}


public virtual void NormalDiffSelect() {
  GameType = 1;
}


public virtual void SprintDiffSelect() {
  GameType = 2;
}


/// <summary>
/// Restores all nine life icons to full size, halves the music and clears GameStarted.
/// </summary>
public virtual void StartGameRunning() {
  GameStarted = false;
  Sound_Background.volume = PlayerPrefs.GetFloat("MusicFX") / 2;
  LivesTransforms[1].localScale = new Vector3(0.1616756f, 0.1616756f, 0.1616756f);
  LivesTransforms[2].localScale = new Vector3(0.1616756f, 0.1616756f, 0.1616756f);
  LivesTransforms[3].localScale = new Vector3(0.1616756f, 0.1616756f, 0.1616756f);
  LivesTransforms1[1].localScale = new Vector3(0.1616756f, 0.1616756f, 0.1616756f);
  LivesTransforms1[2].localScale = new Vector3(0.1616756f, 0.1616756f, 0.1616756f);
  LivesTransforms1[3].localScale = new Vector3(0.1616756f, 0.1616756f, 0.1616756f);
  LivesTransforms2[1].localScale = new Vector3(0.1616756f, 0.1616756f, 0.1616756f);
  LivesTransforms2[2].localScale = new Vector3(0.1616756f, 0.1616756f, 0.1616756f);
  LivesTransforms2[3].localScale = new Vector3(0.1616756f, 0.1616756f, 0.1616756f);
}


/// <summary>
/// Zeroes every game counter after a 0.5-second wait, which lets the exit animation that called it
/// start first. ComboLevel goes to 0 here, below the field's default of 1, so a fresh game starts
/// with no multiplier.
/// </summary>
public virtual IEnumerator GameReset() {
  yield return new WaitForSeconds(0.5f);
  MonoBehaviour.print("Reseting game!");
  Lives = 3;
  Lives1 = 3;
  Lives2 = 3;
  Points = 0;
  Points1 = 0;
  Points2 = 0;
  Round = 0;
  GameTime = 0;
  ComboCounter = 0;
  ComboCounter1 = 0;
  ComboCounter2 = 0;
  ComboLevel = 0;
  ComboLevel1 = 0;
  ComboLevel2 = 0;
  DualScore1 = 0;
  DualScore2 = 0;
  PointsThisRound = 0;
  PointsThisRound1 = 0;
  PointsThisRound2 = 0;
  LivesTransforms[1].localScale = new Vector3(0.1616756f, 0.1616756f, 0.1616756f);
  LivesTransforms[2].localScale = new Vector3(0.1616756f, 0.1616756f, 0.1616756f);
  LivesTransforms[3].localScale = new Vector3(0.1616756f, 0.1616756f, 0.1616756f);
  LivesTransforms1[1].localScale = new Vector3(0.1616756f, 0.1616756f, 0.1616756f);
  LivesTransforms1[2].localScale = new Vector3(0.1616756f, 0.1616756f, 0.1616756f);
  LivesTransforms1[3].localScale = new Vector3(0.1616756f, 0.1616756f, 0.1616756f);
  LivesTransforms2[1].localScale = new Vector3(0.1616756f, 0.1616756f, 0.1616756f);
  LivesTransforms2[2].localScale = new Vector3(0.1616756f, 0.1616756f, 0.1616756f);
  LivesTransforms2[3].localScale = new Vector3(0.1616756f, 0.1616756f, 0.1616756f);
}


/// <summary>
/// Restart from the single-player result: stops any draining tween so it cannot write into the new
/// game, fades the result out and shows the countdown after 0.5 seconds. GameReset zeroes the
/// counters after its own 0.5-second wait.
/// </summary>
public virtual IEnumerator GameRestartFromGameOver() {
  if (PointsThisRoundTweener != null) {
    PointsThisRoundTweener.Kill();
  }
  if (PointsThisRoundTweener1 != null) {
    PointsThisRoundTweener1.Kill();
  }
  if (PointsThisRoundTweener2 != null) {
    PointsThisRoundTweener2.Kill();
  }
  Round = 0;
  StartCoroutine_Auto(KillGameOver());
  StartCoroutine_Auto(GameReset());
  yield return new WaitForSeconds(0.5f);
  ShowCountdown();
}


/// <summary>
/// Restarts a whole duel match: clears the round and both players' state and, unlike
/// GameDualNextRound, also sets both DualScore tallies back to 0.
/// </summary>
public virtual IEnumerator GameRestartFromDualGameOver() {
  if (PointsThisRoundTweener != null) {
    PointsThisRoundTweener.Kill();
  }
  if (PointsThisRoundTweener1 != null) {
    PointsThisRoundTweener1.Kill();
  }
  if (PointsThisRoundTweener2 != null) {
    PointsThisRoundTweener2.Kill();
  }
  Round = 0;
  ObjectControllers[CurrentNumber].RemoveObjects();
  StartCoroutine_Auto(KillDualGameOver());
  yield return new WaitForSeconds(0.5f);
  StartGameRunning();
  PointsThisRound = 0;
  PointsThisRound1 = 0;
  PointsThisRound2 = 0;
  DualScore1 = 0;
  DualScore2 = 0;
  GameTime = 0;
  ComboCounter1 = 0;
  ComboCounter2 = 0;
  Lives1 = 3;
  Lives2 = 3;
  LivesTransforms1[1].localScale = new Vector3(0.1616756f, 0.1616756f, 0.1616756f);
  LivesTransforms1[2].localScale = new Vector3(0.1616756f, 0.1616756f, 0.1616756f);
  LivesTransforms1[3].localScale = new Vector3(0.1616756f, 0.1616756f, 0.1616756f);
  LivesTransforms2[1].localScale = new Vector3(0.1616756f, 0.1616756f, 0.1616756f);
  LivesTransforms2[2].localScale = new Vector3(0.1616756f, 0.1616756f, 0.1616756f);
  LivesTransforms2[3].localScale = new Vector3(0.1616756f, 0.1616756f, 0.1616756f);
  ShowCountdown();
}


/// <summary>
/// Restart from the in-game options with no wait: the countdown starts immediately, while GameReset
/// zeroes the counters 0.5 seconds later.
/// </summary>
public virtual void GameRestartFromGameOptions() {
  if (PointsThisRoundTweener != null) {
    PointsThisRoundTweener.Kill();
  }
  if (PointsThisRoundTweener1 != null) {
    PointsThisRoundTweener1.Kill();
  }
  if (PointsThisRoundTweener2 != null) {
    PointsThisRoundTweener2.Kill();
  }
  Round = 0;
  ObjectControllers[CurrentNumber].RemoveObjects();
  StartCoroutine_Auto(KillGameOptions());
  StartCoroutine_Auto(GameReset());
  ShowCountdown();
}


/// <summary>
/// Next duel game in the same match: both players get 3 lives, zero points and zero combos.
/// DualScore1 and DualScore2 are kept, so the match tally carries over.
/// </summary>
public virtual void GameDualNextRound() {
  if (PointsThisRoundTweener != null) {
    PointsThisRoundTweener.Kill();
  }
  if (PointsThisRoundTweener1 != null) {
    PointsThisRoundTweener1.Kill();
  }
  if (PointsThisRoundTweener2 != null) {
    PointsThisRoundTweener2.Kill();
  }
  Lives1 = 3;
  Lives2 = 3;
  Points1 = 0;
  Points2 = 0;
  Round = 0;
  ComboCounter1 = 0;
  ComboCounter2 = 0;
  ComboLevel1 = 0;
  ComboLevel2 = 0;
  GameTime = 0;
  LivesTransforms1[1].localScale = new Vector3(0.1616756f, 0.1616756f, 0.1616756f);
  LivesTransforms1[2].localScale = new Vector3(0.1616756f, 0.1616756f, 0.1616756f);
  LivesTransforms1[3].localScale = new Vector3(0.1616756f, 0.1616756f, 0.1616756f);
  LivesTransforms2[1].localScale = new Vector3(0.1616756f, 0.1616756f, 0.1616756f);
  LivesTransforms2[2].localScale = new Vector3(0.1616756f, 0.1616756f, 0.1616756f);
  LivesTransforms2[3].localScale = new Vector3(0.1616756f, 0.1616756f, 0.1616756f);
  StartCoroutine_Auto(KillDualGameOver());
  ShowCountdown();
}


/// <summary>
/// Pause button handler. While running, it opens the options, which already stops play; otherwise
/// it closes them and sets GameRunning so Update resumes GameTime and movement.
/// </summary>
public virtual void ToggleGameOptions() {
  if (GameRunning) {
    ShowGameOptions();
    GameRunning = false;
  }
  else {
    StartCoroutine_Auto(KillGameOptions());
    GameRunning = true;
  }
}


public virtual void MoveObjectsFrame() {
  ObjectControllers[CurrentNumber].MoveObjects();
}


/// <summary>
/// Runs for the whole session from Start. After each 5-second gap, it pings a fixed address and
/// stores InternetAvailable as 1 when the ping finishes within 5 seconds, or 0 when it times out.
/// Waiting time is counted in frame deltas.
/// </summary>
public virtual IEnumerator TestInternetAvailability() {
  float timeTaken = 0;
  float maxTime = 5f;
  while (true) {
    Ping testPing = new Ping("74.125.228.9");
    timeTaken = 0;
    while (!testPing.isDone) {
      timeTaken += Time.deltaTime;
      if (timeTaken <= maxTime) {
        yield return null;
      }
      else {
        PlayerPrefs.SetInt("InternetAvailable", 0);
        break;
      }
    }
    // After a timeout, timeTaken is past maxTime, so only a completed ping writes 1.
    if (timeTaken < maxTime) {
      PlayerPrefs.SetInt("InternetAvailable", 1);
    }
    yield return new WaitForSeconds(5);
  }
}


/// <summary>
/// Returns the ID stored under the "ID" key, or creates it on first use by joining, with hyphens,
/// the seconds since a fixed UTC epoch, Time.time in microseconds and a random number. The
/// candidate string is built on every call but discarded when a stored ID exists, so repeated calls
/// return the same value.
/// </summary>
public virtual string GetUniqueID() {
  string key = "ID";
  string result = null;
  System.Random randomNumber = new System.Random();
  DateTime epoch = new DateTime(1970, 1, 1, 8, 0, 0, DateTimeKind.Utc);
  string secondsSinceEpoch = (DateTime.UtcNow - epoch).TotalSeconds.ToString();
  result = secondsSinceEpoch + "-" + Convert.ToInt32(Time.time * 1000000).ToString() + "-" + randomNumber.Next(1000000000).ToString();
  if (PlayerPrefs.HasKey(key)) {
    result = PlayerPrefs.GetString(key);
  }
  else {
    PlayerPrefs.SetString(key, result);
    PlayerPrefs.Save();
  }
  Debug.Log("Generated Unique ID: " + result);
  MonoBehaviour.print(result);
  return result;
}


/// <summary>
/// Accepts the typed guest name unless it is empty or still the placeholder text; in that case only
/// the wrong sound plays. An existing GuestID is reused unless it is missing or equals one specific
/// stored value, in which case GetUniqueID supplies one. Saving Facebooked as 0 switches the
/// account to guest before server registration, the stats refresh and the main menu.
/// </summary>
public virtual void CheckName() {
  UILabel label = GameObject.Find("EnterNameLabel").GetComponent("UILabel") as UILabel;
  if (label.text != string.Empty && label.text != "You can type here") {
    if (!PlayerPrefs.HasKey("GuestID") || PlayerPrefs.GetString("GuestID") == "0f607264fc6318a92b9e13c65db7cd3c") {
      GuestID = GetUniqueID();
    }
    else {
      GuestID = PlayerPrefs.GetString("GuestID");
    }
    GuestName = label.text;
    PlayerPrefs.SetString("GuestID", GuestID);
    PlayerPrefs.SetString("GuestName", GuestName);
    PlayerPrefs.SetInt("Facebooked", 0);
    PlayerPrefs.Save();
    StartCoroutine_Auto(KillEnterName());
    StartCoroutine_Auto(SaveGuestUser());
    ShowTitle();
    StartCoroutine_Auto(UserRetrieve());
    EditNameButton.SetActive(true);
    ShowMainMenu();
    Analytics.gua.sendEventHit("Guest Login", "Guest Login", GuestName, 0);
  }
  else {
    Sound_Wrong.Play();
  }
}


/// <summary>
/// Registers the guest with the score server, sending id, name, device model and a resolution
/// string such as 1280x720; the reply is not read.
/// </summary>
public virtual IEnumerator SaveGuestUser() {
  WWWForm form = new WWWForm();
  form.AddField("id", GuestID);
  form.AddField("name", GuestName);
  form.AddField("model", SystemInfo.deviceModel);
  form.AddField("resolution", Screen.width.ToString() + "x" + Screen.height.ToString());
  string uri = "http://scores.example/pick_one/saveuser.php";
  WWW www = new WWW(uri, form);
  yield return www;
}


/// <summary>
/// Registers the Facebook account with the same fields as SaveGuestUser and logs the reply.
/// </summary>
public virtual IEnumerator SaveFacebookUser() {
  WWWForm form = new WWWForm();
  form.AddField("id", PlayerPrefs.GetString("FacebookID"));
  form.AddField("name", PlayerPrefs.GetString("FacebookName"));
  form.AddField("model", SystemInfo.deviceModel);
  form.AddField("resolution", Screen.width.ToString() + "x" + Screen.height.ToString());
  string uri = "http://scores.example/pick_one/saveuser.php";
  WWW www = new WWW(uri, form);
  yield return www;
  MonoBehaviour.print(www.text);
}


/// <summary>
/// Sends the finished game's mode, integer score, rounds reached and whole seconds played, under
/// the current account's id and name.
/// </summary>
public virtual IEnumerator SaveScore() {
  WWWForm form = new WWWForm();
  if (PlayerPrefs.GetInt("Facebooked") == 0) {
    form.AddField("id", GuestID);
    form.AddField("name", GuestName);
  }
  else {
    form.AddField("id", PlayerPrefs.GetString("FacebookID"));
    form.AddField("name", PlayerPrefs.GetString("FacebookName"));
  }
  form.AddField("type", GameType);
  form.AddField("score", (int) Points);
  form.AddField("rounds", Round);
  form.AddField("time", Mathf.FloorToInt(GameTime));
  string uri = "http://scores.example/pick_one/savescore.php";
  MonoBehaviour.print(uri);
  WWW www = new WWW(uri, form);
  yield return www;
  MonoBehaviour.print(www.text);
}


/// <summary>
/// Pushes the current account's local bests and play counts, with device model and resolution, so
/// the server copy follows PlayerPrefs.
/// </summary>
public virtual IEnumerator UpdatePlayer() {
  WWWForm form = new WWWForm();
  if (PlayerPrefs.GetInt("Facebooked") == 0) {
    form.AddField("id", GuestID);
    form.AddField("name", GuestName);
    form.AddField("normalscore", PlayerPrefs.GetInt("GuestNormalScore"));
    form.AddField("sprintscore", PlayerPrefs.GetInt("GuestSprintScore"));
    form.AddField("normalplayed", PlayerPrefs.GetInt("GuestNormalPlayed"));
    form.AddField("sprintplayed", PlayerPrefs.GetInt("GuestSprintPlayed"));
  }
  else {
    form.AddField("id", PlayerPrefs.GetString("FacebookID"));
    form.AddField("name", PlayerPrefs.GetString("FacebookName"));
    form.AddField("normalscore", PlayerPrefs.GetInt("FacebookNormalScore"));
    form.AddField("sprintscore", PlayerPrefs.GetInt("FacebookSprintScore"));
    form.AddField("normalplayed", PlayerPrefs.GetInt("FacebookNormalPlayed"));
    form.AddField("sprintplayed", PlayerPrefs.GetInt("FacebookSprintPlayed"));
  }
  form.AddField("model", SystemInfo.deviceModel);
  form.AddField("resolution", Screen.width.ToString() + "x" + Screen.height.ToString());
  string url = "http://scores.example/pick_one/updateuser.php";
  WWW www = new WWW(url, form);
  yield return www;
}


/// <summary>
/// Loads normal-mode scores first. The label names the mode the switch button goes to next, so
/// while normal scores are shown it reads SPRINT MODE.
/// </summary>
public virtual void FillTopList() {
  StartCoroutine_Auto(TopListRetriever(1));
  TopListModeLabel.text = "SPRINT MODE";
  TopListModeLabel2.text = "NORMAL GAME SCORES";
}


/// <summary>
/// Toggles between the two lists by reading TopListModeLabel; TopListRetriever re-enables the
/// button when it finishes. Any other label text changes nothing and leaves the button disabled.
/// </summary>
public virtual void SwitchTopList() {
  TopListModeButton.isEnabled = false;
  if (TopListModeLabel.text == "SPRINT MODE") {
    StartCoroutine_Auto(TopListRetriever(2));
    TopListModeLabel.text = "NORMAL MODE";
    TopListModeLabel2.text = "SPRINT GAME SCORES";
  }
  else {
    if (TopListModeLabel.text == "NORMAL MODE") {
      StartCoroutine_Auto(TopListRetriever(1));
      TopListModeLabel.text = "SPRINT MODE";
      TopListModeLabel2.text = "NORMAL GAME SCORES";
    }
  }
}


/// <summary>
/// Shows a waiting message in the name column and empties the other two columns while a list
/// downloads.
/// </summary>
public virtual void ClearTopList() {
  UILabel label = GameObject.Find("lblName1").GetComponent("UILabel") as UILabel;
  UILabel label1 = GameObject.Find("lblscores1").GetComponent("UILabel") as UILabel;
  UILabel label2 = GameObject.Find("lblpositions1").GetComponent("UILabel") as UILabel;
  label.text = "\n\n\n\nRETRIEVING TOP LIST\nPLEASE WAIT";
  label1.text = string.Empty;
  label2.text = string.Empty;
}


/// <summary>
/// Downloads a top list for mode 1 (normal) or 2 (sprint), sending the account's best score and id.
/// The reply alternates name and score lines and is read up to the first empty line or 20 lines,
/// which is ten entries. Names pass through FixString, and each score line waits 0.1 seconds so the
/// columns fill gradually.
/// </summary>
public virtual IEnumerator TopListRetriever(int Mode) {
  TopListModeButton.isEnabled = false;
  string url = null;
  if (PlayerPrefs.GetInt("Facebooked") == 0) {
    if (Mode == 1) {
      url = "http://scores.example/pick_one/toplistraw.php?score=" + PlayerPrefs.GetInt("GuestNormalScore") + "&id=" + PlayerPrefs.GetString("GuestID");
    }
    if (Mode == 2) {
      url = "http://scores.example/pick_one/toplistrawsprint.php?score=" + PlayerPrefs.GetInt("GuestSprintScore") + "&id=" + PlayerPrefs.GetString("GuestID");
    }
  }
  else {
    if (Mode == 1) {
      url = "http://scores.example/pick_one/toplistraw.php?score=" + PlayerPrefs.GetInt("FacebookNormalScore") + "&id=" + PlayerPrefs.GetString("FacebookID");
    }
    if (Mode == 2) {
      url = "http://scores.example/pick_one/toplistrawsprint.php?score=" + PlayerPrefs.GetInt("FacebookSprintScore") + "&id=" + PlayerPrefs.GetString("FacebookID");
    }
  }
  ClearTopList();
  MonoBehaviour.print(url);
  WWW www = new WWW(url);
  yield return www;
  MonoBehaviour.print(www.text);
  string[] split = www.text.Split(new char[]{'\n'});
  int tmpCount = 0;
  UILabel lblPositions1 = GameObject.Find("lblpositions1").GetComponent("UILabel") as UILabel;
  Transform lblPositions1Transform = GameObject.Find("lblpositions1").transform;
  UILabel lblName1 = GameObject.Find("lblName1").GetComponent("UILabel") as UILabel;
  Transform lblName1Transform = GameObject.Find("lblName1").transform;
  UILabel lblscores1 = GameObject.Find("lblscores1").GetComponent("UILabel") as UILabel;
  Transform lblscores1Transform = GameObject.Find("lblscores1").transform;
  lblName1.text = string.Empty;
  lblscores1.text = string.Empty;
  lblName1Transform.localScale = new Vector3(0.1321601f, 0.1321601f, 0.1321601f);
  lblscores1Transform.localScale = new Vector3(0.1321023f, 0.1321023f, 0.1321023f);
  lblPositions1Transform.localScale = new Vector3(0.1321023f, 0.1321023f, 0.1321023f);
  foreach (string line in split) {
    // Stops at the first empty line, so a trailing newline ends the loop.
    if (line == string.Empty) {
      break;
    }
    if (tmpCount > 19) {
      break;
    }
    if (tmpCount % 2 == 0) {
      lblName1.text = lblName1.text + (FixString(line) + "\n");
      // Positions come from the name line index with integer division: (0 + 3) / 2 = 1, (2 + 3) /
      // 2 = 2, up to (18 + 3) / 2 = 10.
      lblPositions1.text = lblPositions1.text + (((tmpCount + 3) / 2).ToString() + ".\n");
    }
    if (tmpCount % 2 == 1) {
      lblscores1.text = lblscores1.text + (line + "\n");
      yield return new WaitForSeconds(0.1f);
    }
    ++tmpCount;
  }
  // A 21st reply line (index 20) is appended as the account's own position below the list, and the
  // account's name and local best follow in the other columns.
  if (split.Length > 20) {
    lblPositions1.text = lblPositions1.text + ("\n" + split[20] + ".");
  }
  if (PlayerPrefs.GetInt("Facebooked") == 0) {
    lblName1.text = lblName1.text + ("\n" + FixString(PlayerPrefs.GetString("GuestName")));
    if (Mode == 1) {
      lblscores1.text = lblscores1.text + ("\n" + PlayerPrefs.GetInt("GuestNormalScore"));
    }
    if (Mode == 2) {
      lblscores1.text = lblscores1.text + ("\n" + PlayerPrefs.GetInt("GuestSprintScore"));
    }
  }
  else {
    lblName1.text = lblName1.text + ("\n" + FixString(PlayerPrefs.GetString("FacebookName")));
    if (Mode == 1) {
      lblscores1.text = lblscores1.text + ("\n" + PlayerPrefs.GetInt("FacebookNormalScore"));
    }
    if (Mode == 2) {
      lblscores1.text = lblscores1.text + ("\n" + PlayerPrefs.GetInt("FacebookSprintScore"));
    }
  }
  TopListModeButton.isEnabled = true;
}


/// <summary>
/// Hides the ProfilePicture texture. For a Facebook account, it downloads the public 200x200
/// picture and shows it; for a guest it stops early and the texture stays hidden.
/// </summary>
public virtual IEnumerator LoadFacebookProfilePicture() {
  UITexture FacebookTexture = GameObject.Find("ProfilePicture").GetComponent("UITexture") as UITexture;
  FacebookTexture.enabled = false;
  string url = null;
  if (PlayerPrefs.GetInt("Facebooked") == 1) {
    url = "https://graph.facebook.com/" + PlayerPrefs.GetString("FacebookID") + "/picture?width=200&height=200";
  }
  else {
    yield break;
  }
  WWW www = new WWW(url);
  yield return www;
  FacebookTexture.mainTexture = www.texture;
  FacebookTexture.enabled = true;
}


/// <summary>
/// Maps č, ć, Č, Ć, š, Š, ž, Ž, đ and Đ to the plain capitals C, S, Z and D, so lowercase ones also
/// become capitals; "žaba" becomes "Zaba".
/// </summary>
public virtual string FixString(string inString) {
  inString = inString.Replace("č", "C");
  inString = inString.Replace("ć", "C");
  inString = inString.Replace("Č", "C");
  inString = inString.Replace("Ć", "C");
  inString = inString.Replace("š", "S");
  inString = inString.Replace("Š", "S");
  inString = inString.Replace("ž", "Z");
  inString = inString.Replace("Ž", "Z");
  inString = inString.Replace("đ", "D");
  inString = inString.Replace("Đ", "D");
  return inString;
}


/// <summary>
/// Raises the effects volume by 0.1 up to 1 and saves it; 0.95 becomes 1.05 and is clamped to 1.
/// SetStartVolumes then reapplies it to the sliders and sources.
/// </summary>
public virtual void SoundUp() {
  float soundVol = PlayerPrefs.GetFloat("SoundFX");
  soundVol += 0.1f;
  if (soundVol >= 1) {
    soundVol = 1;
  }
  PlayerPrefs.SetFloat("SoundFX", soundVol);
  PlayerPrefs.Save();
  SoundFXPB.value = soundVol;
  SoundFXPB2.value = soundVol;
  SetStartVolumes();
}


/// <summary>
/// Lowers the effects volume by 0.1 down to 0; 0.05 becomes -0.05 and is clamped to 0.
/// </summary>
public virtual void SoundDown() {
  float soundVol = PlayerPrefs.GetFloat("SoundFX");
  soundVol -= 0.1f;
  if (soundVol <= 0) {
    soundVol = 0;
  }
  PlayerPrefs.SetFloat("SoundFX", soundVol);
  PlayerPrefs.Save();
  SoundFXPB.value = soundVol;
  SoundFXPB2.value = soundVol;
  SetStartVolumes();
}


/// <summary>
/// Same step and clamp as SoundUp, applied to the music volume.
/// </summary>
public virtual void MusicUp() {
  float musicVol = PlayerPrefs.GetFloat("MusicFX");
  musicVol += 0.1f;
  if (musicVol >= 1) {
    musicVol = 1;
  }
  PlayerPrefs.SetFloat("MusicFX", musicVol);
  PlayerPrefs.Save();
  MusicFXPB.value = musicVol;
  MusicFXPB2.value = musicVol;
  SetStartVolumes();
}


/// <summary>
/// Same step and clamp as SoundDown, applied to the music volume.
/// </summary>
public virtual void MusicDown() {
  float musicVol = PlayerPrefs.GetFloat("MusicFX");
  musicVol -= 0.1f;
  if (musicVol <= 0) {
    musicVol = 0;
  }
  PlayerPrefs.SetFloat("MusicFX", musicVol);
  PlayerPrefs.Save();
  MusicFXPB.value = musicVol;
  MusicFXPB2.value = musicVol;
  SetStartVolumes();
}


/// <summary>
/// Defaults both volumes to 1 when none is saved, mirrors them onto both slider pairs and sets most
/// sound sources. Background music runs at half volume while GameRunning is true.
/// </summary>
public virtual void SetStartVolumes() {
  if (!PlayerPrefs.HasKey("SoundFX")) {
    PlayerPrefs.SetFloat("SoundFX", 1);
  }
  if (!PlayerPrefs.HasKey("MusicFX")) {
    PlayerPrefs.SetFloat("MusicFX", 1);
  }
  PlayerPrefs.Save();
  SoundFXPB.value = PlayerPrefs.GetFloat("SoundFX");
  MusicFXPB.value = PlayerPrefs.GetFloat("MusicFX");
  SoundFXPB2.value = PlayerPrefs.GetFloat("SoundFX");
  MusicFXPB2.value = PlayerPrefs.GetFloat("MusicFX");
  Sound_Correct.volume = PlayerPrefs.GetFloat("SoundFX");
  Sound_Wrong.volume = PlayerPrefs.GetFloat("SoundFX");
  if (GameRunning) {
    Sound_Background.volume = PlayerPrefs.GetFloat("MusicFX") / 2;
  }
  else {
    Sound_Background.volume = PlayerPrefs.GetFloat("MusicFX");
  }
  Sound_ReadySetGo.volume = PlayerPrefs.GetFloat("SoundFX");
  Sound_PersonalBest.volume = PlayerPrefs.GetFloat("SoundFX");
  Sound_GameOver.volume = PlayerPrefs.GetFloat("SoundFX");
  Sound_GameOver_Duel.volume = PlayerPrefs.GetFloat("SoundFX");
  Sound_BombExplode.volume = PlayerPrefs.GetFloat("SoundFX");
}


/// <summary>
/// Only Facebook accounts are logged out of the plugin; the Facebooked flag keeps its stored value.
/// </summary>
public virtual void LogoutAction() {
  if (PlayerPrefs.GetInt("Facebooked") == 1) {
    FacebookAndroid.logout();
  }
}


/// <summary>
/// PlayerSide 1 puts the answer buttons on the left; ButtonsHandler reads it every frame.
/// </summary>
public virtual void HandLeft() {
  PlayerPrefs.SetInt("PlayerSide", 1);
  PlayerPrefs.Save();
}


/// <summary>
/// PlayerSide 0 puts the answer buttons on the right, the same layout shown when the key is unset.
/// </summary>
public virtual void HandRight() {
  PlayerPrefs.SetInt("PlayerSide", 0);
  PlayerPrefs.Save();
}


/// <summary>
/// Fetches the account's stats and keeps the larger of each server and local value. The guest ID is
/// sent in the same faceid parameter as a Facebook ID. Reply lines are normal played, sprint
/// played, normal best and sprint best; a short or non-numeric reply throws inside the try and is
/// logged. UpdatePlayer then pushes the merged values back.
/// </summary>
public virtual IEnumerator UserRetrieve() {
  string url = null;
  if (PlayerPrefs.GetInt("Facebooked") == 1) {
    url = "http://scores.example/pick_one/userretrieve.php?faceid=" + PlayerPrefs.GetString("FacebookID");
  }
  if (PlayerPrefs.GetInt("Facebooked") == 0) {
    url = "http://scores.example/pick_one/userretrieve.php?faceid=" + PlayerPrefs.GetString("GuestID");
  }
  WWW www = new WWW(url);
  yield return www;
  string[] split = www.text.Split(new char[]{'\n'});
  if (PlayerPrefs.GetInt("Facebooked") == 1) {
    try {
      if (int.Parse(split[0]) > PlayerPrefs.GetInt("FacebookNormalPlayed")) {
        PlayerPrefs.SetInt("FacebookNormalPlayed", int.Parse(split[0]));
      }
      if (int.Parse(split[1]) > PlayerPrefs.GetInt("FacebookSprintPlayed")) {
        PlayerPrefs.SetInt("FacebookSprintPlayed", int.Parse(split[1]));
      }
      if (int.Parse(split[2]) > PlayerPrefs.GetInt("FacebookNormalScore")) {
        PlayerPrefs.SetInt("FacebookNormalScore", int.Parse(split[2]));
      }
      if (int.Parse(split[3]) > PlayerPrefs.GetInt("FacebookSprintScore")) {
        PlayerPrefs.SetInt("FacebookSprintScore", int.Parse(split[3]));
      }
      PlayerPrefs.Save();
    }
    catch (Exception) {
      MonoBehaviour.print("UserRetrieve failed!");
    }
  }
  if (PlayerPrefs.GetInt("Facebooked") == 0) {
    try {
      if (int.Parse(split[0]) > PlayerPrefs.GetInt("GuestNormalPlayed")) {
        PlayerPrefs.SetInt("GuestNormalPlayed", int.Parse(split[0]));
      }
      if (int.Parse(split[1]) > PlayerPrefs.GetInt("GuestSprintPlayed")) {
        PlayerPrefs.SetInt("GuestSprintPlayed", int.Parse(split[1]));
      }
      if (int.Parse(split[2]) > PlayerPrefs.GetInt("GuestNormalScore")) {
        PlayerPrefs.SetInt("GuestNormalScore", int.Parse(split[2]));
      }
      if (int.Parse(split[3]) > PlayerPrefs.GetInt("GuestSprintScore")) {
        PlayerPrefs.SetInt("GuestSprintScore", int.Parse(split[3]));
      }
      PlayerPrefs.Save();
    }
    catch (Exception) {
      MonoBehaviour.print("UserRetrieve failed!");
    }
  }
  StartCoroutine_Auto(UpdatePlayer());
}


/// <summary>
/// Entry to play: players with no TutorialShown key get the tutorial with the title hidden; others
/// go to mode selection.
/// </summary>
public virtual void CheckTutorial() {
  if (!PlayerPrefs.HasKey("TutorialShown")) {
    ShowTutorial();
    StartCoroutine_Auto(KillTitle());
  }
  else {
    ShowDifficulty();
  }
}


/// <summary>
/// Toggles the TutorialShown key on each call, so the tutorial's do-not-show choice can be switched
/// back; nothing is saved explicitly here.
/// </summary>
public virtual void TutorialDoNotShow() {
  if (!PlayerPrefs.HasKey("TutorialShown")) {
    PlayerPrefs.SetInt("TutorialShown", 1);
  }
  else {
    PlayerPrefs.DeleteKey("TutorialShown");
  }
}


/// <summary>
/// Reports a session start to the server's analytics script, with the account's display name,
/// device model and resolution.
/// </summary>
public virtual IEnumerator GAStart() {
  WWWForm form = new WWWForm();
  if (PlayerPrefs.GetInt("Facebooked") == 0) {
    form.AddField("user", PlayerPrefs.GetString("GuestName"));
  }
  else {
    form.AddField("user", PlayerPrefs.GetString("FacebookName"));
  }
  form.AddField("platform", SystemInfo.deviceModel);
  form.AddField("resolution", Screen.width.ToString() + "x" + Screen.height.ToString());
  string url = "http://scores.example/pick_one/google_analytics/ga.php";
  WWW www = new WWW(url, form);
  yield return www;
  MonoBehaviour.print(www.text);
}


/// <summary>
/// Posts one analytics event. ShowGameOver passes the mode as the category, the user name as the
/// action and the score as the value.
/// </summary>
public virtual IEnumerator GAEvent(string category, string action, string value) {
  WWWForm form = new WWWForm();
  form.AddField("category", category);
  form.AddField("action", action);
  form.AddField("value", value);
  string url = "http://scores.example/pick_one/google_analytics/event.php";
  WWW www = new WWW(url, form);
  MonoBehaviour.print(url);
  yield return www;
  MonoBehaviour.print(www.text);
}


/// <summary>
/// Called from Update every frame. PlayerSide 0, also the result when the key is unset, shows the
/// right-hand Odd and Even buttons, 1 shows the left-hand ones, and any other value leaves them as
/// they are.
/// </summary>
public virtual void ButtonsHandler() {
  if (PlayerPrefs.GetInt("PlayerSide") == 0) {
    OddButton.gameObject.SetActive(true);
    OddButtonLeft.gameObject.SetActive(false);
    EvenButton.gameObject.SetActive(true);
    EvenButtonLeft.gameObject.SetActive(false);
  }
  if (PlayerPrefs.GetInt("PlayerSide") == 1) {
    OddButton.gameObject.SetActive(false);
    OddButtonLeft.gameObject.SetActive(true);
    EvenButton.gameObject.SetActive(false);
    EvenButtonLeft.gameObject.SetActive(true);
  }
}


/// <summary>
/// Counts calls after a 2-second delay. The counter goes 1 to 5, and at 5 it resets to 0 and logs a
/// rating request, so that happens on every fifth call.
/// </summary>
public virtual IEnumerator RateApp() {
  yield return new WaitForSeconds(2);
  if (PlayerPrefs.HasKey("RatingCounter")) {
    PlayerPrefs.SetInt("RatingCounter", PlayerPrefs.GetInt("RatingCounter") + 1);
    PlayerPrefs.Save();
  }
  else {
    PlayerPrefs.SetInt("RatingCounter", 1);
    PlayerPrefs.Save();
  }
  if (PlayerPrefs.GetInt("RatingCounter") >= 5) {
    PlayerPrefs.SetInt("RatingCounter", 0);
    PlayerPrefs.Save();
    MonoBehaviour.print("Ratings request");
  }
}


/// <summary>
/// Logs the attempt and starts the in-app purchase of the duel unlock; CheckDual looks for a
/// DualUnlocked key to decide whether to offer it again.
/// </summary>
public virtual void BuyDual() {
  Analytics.gua.sendEventHit("Duel Mode Purchase Attempt", "Duel Mode Purchase Attempt Android", string.Empty, 0);
  IABAndroid.purchaseProduct("pickone_duel_activate");
}


public virtual void CheckDual() {
  if (!PlayerPrefs.HasKey("DualUnlocked")) {
    ShowDualBuy();
  }
  else {
    ShowCountdown();
  }
}


/// <summary>
/// Leaves a game from the options menu by hiding the play layout for the current mode and clearing
/// every round's objects.
/// </summary>
public virtual void KillGamePlayGameOptions() {
  if (GameType == 3) {
    StartCoroutine_Auto(KillDual());
  }
  else {
    StartCoroutine_Auto(KillGamePlay());
  }
  RemoveAllObjects();
}


/// <summary>
/// Sets the opposite state at once and the requested one after the delay. With value true, the
/// button is locked for 0.3 seconds while a screen enters, so taps during the entry animation are
/// ignored.
/// </summary>
public virtual IEnumerator ButtonDelayedEnabler(UIButton Button, float delay, bool value) {
  Button.isEnabled = !value;
  yield return new WaitForSeconds(delay);
  Button.isEnabled = value;
}


public virtual void PauseButtonsEnabler(bool state) {
  foreach (UIButton i in PauseButtons) {
    i.isEnabled = state;
  }
}


/// <summary>
/// Fetches the post template and stores the first five reply lines as message, link, link name,
/// image and caption. More than five lines are required, so a five-line reply with no trailing
/// newline is skipped and the keys stay deleted.
/// </summary>
public virtual IEnumerator RetrieveFacebookPostData() {
  string url = "http://scores.example/pick_one/facebook_post.txt";
  WWW www = new WWW(url);
  yield return www;
  string[] split = www.text.Split(new char[]{'\n'});
  if (split.Length > 5) {
    PlayerPrefs.SetString("FacebookPostMessage", split[0]);
    PlayerPrefs.SetString("FacebookPostLink", split[1]);
    PlayerPrefs.SetString("FacebookPostLinkName", split[2]);
    PlayerPrefs.SetString("FacebookPostLinkImage", split[3]);
    PlayerPrefs.SetString("FacebookPostCaption", split[4]);
    PlayerPrefs.Save();
  }
}


/// <summary>
/// Shows n/a while the rating request for this score and mode runs, then shows the reply text as
/// received.
/// </summary>
public virtual IEnumerator GetScoreRating() {
  ScoreRatingLabel.text = "n/a";
  WWWForm form = new WWWForm();
  form.AddField("score", (int) Points);
  form.AddField("type", GameType);
  string url = "http://scores.example/pick_one/score_rating.php";
  WWW www = new WWW(url, form);
  yield return www;
  MonoBehaviour.print(www.text);
  ScoreRatingLabel.text = www.text;
}
}
