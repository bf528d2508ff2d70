using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds in code the game's scene, as the engine loads it from the scene file: the GameManager
/// with every field that its code uses, the screens, the HUD and the tiles.
/// </summary>
public static class Scene
{
	public static GameManager Build()
	{
		// Marks every earlier object destroyed and clears coroutines, pending Invokes, pending
		// Destroys and the clock, so after a rebuild GameObject.Find and FindAll return no old
		// object.
		Engine.NewScene();
		GameManager gm = new GameObject("GameManager").AddComponent<GameManager>();
		gm.GM = gm;
		foreach (FieldInfo screen in Fields<GameObject[]>())
			screen.SetValue(gm, Panel(screen.Name));
		// The tutorial's later pages are saved hidden in the scene; Start hides the other screens.
		gm.Tutorial2GO[0].SetActive(false);
		gm.Tutorial3GO[0].SetActive(false);

		Transform play = gm.GamePlayGO[0].transform, dual = gm.DualGO[0].transform;
		gm.OddButton = Add<UIButton>("OddButton", play);
		gm.EvenButton = Add<UIButton>("EvenButton", play);
		gm.OddButtonLeft = Add<UIButton>("OddButtonLeft", play);
		gm.EvenButtonLeft = Add<UIButton>("EvenButtonLeft", play);
		gm.OddButton1 = Add<UIButton>("OddButton1", dual);
		gm.EvenButton1 = Add<UIButton>("EvenButton1", dual);
		gm.OddButton2 = Add<UIButton>("OddButton2", dual);
		gm.EvenButton2 = Add<UIButton>("EvenButton2", dual);
		gm.PauseButtons = new[] { Add<UIButton>("PauseButton", play), Add<UIButton>("PauseButton1", dual) };
		gm.EditNameButton = Add<UIButton>("EditNameButton", gm.MainMenuGO[0].transform).gameObject;
		gm.FaceButton = Add<UIButton>("FaceButton", gm.GuestorFaceGO[0].transform);
		gm.GuestButton = Add<UIButton>("GuestButton", gm.GuestorFaceGO[0].transform);
		gm.TopListModeButton = Add<UIButton>("TopListModeButton", gm.TopListGO[0].transform);
		gm.SoundFXPB = Add<UISlider>("SoundFXPB", gm.OptionsGO[0].transform);
		gm.MusicFXPB = Add<UISlider>("MusicFXPB", gm.OptionsGO[0].transform);
		gm.SoundFXPB2 = Add<UISlider>("SoundFXPB2", gm.GameOptionsGO[0].transform);
		gm.MusicFXPB2 = Add<UISlider>("MusicFXPB2", gm.GameOptionsGO[0].transform);
		foreach (FieldInfo sound in Fields<AudioSource>())
			sound.SetValue(gm, Add<AudioSource>(sound.Name, null));
		gm.ScoreRatingLabel = Label("ScoreRatingLabel", gm.GameOverGO[0].transform, "");
		gm.TopListModeLabel = Label("TopListModeLabel", gm.TopListGO[0].transform, "");
		gm.TopListModeLabel2 = Label("TopListModeLabel2", gm.TopListGO[0].transform, "");
		Label("lblName1", gm.TopListGO[0].transform, "");
		Label("lblscores1", gm.TopListGO[0].transform, "");
		Label("lblpositions1", gm.TopListGO[0].transform, "");
		// Session's type command finds this object by name and sets the text of its UILabel.
		Label("EnterNameLabel", gm.EnterNameGO[0].transform, "You can type here");
		Add<UITexture>("ProfilePicture", gm.ProfileGO[0].transform);

		// A helper whose field name starts with Correct shows RIGHT, one starting with Wrong shows
		// WRONG, and any other starts with empty text.
		foreach (FieldInfo helper in Fields<TweenHelper>())
			helper.SetValue(gm, Helper(helper.Name, helper.Name.StartsWith("Correct") ? "RIGHT" : helper.Name.StartsWith("Wrong") ? "WRONG" : ""));

		// Four life markers for the single game under the play screen and four for each duel
		// player under the duel screen, named Life0 to Life3, Life1_0 to Life1_3 and Life2_0 to
		// Life2_3.
		gm.LivesTransforms = Enumerable.Range(0, 4).Select(i => Add<Transform>("Life" + i, play)).ToArray();
		gm.LivesTransforms1 = Enumerable.Range(0, 4).Select(i => Add<Transform>("Life1_" + i, dual)).ToArray();
		gm.LivesTransforms2 = Enumerable.Range(0, 4).Select(i => Add<Transform>("Life2_" + i, dual)).ToArray();

		gm.ComboLevels = new[] { 1, 2, 3, 4, 5, 6, 8 };
		gm.ComboLevelsSprint = new[] { 1, 2, 3, 3, 4, 5, 6 };
		// Round r of 0 to 99 is worth 100 + 10r, so round 0 gives 100 and round 99 gives 1090; the
		// 34 sprint entries run from 150 to 150 + 20·33 = 810.
		gm.PointsPerRound = Enumerable.Range(0, 100).Select(r => 100f + 10 * r).ToArray();
		gm.PointsPerRoundSprint = Enumerable.Range(0, 34).Select(r => 150f + 20 * r).ToArray();
		// Integer division pairs the entries: n = 0 and 1 give 3, n = 2 and 3 give 4, up to n = 23
		// giving 3 + 11 = 14.
		gm.PointsTimePerRound = Enumerable.Range(0, 24).Select(n => 3 + n / 2).ToArray();

		// Player 0 is the single game; duel players 1 and 2 share the duel screen, and their
		// suffixes keep names apart, as in Points1 and Points2.
		Hud(gm, play, 0, "");
		Hud(gm, dual, 1, "1");
		Hud(gm, dual, 2, "2");
		RoundLabel round = Add<RoundLabel>("RoundLabel", play);
		round.GameManager = gm;
		round.UILabel = Label(round, "");
		foreach (string wl in new[] { "win", "lose" })
			for (int p = 1; p <= 2; p++) {
				DualOutcomeLabels o = Add<DualOutcomeLabels>("Player" + p + wl, gm.DualGameOverGO[0].transform);
				o.GameManager = gm;
				o.Player = p;
				o.WinOrLose = wl;
				o.UILabel = Label(o, "");
			}
		for (int p = 1; p <= 2; p++) {
			DualScoreLabels s = Add<DualScoreLabels>("DualScore" + p, gm.DualGameOverGO[0].transform);
			s.GameManager = gm;
			s.Player = p;
			s.UILabel = Label(s, "");
		}
		foreach (string line in new[] { "UserName", "NormalPlayed", "NormalScore", "SprintPlayed", "SprintScore" }) {
			FillProfile f = Add<FillProfile>("Profile" + line, gm.ProfileGO[0].transform);
			f.GameManager = gm;
			// Sets the FillProfile field named like the line, e.g. ProfileNormalScore gets
			// NormalScore = true; the name must be a public field of FillProfile, or GetField
			// returns null.
			typeof(FillProfile).GetField(line).SetValue(f, true);
			f.Label = Label(f, "");
		}
		Add<DualLockChecker>("DualLock", gm.DifficultyGO[0].transform);
		gm.DuelBuyGO[0].AddComponent<DuelModeChecker>().GameManager = gm;
		Add<RestartLevel>("RestartButton", null);
		Add<Analytics>("Analytics", null);

		Tiles(gm);
		return gm;
	}

	/// <summary>The GameManager's fields of one type: its screens, its sounds or its tween helpers.</summary>
	public static FieldInfo[] Fields<T>()
	{
		return typeof(GameManager).GetFields().Where(f => f.FieldType == typeof(T)).ToArray();
	}

	static GameObject[] Panel(string name)
	{
		GameObject panel = new GameObject(name);
		panel.AddComponent<UIButton>();
		panel.AddComponent<UITweener>();
		panel.AddComponent<UITweener>().tweenGroup = 1;
		return new[] { panel };
	}

	/// <summary>
	/// A GameObject already owns its Transform, so asking for one returns that transform rather
	/// than adding a second; the cast through Component lets it pass as T. A null parent leaves the
	/// object at the root.
	/// </summary>
	static T Add<T>(string name, Transform parent) where T : Component, new()
	{
		GameObject o = new GameObject(name);
		o.transform.parent = parent;
		return typeof(T) == typeof(Transform) ? (T)(Component)o.transform : o.AddComponent<T>();
	}

	static UILabel Label(string name, Transform parent, string text)
	{
		return Label(Add<Transform>(name, parent), text);
	}

	/// <summary>A label on the object of the script that fills it.</summary>
	static UILabel Label(Component owner, string text)
	{
		UILabel label = owner.gameObject.AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	static TweenHelper Helper(string name, string text)
	{
		TweenHelper helper = Add<TweenHelper>(name, null);
		helper.UILabel = Label(helper, text);
		return helper;
	}

	/// <summary>The round points, combo labels and combometer of the single game (0) or a duel player.</summary>
	static void Hud(GameManager gm, Transform parent, int player, string suffix)
	{
		AvailablePoints points = Add<AvailablePoints>("Points" + suffix, parent);
		points.GameManager = gm;
		points.Player = player;
		points.UILabel = Label(points, "");
		// One ComboLabels per multiplier, with the field of the same name set to true and that
		// text shown; e.g. ComboX31 for player 1 has X3 = true and reads X3.
		foreach (string x in new[] { "X2", "X3", "X4", "X6", "X10" }) {
			ComboLabels combo = Add<ComboLabels>("Combo" + x + suffix, parent);
			combo.GameManager = gm;
			combo.Player = player;
			typeof(ComboLabels).GetField(x).SetValue(combo, true);
			combo.UILabel = Label(combo, x);
		}
		Combometer meter = Add<Combometer>("Combometer" + suffix, parent);
		meter.GameManager = gm;
		meter.Player = player;
		meter.UISlider = meter.gameObject.AddComponent<UISlider>();
	}

	/// <summary>ObjectControllers 4 to 23, each with its tiles, three stage layouts and two bomb corners.</summary>
	static void Tiles(GameManager gm)
	{
		ResizeObjectPlaceholders holders = Add<ResizeObjectPlaceholders>("ObjectPlaceholders", null);
		holders.GameManager = gm;
		holders.LocPos = new Vector3(0, -0.5f, 0);
		holders.LocScl = new Vector3(0.8f, 0.8f, 0.8f);
		UIAtlas[] atlases = Enumerable.Range(0, 6).Select(i => Add<UIAtlas>("Atlas" + i, null)).ToArray();
		Transform explosion = Add<ParticleSystem>("Explosion", null).transform;
		// One bomb and one explosion serve all controllers; both start inactive, and the explosion
		// is not a child of the bomb.
		Bomber bomb = Add<Bomber>("Bomb", null);
		bomb.UISprite = bomb.gameObject.AddComponent<UISprite>();
		bomb.Fuse = Add<ParticleSystem>("Fuse", bomb.transform);
		bomb.Explosion = explosion;
		explosion.gameObject.SetActive(false);
		bomb.gameObject.SetActive(false);
		// Indexed by tile count, so slots 0 to 3 stay null and slot n holds the controller with n
		// tiles.
		gm.ObjectControllers = new ObjectController[24];
		for (int n = 4; n < 24; n++) {
			ObjectController oc = Add<ObjectController>("Objects" + n, holders.transform);
			oc.GameManager = gm;
			oc.ThisNumber = n;
			oc.Bomb = bomb.transform;
			oc.newBomb = new Transform[3];
			oc.Bombs = new[] { Add<Transform>("BombCorner0", oc.transform), Add<Transform>("BombCorner1", oc.transform) };
			oc.Bombs[0].position = new Vector3(-3, 3, 0);
			oc.Bombs[1].position = new Vector3(3, 3, 0);
			oc.Stage1 = Stage("Stage1", oc, 0);
			oc.Stage2 = Stage("Stage2", oc, 1);
			oc.Stage3 = Stage("Stage3", oc, 2);
			// Controller n owns n tiles, Tile{n}_0 to Tile{n}_{n-1}; for example, Objects5 holds
			// Tile5_0 to Tile5_4.
			oc.Objects = new Transform[n];
			for (int i = 0; i < n; i++) {
				RandomSpritePicker tile = Add<RandomSpritePicker>("Tile" + n + "_" + i, oc.transform);
				tile.UIAtlas = atlases;
				tile.gameObject.AddComponent<UISprite>();
				tile.gameObject.AddComponent<UISpriteAnimation>();
				tile.gameObject.AddComponent<RandomForce>().GameManager = gm;
				tile.gameObject.AddComponent<Rigidbody>();
				tile.gameObject.AddComponent<Collider>();
				oc.Objects[i] = tile.transform;
			}
			gm.ObjectControllers[n] = oc;
		}
		// Skip(4) drops the null slots, which c.transform would fail on, leaving 20 controllers in
		// order 4 to 23.
		holders.Objects = gm.ObjectControllers.Skip(4).Select(c => c.transform).ToArray();
	}

	/// <summary>One stage layout: its points on a ring, turned a little further for each stage.</summary>
	static Transform[] Stage(string name, ObjectController oc, int turn)
	{
		Transform stage = Add<Transform>(name, oc.transform);
		return Enumerable.Range(0, oc.ThisNumber).Select(i => {
			DrawGizmo point = Add<DrawGizmo>(name + "Point" + i, stage);
			// Point i sits at angle 2π(i + turn/3)/n on a ring of radius 1, 2 or 3 chosen by i %
			// 3; with n = 4, Stage2 (turn 1) puts point 0 at 30° and radius 1, about (0.87, 0.5,
			// 0).
			double angle = 2 * Math.PI * (i + turn / 3.0) / oc.ThisNumber;
			point.transform.localPosition = new Vector3((float)Math.Cos(angle) * (1 + i % 3), (float)Math.Sin(angle) * (1 + i % 3), 0);
			point.GizmoSize = 0.2f;
			return point.transform;
		}).ToArray();
	}
}
