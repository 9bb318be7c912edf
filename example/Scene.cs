// The game's scene, built in code as the engine would load it: camera, managers, player, menus,
// shop, background, ambience and the prefabs in their Resources folders. Art is blank sprites.
using System.Collections.Generic;
using UnityEngine;

public static class Scene
{
	/// <summary>
	/// CameraX places the camera, the menu buttons and the death trigger. CameraY is the camera's
	/// start height. PlayerX is where the player starts.
	/// </summary>
	public const float CameraX = 17, CameraY = -15, PlayerX = 8;

	/// <summary>
	/// There are 27 names. Each becomes a child sprite of the player, in this order, and the Golden
	/// Doge item gets the same count of sprites.
	/// </summary>
	static readonly string[] SkinParts = {
		"torsoAnt", "collo", "testa", "mandibola", "orecchioDX", "orecchioSX", "spallaDX", "braciolaDX", "avambraccioDX",
		"zampaAntDX", "spallaSX", "braciolaSX", "avambraccioSX", "zampaAntSX", "torsoPos", "cosciaDX", "gambaDX",
		"cavigliaDX", "zampaPosDX", "cosciaSX", "gambaSX", "cavigliaSX", "zampaPosSX", "coda1", "coda2", "coda3", "coda4" };

	/// <summary>A blank placeholder sprite of w by h units; pivot as a fraction of the rectangle.</summary>
	static UnityEngine.Sprite Blank(string name, float w, float h, float pivotX = 0.5f, float pivotY = 0.5f)
	{
		// The texture is 100 pixels per unit and Create uses pixelsPerUnit 100, so the sprite
		// measures w by h units. For example, Blank("play", 2, 1) is a 200 by 100 texture.
		var texture = new Texture2D((int)(w * 100), (int)(h * 100)) { name = name };
		return UnityEngine.Sprite.Create(texture, new Rect(0, 0, w * 100, h * 100), new Vector2(pivotX, pivotY), 100);
	}

	static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0)
	{
		var go = new GameObject(name);
		// The parent is set before localPosition, so x and y are relative to the parent. With a
		// null parent they are world coordinates.
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y);
		return go;
	}

	static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

	static SpriteRenderer Sprite(GameObject go, UnityEngine.Sprite sprite)
	{
		var renderer = Add<SpriteRenderer>(go);
		renderer.sprite = sprite;
		return renderer;
	}

	static BoxCollider2D Box(GameObject go, float w, float h, float cx = 0, float cy = 0, bool trigger = false)
	{
		var box = Add<BoxCollider2D>(go);
		box.size = new Vector2(w, h);
		// center offsets the box from the pivot. Platform and Obstacle use it to line the box up
		// with a sprite whose pivot is not its middle.
		box.center = new Vector2(cx, cy);
		box.isTrigger = trigger;
		return box;
	}

	static GameObject Button(string name, Transform parent, float x, float y, MainMenu.MenuType type,
		MainMenu.ButtonPosition position = MainMenu.ButtonPosition.DontMove)
	{
		var go = Make(name, parent, x, y);
		// There are three sprite states, named from the lowercase name. For "Play" they are
		// "play", "play_pressed" and "play_off". The renderer starts on the normal one.
		string art = name.ToLowerInvariant();
		var menu = Add<MainMenu>(go);
		menu.menuType = type;
		menu.buttonPosition = position;
		menu.normal = Blank(art, 2, 1);
		menu.pressed = Blank(art + "_pressed", 2, 1);
		menu.activated = Blank(art + "_off", 2, 1);
		Sprite(go, menu.normal);
		return go;
	}

	static GUIText Text(string name, float x, float y, string text, int dp)
	{
		var go = Make(name, null, x, y);
		var gui = Add<GUIText>(go);
		gui.text = text;
		// The dp value goes to SetFontSize rather than being written straight into the GUIText.
		Add<SetFontSize>(go).fontSize = dp;
		return gui;
	}

	/// <summary>A platform w wide whose top left corner is its position, with the markers the platform manager reads.</summary>
	static GameObject Platform(string name, float w, string message = null)
	{
		var go = Make(name);
		go.layer = LayerMask.NameToLayer("Ground");
		// The pivot (0, 1) is the top left corner. The box is 1 high and centred at (w/2, -0.5),
		// so it spans x 0..w and y -1..0.
		Sprite(go, Blank(name, w, 1, 0, 1));
		Box(go, w, 1, w / 2, -0.5f);
		// Markers sit relative to the top left corner. For w = 10: startY is at (0, 0), endY at
		// (10, 0), coin at (5, 1) and obstacle at (7, 0).
		Make("startY", go.transform, 0, 0);
		Make("endY", go.transform, w, 0);
		Make("coin", go.transform, w / 2, 1);
		Make("obstacle", go.transform, w * 0.7f, 0);
		if (message != null)
		{
			var zone = Make("message", go.transform, w / 2, 1);
			// The message trigger is 2 units high and centred 1 unit above the top, so it covers
			// the air from y 0 to 2 over the whole platform.
			Box(zone, w, 2, 0, 0, true);
			Add<PlatformTriggerMessage>(zone).Message = message;
		}
		return go;
	}

	static GameObject Bonus(string name, BonusController.BonusType type)
	{
		var go = Make(name);
		Sprite(go, Blank(name, 0.8f, 0.8f));
		Box(go, 0.8f, 0.8f, 0, 0, true);
		Add<BonusController>(go).bonusType = type;
		return go;
	}

	static GameObject Obstacle(string name)
	{
		var go = Make(name);
		go.tag = "obstacle";
		// The pivot is bottom centre and the box centre is raised by 0.75, so the 1.5-high trigger
		// stands on the obstacle's base.
		Sprite(go, Blank(name, 1, 1.5f, 0.5f, 0));
		Box(go, 1, 1.5f, 0, 0.75f, true);
		Add<ObstacleController>(go);
		// The enemy child has its own tag, layer and slightly smaller trigger, separate from the
		// obstacle's own trigger.
		var enemy = Make("enemy", go.transform);
		enemy.tag = "enemy";
		enemy.layer = LayerMask.NameToLayer("Enemy");
		Box(enemy, 0.8f, 1.4f, 0, 0.7f, true);
		return go;
	}

	static Item NewItem(Transform parent, string name, Item.ItemType type, int price, Bonus bonus, UnityEngine.Sprite[] sprites)
	{
		var item = Add<Item>(Make(name + " item", parent));
		item.Name = name;
		item.type = type;
		item.DogecoinRequested = price;
		item.bonus = bonus;
		item.AddonSprites = sprites;
		return item;
	}

	static UnityEngine.Sprite[] Sprites(string prefix, int count, params int[] skip)
	{
		var sprites = new UnityEngine.Sprite[count];
		// Skipped indices stay null. Sprites("armour_", 28, 2, 3, 27) makes 25 sprites, with nulls
		// at 2, 3 and 27.
		for (int i = 0; i < count; i++) if (System.Array.IndexOf(skip, i) < 0) sprites[i] = Blank(prefix + i, 0.5f, 0.5f);
		return sprites;
	}

	static GameObject Label(string name, Transform parent, float x, string text = "")
	{
		var go = Make(name, parent, x, 0);
		Add<UILabel>(go).text = text;
		return go;
	}

	/// <summary>A label that shows a member of source, copied every frame.</summary>
	static void BoundLabel(string name, Transform parent, float y, Component source, string member)
	{
		var label = Label(name, parent, 0);
		// Label places the object at (x, 0), so the height is set afterwards.
		label.transform.localPosition = new Vector3(0, y);
		var binding = Add<PropertyBinding>(label);
		binding.source = new PropertyReference(source, member);
		// PropertyBinding's Update sets this every frame, converting the source value to string. A
		// member name the source lacks gives null, and Convert.ToString turns that into an empty
		// label rather than an error.
		binding.target = new PropertyReference(label.GetComponent<UILabel>(), "text");
	}

	static GameObject UIButtonObject(string name, Transform parent, float x, GameObject target, string function, string label)
	{
		var go = Make(name, parent, x, 0);
		var button = Add<UIButton>(go);
		button.target = target;
		button.functionName = function;
		// The text sits on a child named ButtonLabel. Host.Tap finds the UIButton through the
		// parent or its children.
		Label("ButtonLabel", go.transform, 0, label);
		return go;
	}

	/// <summary>Builds the scene; the host then wakes it.</summary>
	public static void Build()
	{
		// These slots are filled before any NameToLayer call below resolves Ground, Enemy or
		// Player.
		LayerMask.names[0] = "Default";
		LayerMask.names[8] = "Ground";
		LayerMask.names[9] = "Enemy";
		LayerMask.names[10] = "Player";

		// Camera: follows the player up and down, never sideways.
		var cameraObject = Make("Main Camera");
		cameraObject.transform.position = new Vector3(CameraX, CameraY, -10);
		cameraObject.tag = "MainCamera";
		Add<Camera>(cameraObject).orthographicSize = 8;
		var follow = Add<CameraFollow>(cameraObject);
		// Min and max x are both CameraX, so the clamp pins x and only y follows the player. For
		// example, a player at y -20 puts the camera at -17.
		follow.minXAndY = new Vector2(CameraX, -17);
		follow.maxXAndY = new Vector2(CameraX, -6);
		Add<GUILayer>(cameraObject);
		Add<GuiTouch>(cameraObject);
		// Host.Show reads this source's mute and volume as the music state.
		Add<AudioSource>(cameraObject).clip = new AudioClip { name = "music" };

		// The player, with the dog's parts that items dress.
		var player = Make("Player", null, PlayerX, -15.25f);
		player.tag = "Player";
		player.layer = LayerMask.NameToLayer("Player");
		Sprite(player, Blank("doge", 2, 1.5f));
		Box(player, 1.5f, 1.5f);
		Add<Rigidbody2D>(player).gravityScale = 0.8f;
		var rollingUp = new AnimationClip { name = "RollingUp" };
		// The clip calls Walking at 1 second and Running at 2 seconds.
		rollingUp.AddEvent(new AnimationEvent { time = 1, functionName = "Walking" });
		rollingUp.AddEvent(new AnimationEvent { time = 2, functionName = "Running" });
		Add<Animator>(player).AddTransition("RollingUp", rollingUp);
		Add<AudioSource>(player);
		// groundCheck sits 0.9 below centre, just past the bottom of the 1.5-high box at -0.75.
		Make("groundCheck", player.transform, 0, -0.9f);
		var skin = new UnityEngine.Sprite[SkinParts.Length];
		// skin keeps the 27 default part sprites; they later become the Classic Doge item's
		// sprites.
		for (int i = 0; i < SkinParts.Length; i++) skin[i] = Sprite(Make(SkinParts[i], player.transform), Blank("doge_" + SkinParts[i], 0.5f, 0.5f)).sprite;
		// There are 28 empty renderers, one per entry of the 28-sprite item arrays. Their null
		// sprite keeps them out of Host.Show.
		for (int i = 0; i < 28; i++) Sprite(Make("addon" + i, player.transform), null);
		var controller = Add<PlayerController>(player);
		controller.JumpSpeed = 22;
		controller.JumpSpeedCutOff = 8;
		controller.barkClip = new AudioClip { name = "bark" };
		controller.deathClip = new AudioClip { name = "death" };
		controller.jumpClips = new[] { new AudioClip { name = "jump" } };

		var bark = Make("bark");
		bark.tag = "dash";
		Sprite(bark, Blank("bark", 1, 1));
		Box(bark, 1, 1, 0, 0, true);
		Add<Rigidbody2D>(bark).isKinematic = true;
		Add<BulletLogic>(bark);
		// The same object is registered in Resources under "Bullet" and also handed to the
		// controller as its bullet body.
		Resources.Add("Bullet", bark);
		controller.bullet = bark.GetComponent<Rigidbody2D>();

		// The shop: the items wake before their rows.
		var market = Make("MarketUIRoot");
		var inventoryList = Make("InventoryList", market.transform);
		var listUI = Make("InventoryListUI", market.transform, 0, 3);
		var grid = Make("ItemListGrid", listUI.transform);
		Add<ItemListGrid>(grid);
		var rows = new List<InventoryPropertyBinding>();
		// names must stay in the same order as items, because rows[i] is paired with items[i] by
		// index.
		string[] names = { "Bark Booster", "Golden Doge", "Party Hat", "Doge Armour", "Doge Helmet" };
		foreach (string name in names)
		{
			var row = Make(name, grid.transform);
			var binding = Add<InventoryPropertyBinding>(row);
			binding.LabelNameRef = new PropertyReference(Label("Name", row.transform, 0).GetComponent<UILabel>(), "text");
			binding.DogeCoinLabel = new PropertyReference(Label("Price", row.transform, 1).GetComponent<UILabel>(), "text");
			// The row's button sends ButtonClicked to the row itself, where the
			// InventoryPropertyBinding sits.
			UIButtonObject("Control - Simple Button", row.transform, 2, row, "ButtonClicked", "");
			rows.Add(binding);
		}
		var items = new[] {
			NewItem(inventoryList.transform, "Bark Booster", Item.ItemType.Bonus, 50, new Bonus { BarkDelay = 0.25f, BarkExpansion = 0.25f }, new UnityEngine.Sprite[0]),
			NewItem(inventoryList.transform, "Golden Doge", Item.ItemType.Skin, 0, new Bonus { Multiplier = 0.2f }, Sprites("golden_", 27)),
			NewItem(inventoryList.transform, "Party Hat", Item.ItemType.Helmet, 12, new Bonus { Multiplier = 0.3f }, Sprites("hat_", 28)),
			NewItem(inventoryList.transform, "Doge Armour", Item.ItemType.Armour, 8, new Bonus { DoubleJump = 0.6f, Gravity = 0.25f }, Sprites("armour_", 28, 2, 3, 27)),
			NewItem(inventoryList.transform, "Doge Helmet", Item.ItemType.Helmet, 3, new Bonus { Immunity = 1 }, Sprites("helmet_", 28)),
		};
		for (int i = 0; i < items.Length; i++) rows[i].item = items[i];
		var inventory = Add<VMInventory>(inventoryList);
		inventory.Items = items;
		inventory.EquippedItem = new[] { -1, -1, -1 };
		// SkinReset uses the skin array gathered from the player's parts.
		inventory.SkinReset = NewItem(inventoryList.transform, "Classic Doge", Item.ItemType.Skin, 0, new Bonus(), skin);
		var infoBox = Make("InfoBox", market.transform, 0, -4);
		// Member names are looked up by reflection on every read, so renaming one of these members
		// on VMInventory silently blanks its label.
		BoundLabel("ItemName", infoBox.transform, 1.5f, inventory, "SelectedItemName");
		BoundLabel("ItemBonus", infoBox.transform, 0.75f, inventory, "SelectedItemBonus");
		BoundLabel("BonusTotals", listUI.transform, -8, inventory, "bonusDescription");
		UIButtonObject("BuyButton", infoBox.transform, 0, inventoryList, "BuyItem", "Buy");
		var close = UIButtonObject("CloseButton", infoBox.transform, 2, null, "ButtonClicked", "Close");
		// The close button cannot name itself as target until it exists, so the target is set
		// here.
		close.GetComponent<UIButton>().target = close;
		Add<UIClose>(close).UI = infoBox;
		var playButton = UIButtonObject("PlayButton", market.transform, 0, null, "StartGame", "Play");
		playButton.transform.localPosition = new Vector3(0, -6);
		Add<ShopUIManager>(Make("ShopUIManager"));

		// Screens.
		var menu = Make("MainMenu");
		// menu sits at the origin, so these local positions are also world positions, lined up on
		// the camera's x.
		Button("Play", menu.transform, CameraX, -13, MainMenu.MenuType.Play);
		Button("Inventory", menu.transform, CameraX, -15, MainMenu.MenuType.Inventory);
		Button("Top", menu.transform, CameraX - 6, -19, MainMenu.MenuType.Top);
		Button("Achivement", menu.transform, CameraX - 3, -19, MainMenu.MenuType.Achivement);
		Button("Sfx", menu.transform, CameraX + 3, -19, MainMenu.MenuType.Sfx);
		Button("Music", menu.transform, CameraX + 6, -19, MainMenu.MenuType.Music);
		var hud = Make("HUD");
		Add<HSBColorRainbowAnimation>(hud);
		// Pause has no parent and is placed by its TopRight setting rather than by x and y.
		var pause = Button("Pause", null, 0, 0, MainMenu.MenuType.Pause, MainMenu.ButtonPosition.TopRight);
		var back = Button("Back", null, CameraX, -17, MainMenu.MenuType.Back);
		var death = Make("DeathMenu");
		Button("Restart", death.transform, CameraX, -19, MainMenu.MenuType.Restart);
		var title = Text("Title", 0.5f, 0.8f, "Wow. Such run.", 24);
		Add<GUITextColorChanger>(title.gameObject);
		var helper = Text("Helper", 0.5f, 0.6f, "Touch bottom left to jump, bottom right to bark", 16);
		// Helper starts inactive.
		helper.gameObject.SetActive(false);

		// Managers.
		var deathMenuBackground = new Texture2D(1, 1) { name = "DeathMenuBackground" };
		var overlay = new Texture2D(1, 1) { name = "overlay" };
		var hudManager = Add<HUDManager>(Make("HUDManager"));
		hudManager.customStyle = new GUIStyle();
		hudManager.DeathMenuBackground = deathMenuBackground;
		Add<ScoreManager>(Make("ScoreManager"));
		Add<DogeCoinManager>(Make("DogeCoinManager"));
		Add<SharedSettings>(Make("SharedSettings"));
		var services = Add<GameServices>(Make("GameServices"));
		services.overlayTexture = overlay;
		services.customStyle = new GUIStyle();
		var ads = Make("AdvertisingController");
		Add<AdMobPlugin>(ads);
		Add<PlayHaven.PlayHavenManager>(ads);
		Add<AdvertisingController>(ads).overlayTexture = overlay;
		var game = Add<GameController>(Make("GameController"));
		game.RunVelocity = 12;
		game.WalkVelocity = 4;
		game.vmInventory = inventory;
		playButton.GetComponent<UIButton>().target = game.gameObject;
		var screens = Add<ScreenManager>(Make("ScreenManager"));
		screens.MainMenu = menu;
		screens.HUD = hud;
		screens.Pause = pause;
		screens.DeathMenu = death;
		screens.Inventory = market;
		screens.Title = title.gameObject;
		screens.Helper = helper.gameObject;
		screens.BackOnPaused = back;

		// Level: background, platforms and their prefabs, the death trigger below the screen.
		var background = Make("Background", null, CameraX - 20, -20);
		var parallax = Add<ParallaxBackground>(background);
		// Each row holds parallaxFactor, parallaxFactorX and maxY in world units.
		float[][] layers = { new[] { 0.1f, 0.2f, -17 }, new[] { 0.3f, 0.5f, -18 } };
		for (int i = 0; i < layers.Length; i++)
		{
			var layer = Make(i == 0 ? "Mountains" : "Hills", background.transform, 0, 0);
			for (int tile = 0; tile < 2; tile++)
			{
				// Two 40-unit tiles sit side by side at local x 0 and 40.
				var part = Make(layer.name + tile, layer.transform, tile * 40, 0);
				Sprite(part, Blank(layer.name, 40, 8, 0, 0));
				Add<SetSortingLayer>(part).sortingLayerName = "Background";
			}
			var parallaxLayer = Add<ParallaxLayer>(layer);
			parallaxLayer.parallaxFactor = layers[i][0];
			parallaxLayer.parallaxFactorX = layers[i][1];
			// The world maxY is made local to the background at y -20. For example, -17 - (-20) =
			// 3.
			parallaxLayer.maxY = layers[i][2] - background.transform.position.y;
		}
		var platforms = Add<PlatformManager>(Make("PlatformManager"));
		platforms.parallaxBackground = parallax;
		// Prefab returns the object it registers, so the start platforms go both into the "Start"
		// folder and into the manager's fields.
		platforms.basePlatform = Prefab("Start", Platform("startPlatform1", 28));
		platforms.basePlatform2 = Prefab("Start", Platform("startPlatform2", 22, "Much platform"));
		platforms.basePlatform3 = Prefab("Start", Platform("startPlatform3", 20));
		Prefab("PlatformPrefabs", Platform("platformShort", 10));
		Prefab("PlatformPrefabs", Platform("platformLong", 16, "Such landing"));
		var intensifier = Platform("dogeIntensifies", 14);
		// The 14 by 12 trigger centred at (7, 6) covers the platform's full width and 12 units of
		// air above its top.
		var zone = Make("zone", intensifier.transform, 7, 6);
		zone.tag = "intensifier";
		Box(zone, 14, 12, 0, 0, true);
		Prefab("StrangePlatform", intensifier);
		Prefab("BonusPrefabs", Bonus("dogeCoin", BonusController.BonusType.DogeCoin));
		Prefab("BonusPrefabs", Bonus("videoCard", BonusController.BonusType.VideoCard));
		Prefab("ObstaclePrefabs", Obstacle("cat"));
		Add<PrefabManager>(Make("PrefabManager"));
		var deathTrigger = Make("DeathTrigger", null, CameraX, -30);
		deathTrigger.tag = "deathTrigger";
		// The box spans 400 wide by 6 high around y -30, so from -33 to -27. The camera's lowest
		// centre is -17 with orthographicSize 8, so the screen bottom is -25 and the trigger stays
		// just out of view.
		Box(deathTrigger, 400, 6, 0, 0, true);

		// Ambience: faces wait below the screen, where the game puts them back, and rise when shown.
		var ambience = Add<AmbienceController>(Make("AmbienceController"));
		ambience.faces = new List<GameObject>();
		foreach (string face in new[] { "faceWow", "faceSuch" })
		{
			var go = Make(face, null, 0, -30);
			Sprite(go, Blank(face, 3, 3));
			var body = Add<Rigidbody2D>(go);
			body.isKinematic = true;
			// A negative gravity scale makes gravity push the face upward whenever the body is not
			// kinematic. While kinematic, it stays at y -30.
			body.gravityScale = -0.2f;
			ambience.faces.Add(go);
		}
	}

	static GameObject Prefab(string folder, GameObject go)
	{
		// The object is registered under the folder name and stays in the scene as built.
		Resources.Add(folder, go);
		return go;
	}
}
