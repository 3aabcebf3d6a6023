using System.Collections.Generic;
using UnityEngine;
using static SceneTools;

/// <summary>
/// The "Creation_Patterns" scene: the UI root and its camera, the level backgrounds, GameManager
/// with one small card pattern per level, the card prefab, the Undo, Googles and Broom boosters and
/// the booster list, Score, PauseButton, FadeScreen and SceneManager.
/// </summary>
public static class GameScene
{
	/// <summary>
	/// One socket of a pattern: position, depth, the sockets it covers (freed once every socket
	/// covering them is played), and the flags CardSocket carries.
	/// </summary>
	class SocketDef
	{
		public float x, y;
		public int depth;
		public int[] covers = new int[0];
		public bool locked, twisted, padlock, padlocked;
	}

	public static void Build()
	{
		// Built inactive and shown at the end, so every component wakes with its fields set.
		GameObject rootGo = SceneTools.UIRootWithCamera("UI Root", true);
		Camera cam = rootGo.GetComponentInChildren<Camera>(true);
		cam.orthographicSize = 1f;

		// Backgrounds: GameManager shows the one of the level.
		GameObject backgrounds = Child(rootGo, "Backgrounds");
		UITexture[] bgs = new UITexture[3];
		for (int i = 0; i < 3; i++)
		{
			bgs[i] = Child(backgrounds, "bg_Level" + (i + 1)).AddComponent<UITexture>();
			bgs[i].mainTexture = new Texture2D(2, 2) { name = "bg_level" + (i + 1) };
			bgs[i].width = 1536;
			bgs[i].height = 2048;
			bgs[i].depth = -10;
		}

		GameObject atlas = Host.CreatePrefab("GameAtlas");
		UIAtlas gameAtlas = atlas.AddComponent<UIAtlas>();

		GameObject cardPrefab = BuildCardPrefab();

		// Score: five score digits and the combo ("x" and two digits); the digits that pulse carry a
		// TweenScale.
		GameObject scoreGo = Child(rootGo, "Score", 400, 900);
		Score score = scoreGo.AddComponent<Score>();
		score.scoreSprites = new UISprite[5];
		for (int i = 0; i < 5; i++)
			score.scoreSprites[i] = DigitSprite(scoreGo, "ScoreDigit" + i, 200 - i * 60, 0, "Font_score__0009_0");
		score.comboSprites = new UISprite[3];
		for (int i = 0; i < 3; i++)
			score.comboSprites[i] = DigitSprite(scoreGo, "ComboDigit" + i, 200 - i * 50, -90, i == 2 ? "Font_combo__0010_x" : "Font_combo__0009_0");

		// The booster list: SIBoosterListUI builds a button for each booster GameManager adds.
		GameObject listGo = Child(rootGo, "BoosterListUI", -620, -200);
		listGo.AddComponent<UIWidget>();
		SIBoosterListUI boosterList = listGo.AddComponent<SIBoosterListUI>();
		boosterList.ListItemWidth = 140;
		boosterList.ListItemHeight = 140;
		boosterList.ListItemSpacing = 20;

		UndoBooster undo = Booster<UndoBooster>("Undo", gameAtlas);
		undo.m_uses = 3;
		GooglesBooster googles = Booster<GooglesBooster>("Googles", gameAtlas);
		googles.m_passive = true;

		GameObject gmGo = Child(rootGo, "GameManager");
		GameManager gm = gmGo.AddComponent<GameManager>();
		gm.cameraToResize = cam;
		gm.bg_Level1 = bgs[0];
		gm.bg_Level2 = bgs[1];
		gm.bg_Level3 = bgs[2];
		gm.undoLimit = 4;
		gm.bonusRefLimit = 5;
		gm.AvailableBoosters = new List<GameObject> { undo.gameObject, googles.gameObject, Booster<BroomBooster>("Broom", gameAtlas).gameObject };
		gm.BoostersListUI = boosterList;
		gm.patterns_LVL1 = new[] { BuildPattern("Pattern_Level1", cardPrefab, false, new[]
		{
			// Four free cards in front, two face-down cards behind them.
			new SocketDef { x = -330, y = 0, depth = 4, covers = new[] { 4 } },
			new SocketDef { x = -110, y = 0, depth = 4, covers = new[] { 4 } },
			new SocketDef { x = 110, y = 0, depth = 4, covers = new[] { 5 } },
			new SocketDef { x = 330, y = 0, depth = 4, covers = new[] { 5 } },
			new SocketDef { x = -220, y = 200, depth = 2, locked = true, twisted = true },
			new SocketDef { x = 220, y = 200, depth = 2, locked = true, twisted = true },
		}) };
		gm.patterns_LVL2 = new[] { BuildPattern("Pattern_Level2", cardPrefab, false, new[]
		{
			// As level 1, with a padlock card in front that opens the padlocked card on top.
			new SocketDef { x = -330, y = 0, depth = 4, covers = new[] { 4 } },
			new SocketDef { x = -110, y = 0, depth = 4, covers = new[] { 4 } },
			new SocketDef { x = 110, y = 0, depth = 4, covers = new[] { 5 } },
			new SocketDef { x = 330, y = 0, depth = 4, covers = new[] { 5 }, padlock = true },
			new SocketDef { x = -220, y = 200, depth = 2, locked = true, twisted = true },
			new SocketDef { x = 220, y = 200, depth = 2, locked = true, twisted = true },
			new SocketDef { x = 0, y = 400, depth = 1, padlocked = true },
		}) };
		gm.patterns_LVL3 = new[] { BuildPattern("Pattern_Level3", cardPrefab, true, new[]
		{
			// A pyramid: four in front (one padlock), three face down, one padlocked on top.
			new SocketDef { x = -330, y = 0, depth = 6, covers = new[] { 4 } },
			new SocketDef { x = -110, y = 0, depth = 6, covers = new[] { 4, 5 } },
			new SocketDef { x = 110, y = 0, depth = 6, covers = new[] { 5, 6 } },
			new SocketDef { x = 330, y = 0, depth = 6, covers = new[] { 6 }, padlock = true },
			new SocketDef { x = -220, y = 200, depth = 4, covers = new[] { 7 }, locked = true, twisted = true },
			new SocketDef { x = 0, y = 200, depth = 4, covers = new[] { 7 }, locked = true, twisted = true },
			new SocketDef { x = 220, y = 200, depth = 4, covers = new[] { 7 }, locked = true, twisted = true },
			new SocketDef { x = 0, y = 400, depth = 2, locked = true, padlocked = true },
		}) };
		gm.patternsPrefabs = new[] { gm.patterns_LVL1[0], gm.patterns_LVL2[0], gm.patterns_LVL3[0] };

		GameObject pauseGo = Child(rootGo, "PauseButton", -620, 900);
		UISprite pauseSprite = pauseGo.AddComponent<UISprite>();
		pauseSprite.spriteName = "Btn_Pause";
		pauseSprite.width = 120;
		pauseSprite.height = 120;
		pauseSprite.depth = 20;
		pauseGo.AddComponent<BoxCollider>();
		PauseButton pause = pauseGo.AddComponent<PauseButton>();
		pauseGo.AddComponent<UIButton>().onClick.Add(new EventDelegate(pause, "Pause"));

		// FadeScreen: a black screen with its two colour tweens, to black then back.
		GameObject fadeGo = Child(rootGo, "FadeScreen");
		UISprite black = fadeGo.AddComponent<UISprite>();
		black.spriteName = "Black";
		black.width = 1536;
		black.height = 2048;
		black.depth = 100;
		black.color = new Color(0, 0, 0, 0);
		TweenColor toBlack = fadeGo.AddComponent<TweenColor>();
		toBlack.from = new Color(0, 0, 0, 0);
		toBlack.to = Color.black;
		toBlack.duration = 0.5f;
		toBlack.enabled = false;
		TweenColor fromBlack = fadeGo.AddComponent<TweenColor>();
		fromBlack.from = Color.black;
		fromBlack.to = new Color(0, 0, 0, 0);
		fromBlack.duration = 0.5f;
		fromBlack.enabled = false;
		fadeGo.AddComponent<FadeScreen>();

		Child(rootGo, "SceneManager").AddComponent<SceneManager>();
		SceneTools.Show(rootGo);
	}

	/// <summary>
	/// The card: its sprite (face or back), collider, the position / rotation / alpha tweens its
	/// animations chain through (the fade ends by destroying the card), and the overlay sprites.
	/// </summary>
	static GameObject BuildCardPrefab()
	{
		GameObject go = Host.CreatePrefab("Card");
		UISprite sprite = go.AddComponent<UISprite>();
		sprite.spriteName = "cardBack";
		sprite.width = 180;
		sprite.height = 250;
		go.AddComponent<BoxCollider>();
		TweenPosition tp = go.AddComponent<TweenPosition>();
		tp.duration = 0.6f;
		tp.enabled = false;
		TweenRotation tr = go.AddComponent<TweenRotation>();
		tr.duration = 0.3f;
		tr.enabled = false;
		TweenAlpha ta = go.AddComponent<TweenAlpha>();
		ta.from = 1f;
		ta.to = 0f;
		ta.duration = 0.3f;
		ta.enabled = false;
		Card card = go.AddComponent<Card>();
		ta.onFinished.Add(new EventDelegate(card, "DestroyThisCard"));

		card.jailSprite = Overlay(go, "Jail", "Liana_00", true);
		card.padlockSprite = Overlay(go, "Padlock", "Padlock", false);
		card.padlockedSprite = Overlay(go, "Padlocked", "Chains_00", true);
		card.dynamiteSprite = Overlay(go, "Dynamite", "Dynamite_00", true);
		card.dynamiteSprite.enabled = true;
		card.dynamiteSprite.gameObject.SetActive(false);
		card.treasureAnimation = Child(go, "Treasure").AddComponent<ParticleSystem>();
		card.treasureAnimation.playOnAwake = false;
		card.treasureAnimation.loop = false;
		card.treasureAnimation.duration = 1f;
		return go;
	}

	/// <summary>
	/// A card overlay, hidden until Card.SpriteControl shows it; the animated ones play a few frames
	/// once when the card starts them.
	/// </summary>
	static UISprite Overlay(GameObject card, string name, string spriteName, bool animated)
	{
		GameObject go = Child(card, name);
		UISprite sprite = go.AddComponent<UISprite>();
		sprite.spriteName = spriteName;
		sprite.width = 180;
		sprite.height = 250;
		sprite.enabled = false;
		if (animated)
		{
			UISpriteAnimation anim = go.AddComponent<UISpriteAnimation>();
			anim.namePrefix = spriteName.Substring(0, spriteName.Length - 2);
			anim.framesPerSecond = 20;
			anim.frames = 8;
			anim.loop = false;
			anim.enabled = false;
		}
		return sprite;
	}

	/// <summary>
	/// A pattern template: its sockets with their trigger links, the packet (with the count of its
	/// cards), the reference socket, the bonus reference socket (shown by the goggles), the get-ready
	/// and end panels, the machete slash and, where parrot cards are dealt, the flying parrot.
	/// </summary>
	static Pattern BuildPattern(string name, GameObject cardPrefab, bool withParrot, SocketDef[] defs)
	{
		GameObject go = Host.CreatePrefab(name);
		Pattern pattern = go.AddComponent<Pattern>();
		pattern.cardPrefab = cardPrefab;

		CardSocket[] sockets = new CardSocket[defs.Length];
		for (int i = 0; i < defs.Length; i++)
		{
			GameObject s = Child(go, "Socket" + i, defs[i].x, defs[i].y);
			UISprite place = s.AddComponent<UISprite>();
			place.depth = defs[i].depth;
			place.enabled = false;
			sockets[i] = s.AddComponent<CardSocket>();
			sockets[i].locked = defs[i].locked;
			sockets[i].twisted = defs[i].twisted;
			sockets[i].isPadlock = defs[i].padlock;
			sockets[i].isPadlocked = defs[i].padlocked;
		}
		for (int i = 0; i < defs.Length; i++)
			sockets[i].triggerFor = System.Array.ConvertAll(defs[i].covers, c => sockets[c]);
		pattern.cardSockets = sockets;

		pattern.packet = Socket(go, "Packet", -250, -600);
		pattern.numberCardsLabel = Label(pattern.packet.gameObject, "CardsInPacket", "53");
		pattern.referenceCard = Socket(go, "Reference", 150, -600);

		pattern.referenceCardBonus = Socket(go, "BonusReference", 450, -600);
		pattern.numberBonusReferenceLabel = Label(pattern.referenceCardBonus.gameObject, "BonusReferenceLeft", "5");
		UISprite locker = Child(pattern.referenceCardBonus.gameObject, "Locker").AddComponent<UISprite>();
		locker.spriteName = "Locker";
		locker.depth = 30;
		locker.enabled = false;
		pattern.referenceCardBonus.lockerForReference = locker;
		pattern.referenceCardBonus.gameObject.SetActive(false);

		pattern.m_GetReadyPanel = Child(go, "GetReadyPanel", 0, 600);
		Label(pattern.m_GetReadyPanel, "GetReady", "Get ready!");
		pattern.m_GetReadyPanel.SetActive(false);

		pattern.endPanel = Child(go, "EndPanel", 0, 600);
		pattern.scoreLabel = Label(pattern.endPanel, "EndScore", string.Empty);
		pattern.endPanel.SetActive(false);

		GameObject slash = Child(go, "MacheteSlash");
		pattern.macheteSlash = slash.AddComponent<UISprite>();
		pattern.macheteSlash.spriteName = "Slash_00";
		pattern.macheteSlash.depth = 40;
		pattern.macheteSlash.enabled = false;
		UISpriteAnimation slashAnim = slash.AddComponent<UISpriteAnimation>();
		slashAnim.namePrefix = "Slash_";
		slashAnim.frames = 8;
		slashAnim.loop = false;
		slashAnim.enabled = false;

		if (withParrot)
		{
			GameObject parrot = Child(go, "FlyingParrot", -2500, 0);
			pattern.flyingParrot = parrot.AddComponent<UISprite>();
			pattern.flyingParrot.spriteName = "Parrot";
			pattern.flyingParrot.depth = 40;
			TweenPosition fly = parrot.AddComponent<TweenPosition>();
			fly.duration = 1.5f;
			fly.enabled = false;
		}
		return pattern;
	}

	/// <summary>
	/// A booster template of that type, with its blank placeholder icon "Booster_" + type.
	/// </summary>
	static T Booster<T>(string type, UIAtlas atlas) where T : CasualUtilities.Booster
	{
		T booster = Host.CreatePrefab(type + "Booster").AddComponent<T>();
		booster.m_type = type;
		booster.m_iconName = "Booster_" + type;
		booster.m_atlas = atlas;
		return booster;
	}

	static CardSocket Socket(GameObject parent, string name, float x, float y)
	{
		return Child(parent, name, x, y).AddComponent<CardSocket>();
	}

	static UISprite DigitSprite(GameObject parent, string name, float x, float y, string spriteName)
	{
		GameObject go = Child(parent, name, x, y);
		UISprite sprite = go.AddComponent<UISprite>();
		sprite.spriteName = spriteName;
		sprite.width = 50;
		sprite.height = 70;
		sprite.depth = 20;
		TweenScale ts = go.AddComponent<TweenScale>();
		ts.enabled = false;
		return sprite;
	}
}
