// The host: what the Unity player does. It registers the four scenes and builds each one when the game
// loads it (its top object, the references a scene file would hold, the values the scene sets and the
// prefabs), runs the frames, plays the player's simple moves and reports the state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class GameHost
{
	/// <summary>Length of one frame in seconds.</summary>
	public const float FrameStep = 1f / 30f;

	private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

	static GameHost()
	{
		EngineHost.ResetEvent += prefabs.Clear;
	}

	private static void RegisterScenes()
	{
		SceneManager.RegisterScene("Init", 0, () =>
		{
			Build<InitSceneScript>(null);
			// The attribution service's object: a root of its own, since it outlives the scene.
			new GameObject(nameof(TenjinInitializer)).AddComponent<TenjinInitializer>();
		});
		SceneManager.RegisterScene("Loading", 1, () => Build<SceneLoading>(s =>
		{
			s.scene = "Comics";
			s.FakeTimeLoad = 2f;
		}));
		SceneManager.RegisterScene("Comics", 2, () => Build<ComicsController>(AddComicPages));
		// The double-coins timer's display starts after the game has paid the time away, since its Start
		// drops a timer that has ended.
		SceneManager.RegisterScene("Main", 3, () => Build<MainGameController>(
			main => main.GetComponentInChildren<DoubleCoinsInfoTimer>().transform.SetAsLastSibling(), typeof(CatsLifeZone),
			typeof(MoneyInformationPanel), typeof(DoubleMoneyManager), typeof(DoubleCoinsInfoTimer),
			typeof(MergeProgressBar), typeof(MagnetController), typeof(MagnetLauncher)));
	}

	/// <summary>Registers the scenes and loads the first one, as the player does at launch.</summary>
	public static void Start()
	{
		if (Environment.GetEnvironmentVariable("WWW_URL_MAP") == null)
			Environment.SetEnvironmentVariable("WWW_URL_MAP",
				"https://sheets.example/=" + Path.Combine(AppContext.BaseDirectory, "Sheet") + "/");
		RegisterScenes();
		SceneManager.LoadScene("Init");
	}

	/// <summary>Runs frames of FrameStep for the given game seconds.</summary>
	public static void RunFrames(float seconds)
	{
		for (int i = Mathf.RoundToInt(seconds / FrameStep); i > 0; i--)
			EngineHost.Step(FrameStep);
	}

	/// <summary>
	/// Runs the frames with a player who, once a game second, turns the comic page, answers no to the top
	/// popup once it has opened, opens the capsules that have landed, drags a creature onto one of its level and,
	/// while the tutorial asks for it, presses the buy-max button and taps the highest creature ten times.
	/// </summary>
	public static void Play(float seconds)
	{
		for (; seconds > 0; seconds -= 1f)
		{
			Act();
			RunFrames(Math.Min(1f, seconds));
		}
	}

	private static void Act()
	{
		var comics = Object.FindObjectOfType<ComicsController>();
		if (comics != null) comics.OnNext();
		var popup = OpenPopups().LastOrDefault();
		if (popup != null)
		{
			if (popup.GetComponent<CanvasGroup>().interactable) popup.PressNo();
			return;
		}
		var main = Object.FindObjectOfType<MainGameController>();
		if (main == null) return;
		foreach (var capsule in main.GetComponentsInChildren<Capsule>().Where(c => !c.IsFalling()))
			capsule.OnPointerClick(new PointerEventData());
		var pair = Cats().GroupBy(c => c.GetId).FirstOrDefault(g => g.Count() > 1);
		if (pair != null)
		{
			var drag = pair.First().GetComponent<CatTapDragLogic>();
			drag.OnBeginDrag(At(pair.First().transform));
			drag.OnDrag(At(pair.Last().transform));
			drag.OnEndDrag(At(pair.Last().transform));
		}
		if (!TutorialController.Instance.IsTutorialActive()) return;
		Object.FindObjectOfType<BuyMaxCreatureButton>()?.BuyClicked();
		var top = Cats().OrderByDescending(c => c.GetId).FirstOrDefault();
		for (int i = 0; top != null && i < 10; i++)
			top.GetComponent<CatTapDragLogic>().OnPointerClick(new PointerEventData());
	}

	private static IEnumerable<Cat> Cats()
	{
		return GameController.Instance.CatController.GetAllActiveCats().Where(c => !c.IsMergingCat);
	}

	private static PointerEventData At(Transform t)
	{
		return new PointerEventData { position = Camera.main.WorldToScreenPoint(t.position) };
	}

	/// <summary>Coins, diamonds, magnets, creatures by region and level, capsules and open popups.</summary>
	public static string State()
	{
		if (PlayerData.PlayerResourcesData == null) return "no player data";
		var r = PlayerData.PlayerResourcesData;
		var cats = r.GetCats().GroupBy(c => c.IdRegion).OrderBy(g => g.Key).Select(g => "r" + g.Key + "[" +
			string.Join(" ", g.GroupBy(c => c.Id).OrderBy(l => l.Key).Select(l => "L" + l.Key + "x" + l.Count())) + "]");
		var popups = OpenPopups().Select(p => p.GetType().Name);
		return $"coins {r.Coins:0} (+{r.CoinsPerSecond:0.#}/s) diamonds {r.Diamonds} magnets {r.Magnets} " +
			$"creatures {string.Join(" ", cats)} capsules {r.GetCountCapsules} popups [{string.Join(" ", popups)}]";
	}

	private static BasePopup[] OpenPopups()
	{
		return GuiController.Instance == null ? new BasePopup[0]
			: GuiController.Instance.GetPopupController.GetPopupParent.GetComponentsInChildren<BasePopup>();
	}

	/// <summary>The player leaves: pause and focus loss reach the game, which saves; the prefs are written.</summary>
	public static void Exit()
	{
		EngineHost.SendApplicationPause(true);
		EngineHost.SendApplicationFocus(false);
		PlayerPrefs.Save();
	}

	// A scene: its top component on an inactive root (plus the scene's objects that no reference
	// reaches), the references filled, the scene's values set, then activated.
	private static void Build<T>(Action<T> values, params Type[] sceneObjects) where T : MonoBehaviour
	{
		var root = new GameObject(typeof(T).Name);
		root.SetActive(false);
		var top = root.AddComponent<T>();
		foreach (var type in sceneObjects)
		{
			var child = new GameObject(type.Name);
			child.transform.SetParent(root.transform);
			child.AddComponent(type);
		}
		Fill(root);
		values?.Invoke(top);
		root.SetActive(true);
	}

	private static void AddComicPages(ComicsController comics)
	{
		for (int i = 0; i < 3; i++)
		{
			var page = Child(comics.Parent, "Page" + i);
			page.AddComponent<Image>();
			Child(page.transform, "Text").AddComponent<Text>();
			page.AddComponent<ComicsStepController>();
		}
	}

	private static GameObject Child(Transform parent, string name)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent);
		return go;
	}

	// References, then the scene's values and the components that sit beside a referenced object,
	// then the references of those components.
	private static void Fill(GameObject root)
	{
		EngineHost.FillReferences(root, PrefabFor);
		foreach (var go in Walk(root.transform).Select(t => t.gameObject).ToList())
			foreach (var set in SceneValues)
				set(go);
		EngineHost.FillReferences(root, PrefabFor);
	}

	private static IEnumerable<Transform> Walk(Transform t)
	{
		yield return t;
		for (int i = 0; i < t.childCount; i++)
			foreach (var c in Walk(t.GetChild(i)))
				yield return c;
	}

	// The values that scenes and prefabs set where a default would break the game, and the components
	// that the code finds with GetComponent beside a referenced object.
	private static readonly Action<GameObject>[] SceneValues =
	{
		On<CatsLifeZone>(z =>
		{
			// The creatures' field: the middle of the portrait screen, in screen units.
			var rect = Get<RectTransform>(z, "catsLifeZoneRectTransform");
			rect.position = new Vector3(Screen.width * 0.5f, Screen.height * 0.45f, 0);
			rect.sizeDelta = new Vector2(Screen.width * 0.9f, Screen.height * 0.5f);
		}),
		On<CatsRenderingLogic>(c => Need<TextMesh>(Get<MeshRenderer>(c, "textMeshRenderer").gameObject)),
		On<Capsule>(c => Set(c, "alpha", 1f)),
		On<CoinObjectScript>(c => Need<CoinObjectInfoAlpha>(Get<GameObject>(c, "coinInfoGameObject"))),
		On<DiamondObjectScript>(c =>
		{
			Need<MeshRenderer>(Get<SkeletonAnimation>(c, "skeletonAnimationOfDiamond").gameObject);
			Need<SpriteGroup>(Get<GameObject>(c, "diamondInfoGameObject"));
		}),
		On<MergeCloudObjectScript>(c => Need<MeshRenderer>(Get<SkeletonAnimation>(c, "skeletonAnimationOfDiamond").gameObject)),
		On<TextObjectScript>(c => Need<TextObjectWithAlphaScript>(Get<GameObject>(c, "textGameObject"))),
		On<ShopsButtons>(c =>
		{
			// The buttons hide a badge, their icon and price bar through these parents.
			var creatures = Get<GameObject>(c, "buyMaxCreatureButton").AddComponent<BuyMaxCreatureButton>();
			InGroup<Text>(creatures, "Counter");
			var upgrades = Get<GameObject>(c, "buyMaxUpgradeButton").AddComponent<BuyMaxUpgradeButton>();
			InGroup<Image>(upgrades, "Icon");
			InGroup<Image>(upgrades, "PriceFill");
		}),
		On<TabButtonSpript>(c =>
		{
			Need<CanvasGroup>(c.gameObject);
			Set(c, "animationTime", 0.3f);
		}),
		On<DiamondPanelGlare>(c =>
		{
			Set(c, "timeMove", 1f);
			Set(c, "timePause", 3f);
		}),
		On<DiamondShineScript>(c =>
		{
			Set(c, "delayTime", 2f);
			Set(c, "animationTime", 0.6f);
		}),
		// The store's goods: every pack in the store popup, the first four in the no-diamonds popup, the
		// no-ads offer in its popup.
		On<StoreDiamondPopup>(c =>
		{
			foreach (var item in StoreItems.GetAll())
				Set(Child(c.transform, item.Key).AddComponent<StoreElem>(), "keyOfGoods", new StoreGoodsKey { Key = item.Key });
		}),
		On<NoDiamondsPopup>(c =>
		{
			var keys = Get<StoreGoodsKey[]>(c, "GoodsKeys");
			for (int i = 0; i < keys.Length; i++) keys[i].Key = StoreItems.GetAll()[i].Key;
		}),
		On<OfferPurchasePopup>(c => Set(Get<StoreElem>(c, "offerPurchasesElem"), "keyOfGoods",
			new StoreGoodsKey { Key = "com.selrarel.spacecats.offernoads" })),
	};

	// The prefab table: field name → the components of the prefab it holds.
	private static readonly Dictionary<string, Type[]> Prefabs = new Dictionary<string, Type[]>
	{
		["catPrefab"] = new[] { typeof(Cat), typeof(CatsRenderingLogic), typeof(CatTapDragLogic) },
		["capsulePrefab"] = new[] { typeof(Capsule), typeof(CapsuleRenderingLogic) },
		["coinPrefab"] = new[] { typeof(CoinObjectScript) },
		["diamondPrefab"] = new[] { typeof(DiamondObjectScript) },
		["flyingCoinPrefab"] = new[] { typeof(FlyingObjectScript) },
		["textInfoPrefab"] = new[] { typeof(TextObjectScript) },
		["mergeCloudObjectPrefab"] = new[] { typeof(MergeCloudObjectScript) },
		["catShopElemPrefab"] = new[] { typeof(CatShopElem) },
		["bubbleCatPrefab"] = new[] { typeof(Bubble), typeof(Image) },
		["upgradeElemPrefab"] = new[] { typeof(UpgradeElem) },
		["wikiCatButtonPrefab"] = new[] { typeof(WikiCatButtonScript) },
		["diamondImage"] = new[] { typeof(Image) },
		["noCoinsPopupPrefab"] = new[] { typeof(ScaleGrowUpAnimationPopup) },
		["noDiamondsPopupPrefab"] = new[] { typeof(NoDiamondsPopup) },
		["newCatPopupPrefab"] = new[] { typeof(NewCatPopup) },
		["failRestartGamePopupPrefab"] = new[] { typeof(FallAnimationPopup) },
		["successRestartGamePopupPrefab"] = new[] { typeof(FallAnimationPopup) },
		["settingsPopupPrefab"] = new[] { typeof(SettingsPopup) },
		["rateUsPopupPrefab"] = new[] { typeof(ScaleGrowUpAnimationPopup) },
		["doubleCoinsPopupPrefab"] = new[] { typeof(OfferContinueX2Popup) },
		["wikiPopupPrefab"] = new[] { typeof(WikiPopup) },
		["wikiDetailPopupPrefab"] = new[] { typeof(WikiDetailPopup) },
		["catsShopPopupPrefab"] = new[] { typeof(CatShopPopup) },
		["upgradesPopupPrefab"] = new[] { typeof(UpgradesPopup) },
		["noRoomPopupPrefab"] = new[] { typeof(NoRoomPopup) },
		["storePopupPrefab"] = new[] { typeof(StoreDiamondPopup) },
		["takeDiamondGoodsPopupPrefab"] = new[] { typeof(TakeDiamondGoodsPopup) },
		["noGoodsInformationPopupPrefab"] = new[] { typeof(NoGoodsInformationPopup) },
		["offerPurchasePopupPrefab"] = new[] { typeof(OfferPurchasePopup) },
		["quitPopupPrefab"] = new[] { typeof(ScaleGrowUpAnimationPopup) },
		["offerContinueX2PopupPrefab"] = new[] { typeof(OfferContinueX2Popup) },
		["offerMultiplyMoneyBoxPopupPrefab"] = new[] { typeof(FallAnimationPopup) },
		["getMagnetsForVideoPopupPrefab"] = new[] { typeof(MagnetPopup) },
		["startCollectPopupPrefab"] = new[] { typeof(StartCollectPopup) },
	};

	/// <summary>The prefab a prefab field holds, built once under EngineHost.PrefabRoot; null for other fields.</summary>
	public static Object PrefabFor(Component owner, FieldInfo field)
	{
		if (!Prefabs.TryGetValue(field.Name, out var types)) return null;
		if (prefabs.TryGetValue(field.Name, out var prefab) && prefab != null) return prefab;
		prefab = new GameObject(field.Name);
		prefab.transform.SetParent(EngineHost.PrefabRoot);
		prefabs[field.Name] = prefab;
		foreach (var type in types) prefab.AddComponent(type);
		Fill(prefab);
		return prefab;
	}

	private static Action<GameObject> On<T>(Action<T> set) where T : Component
	{
		return go =>
		{
			var c = go.GetComponent<T>();
			if (c != null) set(c);
		};
	}

	private static void InGroup<T>(Component owner, string field) where T : Component
	{
		Set(owner, field, Child(Child(owner.transform, field + "Group").transform, field).AddComponent<T>());
	}

	private static void Need<T>(GameObject go) where T : Component
	{
		if (go.GetComponent<T>() == null) go.AddComponent<T>();
	}

	private static FieldInfo Field(object o, string name)
	{
		for (var t = o.GetType(); t != null; t = t.BaseType)
		{
			var f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (f != null) return f;
		}
		throw new MissingFieldException(o.GetType().Name, name);
	}

	private static T Get<T>(object o, string name)
	{
		return (T)Field(o, name).GetValue(o);
	}

	private static void Set(object o, string name, object value)
	{
		Field(o, name).SetValue(o, value);
	}
}
