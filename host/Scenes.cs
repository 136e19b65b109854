/*
 * Builds every scene and prefab in code and registers each builder with Engine under the name that
 * scripts load it by. Small helpers (Ui, Panel, Label, Btn, Slot, Grid and a few 3D ones) create
 * GameObjects, add components and set the fields the game scripts read. The scene builders
 * MainMenu, MainScene and Fight combine these helpers, and they reach the prefab builders through
 * Resources.Load. Objects are created before the buttons and listeners that refer to them.
 * GameData is added last, after every object it gets is built, and its fields are set right after
 * it. Grid places its children in rows again on each enable and each Update.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The engine's part that the missing scene and prefab files would have done: every object built
/// in code and wired as the scripts read it. UI positions are screen pixels.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// These are Unity's built-in layer numbers for UI and for Ignore Raycast.
    /// </summary>
    const int UiLayer = 5, IgnoreRaycast = 2;

    public static void Register()
    {
        // MainScene is the name GameData.LoadMap loads, and "fight1" is a fight scene name that
        // can be passed to LoadFight.
        Engine.RegisterScene("MainMenu", MainMenu);
        Engine.RegisterScene("MainScene", MainScene);
        Engine.RegisterScene("fight1", Fight);
        Engine.RegisterPrefab("LoadingScreen", LoadingScreen);
        // An item slot built as a prefab has no parent and sits at 0,0 until it is placed.
        Engine.RegisterPrefab("ItemSlot", () => Slot<ItemSlot>(null, "ItemSlot", 0, 0).gameObject);
        Engine.RegisterPrefab("SkillListSlot", SkillListSlot);
        Engine.RegisterPrefab("DamagePopUp", DamagePopUp);
        // Prefab names are lower case, and the name given is also stored as the enemy's EName.
        Engine.RegisterPrefab("goblin", () => Enemy("goblin"));
        Engine.RegisterPrefab("shaman", () => Enemy("shaman"));
        // The cone zone has a radius of 10 and the meteor zone a radius of 8.
        Engine.RegisterPrefab("SkillsEffects/cone", () => Zone("cone", 10));
        Engine.RegisterPrefab("SkillsEffects/Meteor", () => Zone("Meteor", 8));
        foreach (var bolt in new[] { "fireball", "icebolt", "darkbolt" })
            Engine.RegisterPrefab("SkillsEffects/" + bolt, () => Bolt(bolt));
        foreach (var effect in new[] { "laser", "heal" })
            Engine.RegisterPrefab("SkillsEffects/" + effect, () => Effect(effect));
    }

    // ---- building blocks

    static GameObject Ui(Transform parent, string name, float x, float y, float w, float h, int layer = UiLayer)
    {
        // Every UI piece goes on the UI layer unless a layer is passed, as the enemy canvas passes
        // 0.
        var go = new GameObject(name, typeof(RectTransform)) { layer = layer };
        var rt = (RectTransform)go.transform;
        rt.sizeDelta = new Vector2(w, h);
        // The parent is set first and the world position after it, so x and y stay absolute screen
        // pixels whatever the parent is.
        rt.SetParent(parent, false);
        rt.position = new Vector3(x, y, 0);
        return go;
    }

    static GameObject Panel(Transform parent, string name, float x, float y, float w, float h, bool active = true)
    {
        var go = Ui(parent, name, x, y, w, h);
        go.AddComponent<Image>();
        // The active flag is set last, after the Image is added, so a panel can be built hidden.
        go.SetActive(active);
        return go;
    }

    static Text Label(Transform parent, string name, string text, float x, float y, float w = 300, float h = 40)
    {
        var t = Ui(parent, name, x, y, w, h).AddComponent<Text>();
        t.text = text;
        // Labels take no raycasts, so a tap on a button's text reaches the button under it.
        t.raycastTarget = false;
        return t;
    }

    static Button Btn(Transform parent, string label, float x, float y, UnityAction onClick, float w = 220, float h = 60)
    {
        var go = Panel(parent, label + "Btn", x, y, w, h);
        // The text sits at the same point as its button and is its child; PrintScreen finds the
        // label there and does not print it again as plain text.
        Label(go.transform, "Text", label, x, y, w, h);
        var b = go.AddComponent<Button>();
        b.onClick.AddListener(onClick);
        return b;
    }

    /// <summary>A pop-up's box with its text, placed relative to the pop-up, which moves to the tap.</summary>
    static GameObject TextBox(Transform popUp, string name, float y, float h, out Text text)
    {
        // The box and its text use offsets from the pop-up, which sits at 0,0, so they move with
        // it when it moves.
        var box = Panel(popUp, name, 0, y, 300, h);
        text = Label(box.transform, "Text", "", 0, y);
        return box;
    }

    static Transform Child(Transform parent, string name, Vector3 local)
    {
        var t = new GameObject(name).transform;
        t.SetParent(parent, false);
        // Unlike Ui, this sets the position relative to the parent.
        t.localPosition = local;
        return t;
    }

    static T Slot<T>(Transform parent, string name, float x, float y) where T : ItemSlot
    {
        var go = Panel(parent, name, x, y, 100, 100);
        var slot = go.AddComponent<T>();
        // The image is named "Item" because PrintScreen looks for that name under an ItemSlot, and
        // it stays disabled until an item fills the slot.
        slot.ItemImage = Panel(go.transform, "Item", x, y, 80, 80).GetComponent<Image>();
        slot.ItemImage.enabled = false;
        // The quantity label sits 30 pixels right of and 30 below the slot centre, in its
        // bottom-right corner.
        slot.ItemQuantity = Label(go.transform, "Quantity", "", x + 30, y - 30, 40, 30);
        return slot;
    }

    static Grid Grid(Transform parent, string name, float x, float y, int columns)
    {
        // Grid rearranges the children in rows and columns, so the 10x10 size only holds the
        // anchor.
        var grid = Ui(parent, name, x, y, 10, 10).AddComponent<Grid>();
        grid.Columns = columns;
        return grid;
    }

    /// <summary>A child of the hero, high above it, so it follows the hero.</summary>
    static void Camera(Transform target)
    {
        // The MainCamera tag is what lets Camera.main find this camera.
        var go = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
        go.transform.SetParent(target, false);
        // Being a child 500 units above the hero, the camera follows the hero's moves.
        go.transform.localPosition = new Vector3(0, 500, 0);
    }

    static void Ground()
    {
        var box = new GameObject("Ground").AddComponent<BoxCollider>();
        // The ground spans 4000 by 4000 and is 1 deep; its centre at -0.5 puts its top face at
        // height 0.
        box.size = new Vector3(4000, 1, 4000);
        box.center = new Vector3(0, -0.5f, 0);
    }

    static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
    {
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        // Centring at half the height keeps the box bottom on the object's origin: a height of 4
        // gives a centre of 2.
        box.center = new Vector3(0, size.y / 2, 0);
        box.isTrigger = trigger;
        return box;
    }

    static Player Hero(Vector3 at)
    {
        // The Player tag and layer are looked up by name, so the layer number depends on the
        // engine's layer table.
        var go = new GameObject("Hero") { tag = "Player", layer = LayerMask.NameToLayer("Player") };
        go.transform.position = at;
        var controller = go.AddComponent<CharacterController>();
        controller.center = new Vector3(0, 1, 0);
        controller.radius = 1;
        var player = go.AddComponent<Player>();
        player.Animation = go.AddComponent<Animation>();
        player.SkillSource = Child(go.transform, "SkillSource", new Vector3(0, 1, 2));
        // The wrist effector is nested under the control reference child, one unit right, up and
        // forward of the hero.
        Child(Child(go.transform, "Character1_Ctrl_Reference", Vector3.zero), "Character1_Ctrl_RightWristEffector", new Vector3(1, 1, 1));

        // The HUD root is a 1x1 point at the screen centre; its children are placed in absolute
        // pixels.
        var hud = Ui(null, "Hud", 960, 540, 1, 1).transform;
        player.HealthBar = Panel(hud, "HealthBar", 200, 1040, 300, 30).GetComponent<Image>();
        // Like the labels, the health bar takes no taps, so taps pass to what lies beneath it.
        player.HealthBar.raycastTarget = false;
        player.HealthTxt = Label(hud, "HealthTxt", "", 200, 1000);
        Label(hud, "PowerLbl", "Power", 450, 1040, 100);
        player.PowerTxt = Label(hud, "PowerTxt", "", 550, 1040, 100);
        return player;
    }

    static SkillBarManager SkillBar()
    {
        var bar = Ui(null, "SkillBar", 1560, 90, 480, 120).AddComponent<SkillBarManager>();
        bar.SkillBg = new Sprite { name = "SkillBg" };
        bar.ActiveSkillBg = new Sprite { name = "ActiveSkillBg" };
        for (int i = 0; i < SkillBarManager.numSkillBarSlots; i++)
        {
            // Slots are 120 pixels apart from x 1380: slot 0 at 1380, slot 1 at 1500, slot 2 at
            // 1620.
            var go = Panel(bar.transform, "SkillBarSlot" + i, 1380 + i * 120, 90, 100, 100);
            var slot = go.AddComponent<SkillBarSlot>();
            slot.SkillBg = go.GetComponent<Image>();
            slot.SkillCooldown = go.AddComponent<SkillCooldown>();
            // The skill image is named "Skill" for PrintScreen and stays hidden until a skill is
            // placed in the slot.
            slot.SkillImage = Panel(go.transform, "Skill", 1380 + i * 120, 90, 80, 80).GetComponent<Image>();
            slot.SkillImage.enabled = false;
            bar.SkillBarSlots[i] = slot;
        }
        return bar;
    }

    static void Audio()
    {
        var audio = new GameObject("AudioManager").AddComponent<AudioManager>();
        audio.AudioSource = audio.gameObject.AddComponent<AudioSource>();
        audio.AttackClip = new AudioClip { name = "attack" };
    }

    // ---- scenes

    static void MainMenu()
    {
        // The purchaser exists before the Remove Ads button, whose click calls its method.
        var purchaser = new GameObject("Purchaser").AddComponent<Purchaser>();
        var canvas = Ui(null, "MainMenu", 960, 540, 1920, 1080);
        var menu = canvas.AddComponent<MainMenuManager>();
        menu.CanvasGroup = canvas.AddComponent<CanvasGroup>();
        // The menu starts fully transparent.
        menu.CanvasGroup.alpha = 0;
        // This loads the object built by the registered LoadingScreen prefab builder.
        menu.LoadingScreen = ((GameObject)Resources.Load("LoadingScreen")).GetComponent<LoadingScreen>();
        var t = canvas.transform;
        Label(t, "Title", "Main Menu", 960, 900);
        menu.PlayBtn = Btn(t, "Play", 960, 640, menu.Play);
        menu.RemoveAdsBtn = Btn(t, "Remove Ads", 960, 520, purchaser.BuyNonConsumable, 400);
        Btn(t, "Sign In", 960, 400, menu.SignIn);
        Btn(t, "Achievements", 760, 280, menu.ShowAchievements);
        Btn(t, "Leaderboard", 1160, 280, menu.ShowLeaderboard);
        // The sign-in failure panel starts hidden.
        menu.SignInCanvas = Panel(t, "SignInCanvas", 960, 540, 900, 500, false);
        Label(menu.SignInCanvas.transform, "Text", "Sign-in failed.", 960, 640);
        Btn(menu.SignInCanvas.transform, "Play without signing in", 960, 500, menu.NoSignIn, 500);
    }

    static void MainScene()
    {
        var player = Hero(new Vector3(100, 0, 20));
        Camera(player.transform);
        Ground();
        Audio();
        var ads = new GameObject("AdManager").AddComponent<AdManager>();
        ads.AdUnitId = "banner";
        var purchaser = new GameObject("Purchaser").AddComponent<Purchaser>();
        new GameObject("FPSDisplay").AddComponent<FPSDisplay>();
        var bar = SkillBar();

        // The menu root sits near the right edge; its toggles are placed below.
        var menu = Ui(null, "Menu", 1840, 800, 1, 1).AddComponent<MenuManager>();
        var inventory = Bag(out var panel);
        var skills = SkillList();
        // Trophies, Settings, Bag and Skills all share one 1200x800 area centred at 700,560 and
        // start hidden.
        var trophies = Panel(null, "Trophies", 700, 560, 1200, 800, false).AddComponent<TrophyPanel>();
        Label(trophies.transform, "Title", "Trophies", 700, 920);
        Btn(trophies.transform, "Achievements", 700, 600, trophies.ShowAchievements);
        Btn(trophies.transform, "Leaderboard", 700, 480, trophies.ShowLeaderboard);
        var settings = Panel(null, "Settings", 700, 560, 1200, 800, false).AddComponent<SettingsPanel>();
        Label(settings.transform, "Title", "Settings", 700, 920);
        settings.RemoveAdsBtn = Btn(settings.transform, "Remove Ads", 700, 600, purchaser.BuyNonConsumable, 400);
        // The rate prompt is built before the Settings "Rate us" button, whose click opens it.
        var rate = Panel(null, "RatePrompt", 960, 540, 700, 300, false).AddComponent<RateManager>();
        Label(rate.transform, "Text", "Enjoying the game? Rate it!", 960, 620, 500);
        Btn(rate.transform, "Rate", 860, 480, rate.Rate);
        Btn(rate.transform, "Later", 1100, 480, rate.CloseRate);
        Btn(settings.transform, "Rate us", 700, 480, rate.OpenRate);
        // The toggles stack downward 90 pixels apart: Bag at 1020, Skills at 930, Trophies at 840,
        // Settings at 750.
        float y = 1020;
        foreach (var (name, target) in new[] { ("Bag", inventory.gameObject), ("Skills", skills.gameObject), ("Trophies", trophies.gameObject), ("Settings", settings.gameObject) })
        {
            var go = Panel(menu.transform, name + "Toggle", 1840, y, 140, 70);
            Label(go.transform, "Text", name, 1840, y, 140, 70);
            var toggle = go.AddComponent<Toggle>();
            // SetAsActive first, so the other menu closes before this one opens.
            toggle.onValueChanged.AddListener(on => menu.SetAsActive(go));
            // The toggle's new value is passed to SetActive, so switching it off hides the panel
            // again.
            toggle.onValueChanged.AddListener(target.SetActive);
            y -= 90;
        }

        var loot = Panel(null, "LootPanel", 960, 540, 900, 600, false).AddComponent<LootManager>();
        // The loot panel is handed the same bag that GameData gets.
        loot.Inventory = inventory;
        Label(loot.transform, "Title", "Loot", 960, 800);
        // Looted items are laid out six to a row on 110-pixel cells.
        Grid(loot.transform, "Loot", 700, 620, 6).Cell = 110;
        Label(loot.transform, "GoldLbl", "Gold", 700, 740, 100);
        loot.GoldTxt = Label(loot.transform, "GoldTxt", "", 800, 740, 100);
        Label(loot.transform, "PowerLbl", "Power", 1050, 740, 100);
        loot.PowerTxt = Label(loot.transform, "PowerTxt", "", 1150, 740, 100);
        Btn(loot.transform, "Take all", 840, 320, loot.TakeAll);
        Btn(loot.transform, "Close", 1080, 320, loot.Close);

        var dialogues = new GameObject("PlayerDialogueManager").AddComponent<PlayerDialogueManager>();
        var dialogue = Panel(null, "PlayerDialogue0", 960, 800, 1000, 200, false).AddComponent<PlayerDialogue>();
        Label(dialogue.transform, "Text", "A cold wind blows from the east. Something is out there.", 960, 840, 900);
        // 0 is this dialogue's index in the PlayerDialogues list set below.
        Btn(dialogue.transform, "Close", 960, 750, () => dialogues.Close(0));
        dialogues.PlayerDialogues = new List<PlayerDialogue> { dialogue };
        // The trigger sits on Ignore Raycast so taps pass through it, and its Id 0 matches the
        // dialogue at index 0.
        var trigger = new GameObject("DialogueTrigger") { layer = IgnoreRaycast };
        trigger.transform.position = new Vector3(80, 0, -10);
        Box(trigger, new Vector3(10, 4, 10), true);
        trigger.AddComponent<PlayerDialogueTrigger>().Id = 0;

        var npc = Trader();
        // The Building tag is what PrintScreen reports as a building.
        var forge = new GameObject("Forge") { tag = "Building" };
        forge.transform.position = new Vector3(60, 0, 50);
        Box(forge, new Vector3(8, 6, 8));
        var building = forge.AddComponent<Building>();
        building.BuildingCanvas = Panel(null, "ForgeCanvas", 960, 540, 800, 400, false);
        Label(building.BuildingCanvas.transform, "Text", "Forge: the fire is cold today.", 960, 600, 600);
        // Close hides the canvas itself and does not go through the Building component.
        Btn(building.BuildingCanvas.transform, "Close", 960, 440, () => building.BuildingCanvas.SetActive(false));

        var area = new GameObject("WorldSpawnArea") { layer = IgnoreRaycast };
        area.transform.position = new Vector3(150, 0, 20);
        Box(area, new Vector3(40, 2, 60), true);
        var spawner = area.AddComponent<WorldSpawnArea>();
        // Enemy types and rarities pair by index: Goblin with 70, Shaman with 30.
        spawner.EnemyTypes = new List<string> { "Goblin", "Shaman" };
        spawner.EnemyRarity = new List<int> { 70, 30 };
        // The area holds at most 3 spawns, each a group of 1 to 3.
        spawner.SpawnLimit = 3;
        spawner.GroupSizeMin = 1;
        spawner.GroupSizeMax = 3;

        // GameData is created after every object it refers to and is filled in right after.
        var data = new GameObject("GameData").AddComponent<GameData>();
        data.Player = player;
        data.SkillBarManager = bar;
        data.SkillListManager = skills;
        data.Inventory = inventory;
        data.CharacterPanel = panel;
        data.PlayerDialogueManager = dialogues;
        data.LootManager = loot;
        data.AdManager = ads;
        // The trader is the only NPC in this scene.
        data.Npcs = new[] { npc };
    }

    static Inventory Bag(out CharacterPanel panel)
    {
        var bag = Panel(null, "Bag", 700, 560, 1200, 800, false).AddComponent<Inventory>();
        var t = bag.transform;
        Label(t, "Title", "Bag", 700, 920);
        Label(t, "GoldLbl", "Gold", 250, 920, 100);
        bag.GoldTxt = Label(t, "GoldTxt", "", 350, 920, 100);
        for (int i = 0; i < Inventory.numItemSlots; i++)
            bag.ItemSlots[i] = Slot<ItemSlot>(t, "Slot" + i, 250 + i % 4 * 110, 820 - i / 4 * 110);

        panel = Ui(t, "CharacterPanel", 1000, 560, 500, 700).AddComponent<CharacterPanel>();
        Label(panel.transform, "WeaponLbl", "Weapon", 1000, 880);
        // The bag and the character panel share the same weapon slot.
        bag.WeaponSlot = panel.WeaponSlot = Slot<WeaponSlot>(panel.transform, "WeaponSlot", 1000, 800);
        Label(panel.transform, "ModulesLbl", "Modules: power, health, attack speed, damage, speed", 1000, 680, 600);
        for (int i = 0; i < panel.ModuleSlots.Length; i++)
            panel.ModuleSlots[i] = Slot<ModuleSlot>(panel.transform, "ModuleSlot" + i, 780 + i * 110, 600);
        // The bag is given the panel's array itself, so both see the same module slots.
        bag.ModuleSlots = panel.ModuleSlots;

        bag.ItemPopUp = Panel(t, "ItemPopUp", 0, 0, 320, 300, false).AddComponent<ItemPopUp>();
        var popUp = bag.ItemPopUp.transform;
        // The out argument fills the pop-up's text field directly as the box is built.
        bag.ItemPopUp.ItemName = TextBox(popUp, "ItemName", 100, 50, out bag.ItemPopUp.ItemNameTxt);
        bag.ItemPopUp.ItemDesc = TextBox(popUp, "ItemDesc", 10, 100, out bag.ItemPopUp.ItemDescTxt);
        bag.ItemPopUp.EquipBtn = Btn(popUp, "Equip", 0, -100, bag.Equip).gameObject;
        // DraggedOnTop is an empty 1x1 point inside the bag.
        bag.DraggedOnTop = Ui(t, "DraggedOnTop", 700, 560, 1, 1);
        return bag;
    }

    static SkillListManager SkillList()
    {
        var list = Panel(null, "Skills", 700, 560, 1200, 800, false).AddComponent<SkillListManager>();
        var t = list.transform;
        Label(t, "Title", "Skills", 700, 920);
        // The slot prefab comes from the registered SkillListSlot builder.
        list.SlotPrefab = (GameObject)Resources.Load("SkillListSlot");
        list.SkillList = Grid(t, "SkillList", 300, 800, 6).gameObject;
        // The dragged image starts hidden and takes no raycasts, so a drag does not land on the
        // image itself.
        list.DraggedClone = Panel(t, "DraggedClone", 700, 560, 80, 80).GetComponent<Image>();
        list.DraggedClone.enabled = false;
        list.DraggedClone.raycastTarget = false;

        list.SkillPopUp = Panel(t, "SkillPopUp", 0, 0, 320, 300, false).AddComponent<SkillPopUp>();
        var popUp = list.SkillPopUp.transform;
        list.SkillPopUp.SkillName = TextBox(popUp, "SkillName", 100, 50, out list.SkillPopUp.SkillNameTxt);
        // The description box is stored in the field ItemDesc, as the pop-up names it.
        list.SkillPopUp.ItemDesc = TextBox(popUp, "SkillDesc", 10, 100, out list.SkillPopUp.SkillDescTxt);
        // A tap on Unlock in the pop-up opens the confirm panel built next.
        list.SkillPopUp.UnlockBtn = Btn(popUp, "Unlock", 0, -100, list.OpenUnlockUI).gameObject;

        list.UnlockUI = Panel(t, "UnlockUI", 700, 560, 700, 300, false);
        Label(list.UnlockUI.transform, "Text", "Unlock this skill for one Capacity Enhancer?", 700, 640, 600);
        Btn(list.UnlockUI.transform, "Unlock", 580, 480, list.Unlock);
        Btn(list.UnlockUI.transform, "Cancel", 820, 480, list.CloseUnlockUI);
        list.FailedUnlockUI = Panel(t, "FailedUnlockUI", 700, 560, 700, 300, false);
        Label(list.FailedUnlockUI.transform, "Text", "You need a Capacity Enhancer.", 700, 640, 600);
        Btn(list.FailedUnlockUI.transform, "OK", 700, 480, list.CloseFailedUnlockUI);
        return list;
    }

    static Npc Trader()
    {
        var go = new GameObject("Trader") { tag = "NPC" };
        go.transform.position = new Vector3(120, 0, 30);
        Box(go, new Vector3(4, 4, 4));
        var npc = go.AddComponent<Npc>();
        npc.Dialogues = new List<string> { "Welcome, traveller.", "Monsters roam east of here.", "Bring me gold or crystals and we can trade." };
        // Item ids, prices and money types pair by index, and their order matches the goods rows
        // built below.
        npc.ItemId = new List<int> { 0, 2 };
        npc.ItemCurrentPrice = new List<int> { 100, 3 };
        npc.MoneyType = new List<int> { -1, 8 };
        npc.NpcCanvas = Ui(null, "NpcCanvas", 960, 540, 1, 1);
        // The NPC canvas is hidden right after it is built; its two panels also start hidden.
        npc.NpcCanvas.SetActive(false);
        var c = npc.NpcCanvas.transform;
        npc.FirstTalkUI = Panel(c, "FirstTalkUI", 960, 540, 900, 400, false);
        npc.DialogueTxt = Label(npc.FirstTalkUI.transform, "DialogueTxt", "", 960, 620, 800);
        Btn(npc.FirstTalkUI.transform, "Next", 960, 420, npc.Next);
        npc.TalkUI = Panel(c, "TalkUI", 960, 540, 900, 500, false);
        var shop = npc.TalkUI.transform;
        Label(shop, "Title", "Trader", 960, 740);
        npc.PriceTxt = new List<Text>();
        var goods = new[] { ("Capacity Enhancer", "gold"), ("Health Module", "crystals") };
        for (int i = 0; i < goods.Length; i++)
        {
            // A for loop has one shared i, so each lambda needs its own copy; without it both Buy
            // buttons would call Buy(2).
            int id = i;
            // Rows are 120 pixels apart: the first good at y 640, the second at 520.
            Label(shop, "Good" + i, goods[i].Item1, 700, 640 - i * 120);
            npc.PriceTxt.Add(Label(shop, "Price" + i, "", 950, 640 - i * 120, 100));
            Label(shop, "Money" + i, goods[i].Item2, 1050, 640 - i * 120, 100);
            Btn(shop, "Buy", 1250, 640 - i * 120, () => npc.Buy(id), 160);
        }
        Btn(shop, "Close", 960, 340, npc.Close);
        return npc;
    }

    static void Fight()
    {
        // The fight hero starts at the origin, with the spawn area 40 units ahead on z.
        var player = Hero(Vector3.zero);
        Camera(player.transform);
        Ground();
        Audio();
        var bar = SkillBar();
        var area = new GameObject("FightSpawnArea") { layer = IgnoreRaycast };
        area.transform.position = new Vector3(0, 0, 40);
        Box(area, new Vector3(40, 2, 20), true);
        area.AddComponent<FightSpawnArea>();
        var data = new GameObject("GameData").AddComponent<GameData>();
        // With FightMap set, GameData loads only the player and skill bar data, so this scene
        // builds no bag, loot panel or NPCs.
        data.FightMap = true;
        data.Player = player;
        data.SkillBarManager = bar;
    }

    // ---- prefabs

    static GameObject LoadingScreen()
    {
        var go = Panel(null, "LoadingScreen", 960, 540, 1920, 1080);
        var screen = go.AddComponent<LoadingScreen>();
        screen.CanvasGroup = go.AddComponent<CanvasGroup>();
        // The loading screen covers the whole screen and starts fully transparent.
        screen.CanvasGroup.alpha = 0;
        Label(go.transform, "Text", "Loading...", 960, 540);
        return go;
    }

    static GameObject SkillListSlot()
    {
        // The slot is built at 0,0; the skill list's grid moves it into place.
        var go = Panel(null, "SkillListSlot", 0, 0, 100, 100);
        var slot = go.AddComponent<SkillListSlot>();
        slot.SkillImage = Panel(go.transform, "Skill", 0, 0, 80, 80).GetComponent<Image>();
        slot.SkillImage.enabled = false;
        return go;
    }

    static GameObject DamagePopUp()
    {
        var go = new GameObject("DamagePopUp");
        // The pop-up carries a SkillCooldown of 0.6 seconds.
        go.AddComponent<SkillCooldown>().Cooldown = 0.6f;
        go.AddComponent<Text>().raycastTarget = false;
        go.AddComponent<DamagePopUp>();
        return go;
    }

    static GameObject Enemy(string link)
    {
        var go = new GameObject(link) { layer = LayerMask.NameToLayer("Enemy") };
        Box(go, new Vector3(4, 4, 4));
        // The enemy's agent stops 6 units short of its destination.
        go.AddComponent<NavMeshAgent>().stoppingDistance = 6;
        go.AddComponent<Animation>();
        var enemy = go.AddComponent<EnemyController>();
        enemy.EName = link;
        enemy.Renderer = go.AddComponent<Renderer>();
        enemy.SkillSource = Child(go.transform, "SkillSource", new Vector3(0, 2, 2));
        Child(Child(go.transform, "Character1_Ctrl_Reference", Vector3.zero), "Character1_Ctrl_RightWristEffector", new Vector3(1, 2, 1));
        var canvas = Ui(go.transform, "EnemyCanvas", 0, 0, 10, 4, 0).transform;
        var infos = Ui(canvas, "GroupInfos", 0, 0, 10, 4, 0);
        infos.AddComponent<Image>().raycastTarget = false;
        // The name path EnemyCanvas/GroupInfos/Text is the one PrintScreen reads for enemy groups.
        Ui(infos.transform, "Text", 0, 0, 10, 4, 0).AddComponent<Text>().raycastTarget = false;
        var healthBg = Ui(canvas, "HealthBG", 0, 0, 10, 1, 0);
        healthBg.AddComponent<Image>().raycastTarget = false;
        // The health bar is a child of its background, and the controller keeps only the bar.
        enemy.HealthBar = Ui(healthBg.transform, "HealthBar", 0, 0, 10, 1, 0).AddComponent<Image>();
        enemy.HealthBar.raycastTarget = false;
        return go;
    }

    static GameObject Effect(string name)
    {
        var go = new GameObject(name) { layer = IgnoreRaycast };
        // Effects sit on Ignore Raycast, and their particle system runs for 1 second.
        go.AddComponent<ParticleSystem>().main.duration = 1;
        return go;
    }

    static GameObject Zone(string name, float radius)
    {
        var go = Effect(name);
        var capsule = go.AddComponent<CapsuleCollider>();
        capsule.radius = radius;
        capsule.height = 4;
        // A height of 4 centred at 2 makes the zone span heights 0 to 4.
        capsule.center = new Vector3(0, 2, 0);
        capsule.isTrigger = true;
        // The zone's trigger script is handed its capsule.
        go.AddComponent<AttackZoneTrigger>().Capsule = capsule;
        return go;
    }

    static GameObject Bolt(string name)
    {
        var go = Effect(name);
        go.AddComponent<Rigidbody>();
        var sphere = go.AddComponent<SphereCollider>();
        sphere.radius = 1.5f;
        // The bolt gets a Rigidbody and a trigger sphere with a radius of 1.5.
        sphere.isTrigger = true;
        return go;
    }
}

/// <summary>Lays its children out in rows, as a grid layout group does in a Unity scene.</summary>
public class Grid : MonoBehaviour
{
    /// <summary>
    /// The defaults are 120-pixel cells, six to a row.
    /// </summary>
    public float Cell = 120;
    public int Columns = 6;

    void OnEnable() { Arrange(); }
    /// <summary>
    /// Arranging on each Update also places children added after the grid was enabled.
    /// </summary>
    void Update() { Arrange(); }

    void Arrange()
    {
        int i = 0;
        foreach (Transform child in transform)
        {
            // Children fill rows left to right and go downward: with 6 columns and 120-pixel
            // cells, child 7 sits at 120, -120.
            child.localPosition = new Vector3(i % Columns * Cell, -(i / Columns) * Cell, 0);
            i++;
        }
    }
}
