// The host's part: builds each scene's objects and prefabs, with blank placeholder art, and wires
// the inspector fields as the scripts use them (Unity's scene files are not written).
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Set by register and read by config, so register has to run before any scene that reads a
	/// config file is built; Program.Main calls register before it loads FirstScene.
	/// </summary>
	static string configDir;

	public static void register(string streamingAssetsPath)
	{
		// Config files such as Heroes.json and GameConfig.json are read from the Config folder
		// under the streaming assets path passed in.
		configDir = Path.Combine(streamingAssetsPath, "Config");
		Android.JavaSide.register(PublishConfig.PACKAGE_NAME);
		// Each scene builder is registered under the name Host.loadScene takes, as Main does with
		// "FirstScene"; a name registered twice or never would not match what the scripts load.
		Host.registerScene("FirstScene", firstScene);
		Host.registerScene("InitScene", initScene);
		Host.registerScene("MainScene", mainScene);
		Host.registerScene("RoleScene", roleScene);
		Host.registerScene("EquipScene", equipScene);
		Host.registerScene("BabyScene", babyScene);
		Host.registerScene("PetScene", petScene);
		Host.registerScene("GameScene", gameScene);
	}

	// ---- building blocks ----

	static GameObject obj(string name, Transform parent = null, float x = 0, float y = 0)
	{
		GameObject go = new GameObject(name);
		// worldPositionStays is false, so x and y below are local to the parent; with no parent
		// they are world coordinates, and z is always 0.
		if (parent != null) go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	/// <summary>
	/// Every call makes a new sprite that carries only its name, so two calls with the same name
	/// give two distinct sprites.
	/// </summary>
	static Sprite art(string name) { return new Sprite(name); }

	static Sprite[] arts(string name, int count)
	{
		Sprite[] all = new Sprite[count];
		// Names are numbered from zero: arts("level", 8) gives "level 0" through "level 7", one
		// per index the scripts use.
		for (int i = 0; i < count; i++) all[i] = art(name + " " + i);
		return all;
	}

	static Image image(string name, Transform parent, string sprite = null, float x = 0, float y = 0)
	{
		Image img = obj(name, parent, x, y).AddComponent<Image>();
		// With no sprite name the Image is left without a sprite, as the HUD avatar and hero name
		// are.
		if (sprite != null) img.sprite = art(sprite);
		return img;
	}

	static Text text(string name, Transform parent, string value = "", float x = 0, float y = 0)
	{
		Text t = obj(name, parent, x, y).AddComponent<Text>();
		t.text = value;
		return t;
	}

	/// <summary>
	/// Reads the whole file at once; a missing file makes File.ReadAllText throw, which stops the
	/// scene build.
	/// </summary>
	static TextAsset config(string file) { return new TextAsset(File.ReadAllText(Path.Combine(configDir, file))); }

	// Buttons show "name" normally, ">name<" under the cursor and "[name]" when selected.
	static Navigator navigator(GameObject go, string[] buttons, int cols, bool active)
	{
		SingleSelect select = go.AddComponent<SingleSelect>();
		select.list = new ButtonSwap[buttons.Length];
		for (int i = 0; i < buttons.Length; i++)
		{
			// Buttons fill rows of cols, 150 apart across and 80 down; with cols 4, button 5 sits
			// at x 150, y -80. The button's sprite carries its own label, so the label is the
			// normal look.
			Image img = image(buttons[i], go.transform, buttons[i], i % cols * 150, -(i / cols) * 80);
			ButtonSwap b = img.gameObject.AddComponent<ButtonSwap>();
			b.normalSprite = img.sprite;
			b.activeSprite = art(">" + buttons[i] + "<");
			b.selectSprite = art("[" + buttons[i] + "]");
			// The list keeps the order of buttons, so index i is always the i-th label; the dialog
			// and menu code below reach buttons by that index.
			select.list[i] = b;
		}
		Navigator nav = go.AddComponent<Navigator>();
		nav.count = buttons.Length;
		nav.col = cols;
		// Rounds up: 8 buttons in 4 columns give (8 + 3) / 4 = 2 rows, and 3 buttons in 4 columns
		// give 1 row.
		nav.row = (buttons.Length + cols - 1) / cols;
		nav.singleSelect = select;
		// The navigator shows and hides the same object that holds the buttons.
		nav.displayObject = go.transform;
		nav.isActive = active;
		return nav;
	}

	static BoxCollider2D box(GameObject go, float w, float h, bool trigger, string tag = null)
	{
		BoxCollider2D c = go.AddComponent<BoxCollider2D>();
		c.size = new Vector2(w, h);
		c.isTrigger = trigger;
		// The tag is set only when one is given, so untagged colliders keep the object's existing
		// tag.
		if (tag != null) go.tag = tag;
		return c;
	}

	static Rigidbody2D body(GameObject go, bool kinematic, float gravity = 0)
	{
		Rigidbody2D rb = go.AddComponent<Rigidbody2D>();
		rb.isKinematic = kinematic;
		rb.gravityScale = gravity;
		return rb;
	}

	static string[] heroNames()
	{
		// Always eight names, one per hero; with no heroes config loaded they fall back to "hero
		// 0" through "hero 7", otherwise each comes from the entry's "name" field.
		string[] names = new string[8];
		for (int i = 0; i < 8; i++)
			names[i] = Game.heroesConfig != null ? Game.heroesConfig[i]["name"].ToString() : "hero " + i;
		return names;
	}

	static Transform door(Transform root)
	{
		GameObject d = image("door", root, "door").gameObject;
		// The door starts hidden; each scene gets its transform through its door field.
		d.SetActive(false);
		return d.transform;
	}

	// The stat texts and now / next bars that RoleScene and EquipScene share by name.
	static void stats(MonoBehaviour scene, Transform root)
	{
		GameObject stats = obj("stats", root, 300, 0);
		string[] texts = { "atkText", "speedText", "hpText" };
		string[] bars = { "atkNow", "atkNext", "speedNow", "speedNext", "hpNow", "hpNext" };
		for (int i = 0; i < 3; i++)
			scene.GetType().GetField(texts[i]).SetValue(scene, text(texts[i], stats.transform, "", 0, -40 * i));
		for (int i = 0; i < 6; i++)
			scene.GetType().GetField(bars[i]).SetValue(scene, image(bars[i], stats.transform, "bar", 100, -(i / 2) * 40));
	}

	// ---- prefabs (assets, outside every scene) ----

	static Dialog dialogPrefab(string name, bool cost)
	{
		// Built with no parent, so the dialog lives outside every scene; its background sprite is
		// named after the prefab.
		GameObject d = image(name, null, name).gameObject;
		Dialog dialog = d.AddComponent<Dialog>();
		dialog.text = text("message", d.transform);
		// Only the PayView prefab passes cost true and gets the second text line.
		if (cost) dialog.textCost = text("cost", d.transform, "", 0, -40);
		// The navigator starts inactive, so the dialog takes no keys until showDialog turns it on;
		// OK is button 0 and Cancel button 1, in array order.
		dialog.navigator = navigator(d, new[] { "OK", "Cancel" }, 2, false);
		dialog.okButton = dialog.navigator.singleSelect.list[0].transform;
		dialog.cancelButton = dialog.navigator.singleSelect.list[1].transform;
		dialog.backButton = image("Back", d.transform, "back").transform;
		return Host.prefab(dialog);
	}

	static Loading loadingBar(string name, Transform parent)
	{
		GameObject l = obj(name, parent);
		Loading loading = l.AddComponent<Loading>();
		loading.text = text("tip", l.transform);
		loading.progress = image("progress", l.transform, "loading bar");
		return loading;
	}

	static GameObject blastPrefab()
	{
		return Host.prefab(image("blast", null, "blast").gameObject);
	}

	static GameObject bulletPrefab(int hero)
	{
		GameObject hit = image("hit", null).gameObject;
		HitTargetController h = hit.AddComponent<HitTargetController>();
		h.startImage = image("start", hit.transform, "spark");
		h.droppingImage = image("dropping", hit.transform, "shell");
		h.endImage = image("end", hit.transform, "crater");
		// All three hit stages start hidden.
		h.startImage.enabled = h.droppingImage.enabled = h.endImage.enabled = false;
		body(hit, true);
		Host.prefab(hit);

		GameObject b = image("bullet", null, "bullet " + hero).gameObject;
		// A trigger box tagged Bullet; the bullet's sprite name carries the hero index, as in
		// "bullet 3".
		box(b, 30, 20, true, "Bullet");
		bulletController bc = b.AddComponent<bulletController>();
		bc.hitTargetPref = hit;
		bc.heroIndex = hero;
		bc.color = Color.white;
		return Host.prefab(b);
	}

	static GameObject skillPrefab(string name, bool asChild, Transform parent)
	{
		// A skill kept on the hero sits 300 right and 120 up from it and starts hidden; otherwise
		// it has no parent and becomes a prefab of its own.
		GameObject s = image(name, asChild ? parent : null, name, asChild ? 300 : 0, asChild ? 120 : 0).gameObject;
		box(s, 200, 100, true, "Skill");
		if (asChild) s.SetActive(false);
		else Host.prefab(s);
		return s;
	}

	// A hero: body parts head, body and foot, its skills on a child, and a bullet of its own.
	static GameObject heroPrefab(string name, Type skills, GameObject bullet)
	{
		GameObject h = obj(name);
		obj("look", h.transform).AddComponent<Image>().sprite = art(name);
		Animator ani = h.AddComponent<Animator>();
		// The hero starts in the state where no skill is running.
		ani.SetBool("not_skilling", true);
		// The only body here that is not kinematic, with gravity scale 1.
		Rigidbody2D rb = body(h, false, 1);
		// Three solid colliders stacked: a thin head strip 35 above centre, the 60 by 60 body, and
		// a thin foot strip 35 below.
		box(obj("head", h.transform, 0, 35), 60, 10, false);
		box(obj("body", h.transform), 60, 60, false);
		box(obj("foot", h.transform, 0, -35), 60, 10, false);
		GameObject shield = image("shield", h.transform, "shield").gameObject;
		shield.SetActive(false);

		GameObject sk = obj("skills", h.transform);
		// The given type is cast to SkillComm, so a type that does not derive from it makes the
		// cast throw.
		SkillComm comm = (SkillComm)sk.AddComponent(skills);
		// Only these three skill types keep their first skill on the hero as a hidden child; every
		// other first skill, and all second and third skills, are separate prefabs.
		bool child = skills == typeof(Skill_0) || skills == typeof(Skill_8_1) || skills == typeof(Skill_3);
		comm.skill_1 = skillPrefab(name + " skill 1", child, h.transform);
		comm.skill_2 = skillPrefab(name + " skill 2", false, null);
		comm.skill_3 = skillPrefab(name + " skill 3", false, null);
		// Found by the name given at the start, so the "look" child has to keep that name.
		comm.heroBody = h.transform.Find("look").gameObject;
		comm.skill_3_ani = obj("together", h.transform);
		comm.hero1 = image("partner a", comm.skill_3_ani.transform).gameObject;
		comm.hero2 = image("partner b", comm.skill_3_ani.transform).gameObject;
		// The partner pair is hidden until the third skill shows it.
		comm.skill_3_ani.SetActive(false);
		comm.skill_3_hero_1 = art(name + " together a");
		comm.skill_3_hero_2 = art(name + " together b");

		HeroController hc = h.AddComponent<HeroController>();
		hc.playerRigidbody = rb;
		// The skills child gets its own Animator, separate from the one on the hero itself.
		hc.skill = sk.AddComponent<Animator>();
		hc.heroSkill = sk;
		hc.bulletObj = bullet;
		hc.immuneObj = shield;
		hc.skillDelays = new float[] { 0.3f, 0.3f, 0.3f };
		hc.skillMusic = new string[] { "skill 1", "skill 2", "skill 3" };
		return Host.prefab(h);
	}

	static GameObject blockPrefab(int kind, GameObject blast)
	{
		GameObject b = obj("block " + kind);
		((RectTransform)b.transform).sizeDelta = new Vector2(100, 227);
		body(b, true);
		b.AddComponent<RoadBlockController>();
		GameObject part = image("pillar", b.transform, "pillar " + kind).gameObject;
		// The trigger covers the whole 100 by 227 block; the blast prefab is handed to the pillar.
		box(part, 100, 227, true);
		part.AddComponent<RoadBlockSubController>().destObj = blast;
		// The cross sits 150 above the block's centre.
		obj("cross", b.transform, 0, 150).AddComponent<CrossController>();
		return Host.prefab(b);
	}

	static GameObject bossPrefab(GameObject blast)
	{
		GameObject shot = image("shot", null, "fireball").gameObject;
		box(shot, 80, 80, true);
		shot.AddComponent<DragonBox>();
		// The fireball prefab is made first so the boss can hold it as its skill prefab.
		Host.prefab(shot);

		GameObject b = image("boss", null, "boss").gameObject;
		BossController boss = b.AddComponent<BossController>();
		boss.rigibody = body(b, true);
		boss.bossCollider = box(b, 200, 300, true);
		boss.ani = b.AddComponent<Animator>();
		boss.destoryObj = blast;
		boss.skillPref = shot;
		// A single colour, red.
		boss.bloodSlide = new Color[] { new Color(1, 0, 0) };
		// Back and front share sprite and place; the back is created first.
		boss.bloodBackend = image("blood back", b.transform, "blood", 0, 180);
		boss.bloodFront = image("blood", b.transform, "blood", 0, 180);
		boss.bloodText = text("blood text", b.transform, "", 0, 200);
		return Host.prefab(b);
	}

	// ---- scenes ----

	static void firstScene()
	{
		DialogGlobal dg = obj("DialogGlobal").AddComponent<DialogGlobal>();
		// Both dialogs come from one builder; only the pay view gets the cost line.
		dg.dialogPrefab = dialogPrefab("Dialog", false);
		dg.payViewPrefab = dialogPrefab("PayView", true);
		GameObject tips = obj("Tips");
		Tips t = tips.AddComponent<Tips>();
		t.text = text("tip", tips.transform);
		dg.tipsPrefab = Host.prefab(t);
		dg.loadingPrefab = Host.prefab(loadingBar("Loading", null));
		obj("PayCenter").AddComponent<PayCenter>();
		obj("Game").AddComponent<Game>();
		// FirstScene is added after DialogGlobal, PayCenter and Game already exist in the scene.
		obj("FirstScene").AddComponent<FirstScene>();
	}

	static void initScene()
	{
		GameObject root = obj("InitScene");
		image("logo", root.transform, "logo");
		loadingBar("loading", root.transform);
		// The heroes config text goes to the init scene.
		root.AddComponent<InitScene>().text = config("Heroes.json");
	}

	static void mainScene()
	{
		GameObject root = obj("MainScene");
		Transform door = Scenes.door(root.transform);
		// The four menu buttons sit in one row, and this is the only navigator in the scene that
		// starts active.
		Navigator menu = navigator(obj("menu", root.transform, -300, 200), new[] { "Start", "Activity", "Ranking", "Quit" }, 4, true);

		GameObject activity = image("activity", root.transform, "activity").gameObject;
		RectTransform left = (RectTransform)image("activity left", activity.transform, "left").transform;
		RectTransform right = (RectTransform)image("activity right", activity.transform, "right").transform;
		Navigator activityNav = navigator(activity, new[] { "Event" }, 1, false);
		activityNav.parentNavigator = menu;
		activityNav.isActiveHide = true;
		activity.SetActive(false);

		GameObject ranking = obj("ranking", root.transform, 0, -100);
		Text top = text("top score", ranking.transform);
		Text[] times = new Text[7], scores = new Text[7];
		for (int i = 0; i < 7; i++)
		{
			// Seven rows 30 apart from y -30 to -210, times at x 0 and scores at x 300.
			times[i] = text("time " + (i + 1), ranking.transform, "", 0, -30 * (i + 1));
			scores[i] = text("score " + (i + 1), ranking.transform, "", 300, -30 * (i + 1));
		}
		GameObject rankFocus = obj("ranking cursor", ranking.transform);
		Navigator rankNav = navigator(rankFocus, new[] { "Scores" }, 1, false);
		rankNav.parentNavigator = menu;
		rankNav.isActiveHide = true;
		rankFocus.SetActive(false);

		GameObject help = image("help", root.transform, "help").gameObject;
		Navigator helpNav = navigator(help, new[] { "Close" }, 1, false);
		helpNav.parentNavigator = menu;
		helpNav.isActiveHide = true;
		help.SetActive(false);

		// Indexed like the menu buttons: Start and Quit have no sub-navigator, Activity and
		// Ranking open theirs. Help is not in this array and is reached only through
		// helpNavigator.
		menu.navigators = new Navigator[] { null, activityNav, rankNav, null };
		MainScene scene = root.AddComponent<MainScene>();
		scene.navigator = menu;
		// Indices 1 to 3 are the Activity, Ranking and Quit buttons.
		scene.naviagteButton1 = menu.singleSelect.list[1].transform;
		scene.naviagteButton2 = menu.singleSelect.list[2].transform;
		scene.naviagteButton3 = menu.singleSelect.list[3].transform;
		scene.activityNavigator = activityNav;
		scene.rankNavigator = rankNav;
		scene.helpNavigator = helpNav;
		scene.activityPanel = (RectTransform)activity.transform;
		scene.activityPanelLeft = left;
		scene.activityPanelRight = right;
		scene.topScore = top;
		scene.rankTimes = times;
		scene.rankScores = scores;
		scene.door = door;
	}

	static void roleScene()
	{
		GameObject root = obj("RoleScene");
		Transform door = Scenes.door(root.transform);
		string[] names = heroNames();
		// Eight names in four columns give two rows; the Role loop below relies on heroNames
		// always returning eight.
		Navigator heroes = navigator(obj("heroes", root.transform, -500, 200), names, 4, true);
		RoleUtil roles = obj("roles", root.transform).AddComponent<RoleUtil>();
		roles.roles = new Role[8];
		for (int i = 0; i < 8; i++)
		{
			// Each Role sits on its hero's button, with the lock icon as a child.
			Role role = heroes.singleSelect.list[i].gameObject.AddComponent<Role>();
			role.animator = role.gameObject.AddComponent<Animator>();
			role.lockIcon = image("lock", role.transform, "lock").transform;
			roles.roles[i] = role;
		}
		RoleScene scene = root.AddComponent<RoleScene>();
		// Run after the component is added, because the stat fields are written into this
		// instance.
		stats(scene, root.transform);
		scene.navigator = heroes;
		scene.roleUtil = roles;
		scene.door = door;
	}

	static void equipScene()
	{
		GameObject root = obj("EquipScene");
		Transform door = Scenes.door(root.transform);
		// The hero list starts inactive and the actions active, so keys first move among Upgrade,
		// Unlock and Continue.
		Navigator heroes = navigator(obj("heroes", root.transform, -500, 200), heroNames(), 4, false);
		Navigator actions = navigator(obj("actions", root.transform, -300, -250), new[] { "Upgrade", "Unlock", "Continue" }, 3, true);
		Text level = text("level", root.transform, "", 300, 60);
		GameObject effect = image("upgrade effect", root.transform, "upgrade").gameObject;
		effect.SetActive(false);
		EquipScene scene = root.AddComponent<EquipScene>();
		stats(scene, root.transform);
		scene.navigator = heroes;
		scene.actionNavigator = actions;
		scene.door = door;
		scene.levelText = level;
		scene.updateAnimate = effect.transform;
	}

	static void babyScene()
	{
		GameObject root = obj("BabyScene");
		Transform door = Scenes.door(root.transform);
		string[] names = new string[6];
		// Names come from six consecutive product values counted from BUY_BABY0, the same six
		// slots as Game.Babies.
		for (int i = 0; i < 6; i++) names[i] = ProductConfig.getProductName(Product.BUY_BABY0 + i);
		Navigator babies = navigator(obj("companions", root.transform, -450, 100), names, 6, false);
		Navigator actions = navigator(obj("actions", root.transform, -100, -250), new[] { "Buy", "Skip" }, 2, true);
		BabyUtil util = obj("companion state", root.transform).AddComponent<BabyUtil>();
		util.babies = new Baby[6];
		for (int i = 0; i < 6; i++)
		{
			// Spread 150 apart from x -450 to 300.
			Baby baby = obj("bought " + names[i], util.transform, -450 + i * 150, 0).AddComponent<Baby>();
			baby.rigid = body(baby.gameObject, true);
			util.babies[i] = baby;
		}
		BabyScene scene = root.AddComponent<BabyScene>();
		scene.navigator = babies;
		scene.actionNavigator = actions;
		scene.babyUtil = util;
		scene.door = door;
	}

	static void petScene()
	{
		GameObject root = obj("PetScene");
		Transform door = Scenes.door(root.transform);
		image("horse", root.transform, "horse");
		PetScene scene = root.AddComponent<PetScene>();
		scene.navigator = navigator(obj("pets", root.transform), new[] { "Horse" }, 1, false);
		scene.actionNavigator = navigator(obj("actions", root.transform, -100, -250), new[] { "Summon", "Release" }, 2, true);
		scene.door = door;
	}

	static void gameScene()
	{
		GameObject root = obj("GameScene");
		Transform r = root.transform;
		// One blast prefab is shared by both road blocks and the boss.
		GameObject blast = blastPrefab();
		Image bg = image("background", r, "level 0");
		GameObject blocks = obj("blocks", r);
		GameObject ground = obj("ground", r, 0, -330);
		// A solid ground strip 4000 wide at y -330.
		box(ground, 4000, 40, false);
		AllGroudController groundCtrl = ground.AddComponent<AllGroudController>();
		// Two ground pieces, the second 436 to the right of the first.
		Image[] groundArt = { image("ground a", ground.transform, "ground 0"), image("ground b", ground.transform, "ground 0", 436) };
		GameObject heroTrans = obj("hero", r, -400, 0);
		GameObject bullets = obj("bullets", r);
		GameObject cloud = image("cloud", r, "cloud").gameObject;
		cloud.SetActive(false);
		GameObject warning = image("warning", r, "warning").gameObject;
		warning.SetActive(false);
		GameObject startArrow = image("start arrow", r, "press OK to start").gameObject;
		GameObject doorObj = image("door", r, "door").gameObject;
		doorObj.SetActive(false);

		GameObject checkPoint = image("checkpoint", r, "checkpoint").gameObject;
		Image checkPointImg = image("checkpoint art", checkPoint.transform);
		checkPoint.SetActive(false);
		Image tip = image("tip", r, "checkpoint tip", 0, 250);

		GameObject hud = obj("hud", r, -600, 320);
		Image avatar = image("avatar", hud.transform);
		Image heroName = image("name", hud.transform, null, 80, 0);
		Text lv = text("level", hud.transform, "", 160, 0);
		Image hp = image("hp", hud.transform, "hp", 240, 0);
		Text crossed = text("crossed", hud.transform, "0", 400, 0);
		Text blasted = text("blasted", hud.transform, "0", 480, 0);
		Text score = text("score", hud.transform, "0", 560, 0);

		GameObject skillBar = obj("skill bar", r, 300, -300);
		Image[] fills = new Image[3], icons = new Image[3];
		GameObject[] skills = new GameObject[3];
		Text[] times = new Text[6];
		for (int i = 0; i < 3; i++)
		{
			skills[i] = obj("skill " + (i + 1), skillBar.transform, i * 120, 0);
			text("name", skills[i].transform);
			icons[i] = image("icon", skills[i].transform);
			fills[i] = image("power", skills[i].transform, "power");
			// Two texts per skill: times[2i] is the ready text and times[2i + 1] the key label, so
			// skill 2 uses times[2] and times[3].
			times[2 * i] = text("ready", skills[i].transform, "ready");
			times[2 * i + 1] = text("key", skills[i].transform, (i + 1).ToString());
		}

		GameObject mecha = image("mecha panel", r, "mecha panel").gameObject;
		string[] names = heroNames();
		string[] mechaNames = new string[7];
		// The mecha panel lists only the first seven hero names, in one row.
		Array.Copy(names, mechaNames, 7);
		navigator(mecha, mechaNames, 7, true);
		mecha.SetActive(false);

		GameObject gift = image("gift panel", r, "gift").gameObject;
		navigator(gift, new[] { "Take gift", "No thanks" }, 2, true);
		Text giftText = text("gift price", gift.transform, "", 0, 60);
		gift.SetActive(false);

		HorseController horse = image("horse", r, "horse", -450, -250).gameObject.AddComponent<HorseController>();
		JellyController jelly = obj("companions", r, -520, 0).AddComponent<JellyController>();
		jelly.jellies = new GameObject[6];
		for (int i = 0; i < 6; i++)
		{
			// Companions are stacked 60 apart from y -150 to 150, each a trigger tagged Jelly.
			GameObject j = image("companion " + i, jelly.transform, ProductConfig.getProductName(Product.BUY_BABY0 + i), 0, 60 * i - 150).gameObject;
			j.AddComponent<Animator>();
			box(j, 40, 40, true, "Jelly");
			jelly.jellies[i] = j;
		}

		GameController gc = root.AddComponent<GameController>();
		gc.roadBlocks = new[] { blockPrefab(0, blast), blockPrefab(1, blast) };
		gc.boss = bossPrefab(blast);
		gc.warning = warning;
		gc.cloud = cloud;
		gc.startArrow = startArrow;
		gc.Door = doorObj;
		// Entry i is the skill type of hero i's mecha; the plain heroes below all use SkillComm.
		Type[] skillTypes = { typeof(Skill_0), typeof(Skill_2), typeof(Skill_3), typeof(Skill_4), typeof(Skill_5), typeof(Skill_6), typeof(Skill_7), typeof(Skill_8_1) };
		gc.heroesBullet = new GameObject[8];
		gc.heroes = new GameObject[8];
		gc.heroBoys = new GameObject[8];
		for (int i = 0; i < 8; i++)
		{
			gc.heroesBullet[i] = bulletPrefab(i);
			// A hero's mecha and plain form share one bullet prefab.
			gc.heroes[i] = heroPrefab(names[i] + " mecha", skillTypes[i], gc.heroesBullet[i]);
			gc.heroBoys[i] = heroPrefab(names[i], typeof(SkillComm), gc.heroesBullet[i]);
		}
		gc.heroTrans = heroTrans;
		gc.bulletTrans = bullets;
		gc.heroAvatars = arts("mecha avatar", 8);
		gc.babyAvatars = arts("avatar", 8);
		gc.checkPoints = arts("checkpoint", 8);
		gc.skillTimes = times;
		gc.skill1List = arts("skill 1 of", 8);
		gc.skill2List = arts("skill 2 of", 8);
		gc.skill3List = arts("skill 3 of", 8);
		gc.useSkillTip = art("use skills with 1 2 3");
		gc.checkPointTip = tip;
		gc.checkPoint = checkPoint;
		gc.checkPointImg = checkPointImg;
		gc.avatar = avatar;
		gc.mechaPanel = mecha;
		gc.roadBlockHolder = blocks;
		gc.powerFill = fills;
		gc.horseCtrl = horse;
		gc.allGroundCtrl = groundCtrl;
		gc.Crossed = crossed;
		gc.Blasted = blasted;
		gc.lvText = lv;
		gc.PlayerHpImg = hp;
		gc.powerIcons = icons;
		gc.Skills = skills;
		gc.bg = arts("level", 8);
		gc.ground = arts("ground", 8);
		gc.bgSp = bg;
		gc.heroName = heroName;
		gc.gSp = groundArt;
		gc.bossSp = art("boss level");
		gc.bossGsp = art("boss ground");
		gc.babyNameImgs = arts("name", 8);
		gc.heroNameImgs = arts("mecha name", 8);
		gc.battleScore = score;
		gc.giftPanel = gift;
		gc.checkPointGiftText = giftText;
		gc.gameConfigText = config("GameConfig.json");
		// Both game configs are read as the scene is built.
		gc.rechangMechaText = config("changeMecha.json");
	}
}
