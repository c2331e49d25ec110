/*
 * Builds the game's scenes from code and drives them with text commands. Start resets the culture,
 * the engine and the static state of each type whose direct base is GFramework.Singleton<>. It
 * then registers the Loading and TapOrcs scenes and steps the engine until Gameplay.instance
 * exists. BuildTapOrcs registers enemy, fairy and effect prefabs and creates the manager objects.
 * Fill takes the place of scene wiring by creating a child object for each null public game field,
 * recursively. Execute then parses one command at a time (wait, click, call, show) and returns its
 * text, or an empty string when there is none.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Host {
	/// <summary>
	/// Fill creates children only for fields declared in this assembly, the one holding Gameplay,
	/// and Call resolves type names here as well.
	/// </summary>
	static readonly Assembly Game = typeof(Gameplay).Assembly;
	/// <summary>
	/// Length Fill gives an array field of this name, e.g. four children for mSkillBtnList; array
	/// fields not listed here stay null.
	/// </summary>
	static readonly Dictionary<string, int> ArraySizes = new Dictionary<string, int> {
		{ "mSkillBtnList", 4 }, { "mRewardUI", 5 }, { "mUsePeakTxt", 4 }, { "mDiamondIcon", 4 },
		{ "mPriceSkillTxt", 4 }, { "mTrails", 6 }, { "mSkillTxt", 4 },
	};
	/// <summary>
	/// Set by Start and handed to OnlineServiceManager when TapOrcs is built.
	/// </summary>
	static string sEventUrl;

	public static void Start(string saveFile, string eventUrl) {
		// Invariant culture makes number parsing and formatting behave the same on any machine, on
		// this thread and on threads started later.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Engine.Reset();
		// A start is a new process for the game: its plain singletons begin anew too.
		foreach (var t in Game.GetTypes())
			if (t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(GFramework.Singleton<>))
				foreach (var f in t.BaseType.GetFields(BindingFlags.NonPublic | BindingFlags.Static)) f.SetValue(null, null);
		// Program passes null here when no --save option was given.
		PlayerPrefs.FilePath = saveFile;
		sEventUrl = eventUrl;
		// Each scene is built by its callback when loaded; the Loading scene holds only a
		// LoadingManager with its fields filled.
		Engine.RegisterScene("Loading", () => Fill(Make<LoadingManager>("LoadingManager"), ""));
		Engine.RegisterScene("TapOrcs", BuildTapOrcs);
		Engine.LoadScene("Loading");
		// At most 300 steps. If Gameplay never appears the loop still ends and the message below
		// is printed anyway; one more step runs after it appears.
		for (int i = 0; !Gameplay.instance && i < 300; i++) Engine.Step();
		Engine.Step();
		Console.WriteLine("scene TapOrcs loaded");
	}

	/// <summary>
	/// Fill must run before the tabs and buttons below are reached through the fields it creates.
	/// </summary>
	static void BuildTapOrcs() {
		// Config comes first because the enemy keys are read from the background map table.
		ConfigManager.instance.Init();
		// Each distinct key in any row's comma-separated ENEMY list gets a prefab at
		// Prefabs/Enemies/key, named by title-casing the key with underscores as spaces, so
		// bu_nhin becomes Bu Nhin.
		foreach (var key in ConfigManager.instance.configBGMap.GetConfigBGMap().SelectMany(r => r.ENEMY.Split(',')).Distinct())
			Enemy(key, CultureInfo.InvariantCulture.TextInfo.ToTitleCase(key.Replace('_', ' ')));
		Enemy("coin_king", "Gold King");
		Enemy("diamon_king", "Diamond King");
		Enemy("Smauge", "Smauge");
		foreach (var key in new[] { "bat", "bi_do", "bu_nhin", "ma_cay" })
			Enemy("Halloween/" + key, CultureInfo.InvariantCulture.TextInfo.ToTitleCase(key.Replace('_', ' '))).mIsHalloweenEnemy = true;
		// Only the fairy prefab gets its fields filled; the witch gets just its treasure prefab.
		Fairy("Prefabs/Fairy/fairy", true);
		Fairy("Prefabs/Fairy/Halloween/witch", false);

		Make<Camera>("Main Camera");
		// The fairy's flight path, named Fairy_Path, has four fixed nodes at z -5.
		var path = Make<iTweenPath>("Fairy_Path");
		path.pathName = "Fairy_Path";
		path.nodes.AddRange(new[] { new Vector3(-4, 3, -5), new Vector3(0, 4, -5), new Vector3(4, 3, -5), new Vector3(6, 5, -5) });

		var gameplay = Make<Gameplay>("Gameplay");
		var canvas = Make<CanvasManager>("CanvasManager");
		var popups = Make<PopupManager>("PopupManager");

		var mc = Make<MainCharacter>("MainCharacter");
		mc.gameObject.AddComponent<Animator>();
		mc.mMCLevelUpEfx = Asset(Make<EfxLevelUp>("mMCLevelUpEfx"));
		// The fields mMCSkill1Efx to mMCSkill5Efx are set by reflection, each to its own effect
		// prefab.
		for (int i = 1; i <= 5; i++) typeof(MainCharacter).GetField("mMCSkill" + i + "Efx").SetValue(mc, Efx("mMCSkill" + i + "Efx"));
		mc.mPet = Make<PetController>("mPet", mc.transform);
		mc.mPet.gameObject.AddComponent<SkeletonAnimation>();
		// The suffixes keep the two buttons' children apart by name, e.g. mSkillBtn1 and
		// mSkillBtn2, which is what the click command matches on.
		mc.mPet.mSkillBtn1 = Fill(Make<PetSkillBtn>("mPetSkillBtn1", mc.mPet.transform), "1");
		mc.mPet.mSkillBtn2 = Fill(Make<PetSkillBtn>("mPetSkillBtn2", mc.mPet.transform), "2");
		mc.mPet.gameObject.SetActive(false);

		var enemies = Make<EnemyManager>("EnemyManager");
		enemies.mBossEfx = Efx("mBossEfx");
		// Boss death effect: a disabled child of EnemyManager whose SpineAniAutoDisable has its
		// mAnimation set to die.
		var bossDie = Make<SkeletonAnimation>("mBossDieEfx", enemies.transform);
		bossDie.gameObject.AddComponent<SpineAniAutoDisable>().mAnimation = "die";
		bossDie.gameObject.SetActive(false);
		enemies.mBossDieEfx = bossDie.gameObject;

		Make<OnlineServiceManager>("OnlineServiceManager").mEventUrl = sEventUrl;
		var halloween = Make<HalloweenManager>("HalloweenManager");
		var veteran = Make<VeteranManager>("VeteranManager");
		var sound = Make<TOSoundManager>("TOSoundManager");
		sound.gameObject.AddComponent<AudioSource>();
		var map = Make<MapManager>("MapManager");
		map.mBackground = map.gameObject.AddComponent<SpriteRenderer>();

		var diamonds = Make<DiamondSkillManager>("DiamondSkillManager");
		// Each of these gets its null public fields created with no suffix; fields already set
		// above, such as mPet, are skipped.
		foreach (var c in new Component[] { gameplay, canvas, popups, Make<GoldManager>("GoldManager"), mc, enemies,
				diamonds, Make<FairyManager>("FairyManager"), halloween, veteran,
				sound, Make<TextIndicatorMgr>("TextIndicatorMgr"), map })
			Fill(c, "");

		// Every popup held in a public PopupManager field starts hidden, whether the field holds a
		// GameObject or a component.
		foreach (var f in typeof(PopupManager).GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			var v = f.GetValue(popups);
			(v as GameObject ?? (v as Component)?.gameObject)?.SetActive(false);
		}
		// The scene wires the auto-tap buttons to their skills, as the engine's editor would.
		diamonds.mBtnUpdateAutoTap.onClick.AddListener(diamonds.SkillAutoTap);
		diamonds.mAutoTapToggleBtn.onClick.AddListener(diamonds.OnOffAutoTap);
		// Hidden at start: mUpgrade10Btn, mUpgrade100Btn, three of the four tabs and both event
		// buttons.
		canvas.mUIMCTab.mUIMCUpgradeElement.mUpgrade10Btn.gameObject.SetActive(false);
		canvas.mUIMCTab.mUIMCUpgradeElement.mUpgrade100Btn.gameObject.SetActive(false);
		canvas.mUIHeroTab.gameObject.SetActive(false);
		canvas.mUIAntifactTab.gameObject.SetActive(false);
		canvas.mUIPetTab.gameObject.SetActive(false);
		halloween.mEventBtn.gameObject.SetActive(false);
		veteran.mEventBtn.gameObject.SetActive(false);
	}

	static T Make<T>(string name, Transform parent = null) where T : Component {
		return (T)Add(typeof(T), name, parent);
	}

	/// <summary>
	/// AddComponent&lt;T&gt; is called through reflection because the type is known only at run
	/// time; a null parent leaves the object at the root.
	/// </summary>
	static Component Add(Type type, string name, Transform parent) {
		var go = new GameObject(name);
		go.transform.SetParent(parent, false);
		return (Component)typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(go, null);
	}

	/// <summary>
	/// Registers c's object as a prefab under a null path and returns the object, ready to store in
	/// a prefab field.
	/// </summary>
	static GameObject Asset(Component c) {
		Engine.RegisterPrefab(null, c.gameObject);
		return c.gameObject;
	}

	/// <summary>
	/// Returns the controller so callers can set extra flags such as mIsHalloweenEnemy.
	/// </summary>
	static EnemyController Enemy(string key, string name) {
		var enemy = Make<EnemyController>(name);
		enemy.gameObject.AddComponent<SkeletonAnimation>();
		enemy.mEnemyName = name;
		Engine.RegisterPrefab("Prefabs/Enemies/" + key, enemy.gameObject);
		return enemy;
	}

	static void Fairy(string path, bool withTreasureBag) {
		// The object is named after the last path segment, e.g. fairy or witch.
		var fairy = Make<FairyController>(path.Substring(path.LastIndexOf('/') + 1));
		fairy.gameObject.AddComponent<SkeletonAnimation>();
		var treasure = Make<TreasureController>("treasure");
		treasure.gameObject.AddComponent<SpriteRenderer>();
		fairy.mTreasurePrefab = Asset(treasure);
		if (withTreasureBag) Fill(fairy, "");
		Engine.RegisterPrefab(path, fairy.gameObject);
	}

	static GameObject Efx(string name) {
		var spine = Make<SkeletonAnimation>(name);
		spine.AnimationName = "animation";
		spine.gameObject.AddComponent<SpineAniAutoDestroy>();
		return Asset(spine);
	}

	// The inspector's part: every null public field of a game type gets a child object made for it.
	static T Fill<T>(T c, string suffix) where T : Component {
		// Only fields declared in the game assembly that are still null are set, so fields
		// assigned earlier and fields from engine base classes are left alone.
		foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			if (f.DeclaringType.Assembly != Game || f.GetValue(c) != null) continue;
			var t = f.FieldType;
			if (t == typeof(Sprite)) {
				// A sprite is loaded from Resources under the field's own name.
				f.SetValue(c, Resources.Load<Sprite>(f.Name));
			} else if (t.IsArray && ArraySizes.TryGetValue(f.Name, out int n)) {
				// Elements are named field, suffix and index, and they pass suffix plus index
				// down. With an empty suffix, mSkillBtnList gets mSkillBtnList0 to mSkillBtnList3,
				// and a field mX inside element 0 becomes mX0.
				var a = Array.CreateInstance(t.GetElementType(), n);
				for (int i = 0; i < n; i++) a.SetValue(Child(c, t.GetElementType(), f.Name + suffix + i, suffix + i), i);
				f.SetValue(c, a);
			} else if (t == typeof(GameObject) || t.Namespace == "UnityEngine.UI" || t.Assembly == Game && t.IsSubclassOf(typeof(MonoBehaviour))) {
				// GameObjects, UI controls and game MonoBehaviours each get one child named field
				// plus suffix; fields of any other type stay null.
				f.SetValue(c, Child(c, t, f.Name + suffix, suffix));
			}
		}
		return c;
	}

	/// <summary>
	/// Components from the game assembly are filled in turn with the same suffix, so the tree is
	/// built depth first.
	/// </summary>
	static object Child(Component parent, Type t, string name, string suffix) {
		if (t == typeof(GameObject)) {
			var go = new GameObject(name);
			go.transform.SetParent(parent.transform, false);
			return go;
		}
		var c = Add(t, name, parent.transform);
		return t.Assembly == Game ? Fill(c, suffix) : c;
	}

	/// <summary>
	/// A command without its argument throws here, and Program reports the exception.
	/// </summary>
	public static string Execute(string line) {
		var p = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (p.Length == 0) return "";
		switch (p[0]) {
			case "wait":
				Engine.Run(float.Parse(p[1], CultureInfo.InvariantCulture));
				return "";
			case "click":
				// Takes the first interactable button with exactly that object name and passes
				// over disabled ones.
				var button = Engine.FindAll<Button>().FirstOrDefault(b => b.name == p[1] && b.interactable);
				if (button == null) return "no button " + p[1];
				button.onClick.Invoke();
				return "";
			case "call":
				// Splits at the last dot: call Gameplay.GoToNewMap true runs GoToNewMap on the
				// Gameplay component with true. A name without a dot throws.
				return Call(p[1].Substring(0, p[1].LastIndexOf('.')), p[1].Substring(p[1].LastIndexOf('.') + 1), p.Skip(2).ToArray());
			case "show":
				return Show();
		}
		return "unknown command " + p[0];
	}

	/// <summary>
	/// Finds the first live component of the type, which is required even for a static method. The
	/// type is looked up by full name, and types that are not components, such as plain singletons,
	/// give no object.
	/// </summary>
	static string Call(string typeName, string methodName, string[] args) {
		var type = Game.GetType(typeName);
		var target = type == null ? null : Engine.FindAll<Component>().FirstOrDefault(type.IsInstanceOfType);
		if (target == null) return "no object " + typeName;
		// Takes the first method with this name whose parameters cover the given arguments and
		// leave only optional ones; overloads are not ranked.
		var method = type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static)
			.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length >= args.Length && m.GetParameters().Skip(args.Length).All(q => q.IsOptional));
		if (method == null) return "no method " + typeName + "." + methodName;
		// Missing trailing arguments take their defaults. Enums parse by member name and other
		// types convert with the invariant culture, so true, 3 and 1.5 work for bool, int and
		// float.
		var values = method.GetParameters().Select((q, i) => i >= args.Length ? q.DefaultValue
			: q.ParameterType.IsEnum ? Enum.Parse(q.ParameterType, args[i]) : Convert.ChangeType(args[i], q.ParameterType, CultureInfo.InvariantCulture)).ToArray();
		// DoNotWrapExceptions lets the method's own exception reach Program rather than a
		// TargetInvocationException.
		var result = method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, values, null);
		return method.ReturnType == typeof(void) ? "" : result?.ToString() ?? "null";
	}

	static string Show() {
		var sb = new StringBuilder();
		foreach (var t in Engine.FindAll<Text>()) sb.AppendLine("text " + t.name + ": " + t.text);
		foreach (var b in Engine.FindAll<Button>()) sb.AppendLine("button " + b.name + (b.interactable ? " interactable" : " disabled"));
		// Up to three decimals: 0.33333 shows as 0.333.
		foreach (var s in Engine.FindAll<Slider>()) sb.AppendLine("slider " + s.name + ": " + s.value.ToString("0.###"));
		// Each active indicator is listed with the number of sprites in it; the final newline is
		// trimmed.
		foreach (Transform t in TextIndicatorMgr.instance.transform)
			if (t.gameObject.activeSelf) sb.AppendLine("indicator " + t.name + ": " + Glyphs(t) + " glyphs");
		return sb.ToString().TrimEnd();
	}

	/// <summary>
	/// Counts SpriteRenderers on t and all its descendants, active or not.
	/// </summary>
	static int Glyphs(Transform t) {
		int n = t.GetComponent<SpriteRenderer>() != null ? 1 : 0;
		foreach (Transform child in t) n += Glyphs(child);
		return n;
	}
}
