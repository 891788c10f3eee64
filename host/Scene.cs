/*
 * Builds every object and component of the game in code and wires their inspector fields, with
 * blank materials, clips, fonts and atlases in place of art. The constructor makes the inactive
 * Scene root and an inactive PREFABS holder for templates, attaches the GameController, then build
 * fills WORLD, UI and POPUPS. Start only activates the root, so components wake with every field
 * set while PREFABS stays asleep. The builder steps run in an order later ones rely on: pool sets
 * game.bonusDropper before TableState and SlotMachine read it, table creates the dropper and
 * costumes before the screens add to them, and options creates the fonts that editorTools reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the engine's scene file holds: every object and component of the game with its inspector
/// fields set, art as blank placeholders. The scene is built under an inactive root, so every field is
/// set before any Awake; Start switches it on. Objects that the host's commands name have plain unique
/// names (see README). Geometry: a screen point (x, y) is the world point (x, y) and the cameras look
/// along +z from z = -50, so every tappable object sits at its own (x, y).
/// </summary>
public class Scene
{
    /// <summary>
    /// Parent of everything built. It is inactive from the constructor's first step until Start.
    /// </summary>
    public readonly GameObject root;
    /// <summary>
    /// Nearly every builder step writes references into this controller, and Session reads game
    /// state through it.
    /// </summary>
    public readonly GameController game;

    /// <summary>
    /// Holder for templates: pool originals, effects, fonts, atlases and costume characters. Start
    /// activates only the root, so these stay asleep as long as PREFABS stays inactive.
    /// </summary>
    readonly GameObject prefabs;
    /// <summary>
    /// One AudioClip per name, shared: audio_slotStop is the same object on all three reels and on
    /// the jackpot reel.
    /// </summary>
    readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();
    /// <summary>
    /// label() gives this font to every label, and CheckAtlas has it as the font to replace.
    /// </summary>
    readonly UIFont defaultFont;
    /// <summary>
    /// Kept as a field because mainScreen later fills its coinLights.
    /// </summary>
    CoinDropper dropper;
    /// <summary>
    /// Created in options and read by editorTools, so options must run first.
    /// </summary>
    LocalizedFontSettings fonts;

    public Scene()
    {
        root = new GameObject("Scene");
        // Deactivated before anything is added, so no component wakes while its fields are still
        // being set.
        root.SetActive(false);
        prefabs = obj("PREFABS", root);
        prefabs.SetActive(false);
        // Made before build because label() hands this font to every label.
        defaultFont = add<UIFont>("Font_Default", prefabs);

        // The controller exists before build because every builder step writes into it.
        game = obj("GameController", root).AddComponent<GameController>();
        build();
    }

    public void Start()
    {
        // Activates the whole hierarchy at once. Objects built switched off (the other tables, the
        // pop-up roots, PREFABS) stay off.
        root.SetActive(true);
    }

    // ------------------------------------------------------------------ helpers

    static GameObject obj(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
    {
        // The position is local to the parent: the table items sit relative to COINS at y -5, not
        // to the world origin.
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// A component on a fresh child object at the parent's origin.
    /// </summary>
    static T add<T>(string name, GameObject parent) where T : Component
    {
        return obj(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// Every label gets the default font, and its text is empty unless one is given.
    /// </summary>
    UILabel label(string name, GameObject parent, string text = "")
    {
        UILabel l = add<UILabel>(name, parent);
        l.text = text;
        l.font = defaultFont;
        return l;
    }

    /// <summary>
    /// Generic so the same helper makes UISlicedSprite as well as UISprite.
    /// </summary>
    static T sprite<T>(string name, GameObject parent, string spriteName) where T : UISprite
    {
        T s = add<T>(name, parent);
        s.spriteName = spriteName;
        return s;
    }

    // Tweens wait, switched off, until the game plays them.
    static T tween<T>(GameObject go, float duration, GameObject receiver = null, string call = null) where T : UITweener
    {
        // When the tween finishes, the receiver is sent the named method. Both stay null for
        // tweens nobody waits on.
        T t = go.AddComponent<T>();
        t.enabled = false;
        t.duration = duration;
        t.eventReceiver = receiver;
        t.callWhenFinished = call;
        return t;
    }

    static Material material(string name)
    {
        // A blank material carrying only its name.
        Material m = new Material();
        m.name = name;
        return m;
    }

    AudioClip clip(string name)
    {
        AudioClip c;
        // The first request creates the clip under its name, and later requests return that same
        // object.
        if (!clips.TryGetValue(name, out c))
        {
            c = new AudioClip();
            c.name = name;
            clips[name] = c;
        }
        return c;
    }

    // A pointer target: a box the rays can hit, with its own rigidbody.
    static void tappable(GameObject go, float size, int layer = 0)
    {
        // The layer is 0 unless given, and only the dropper uses 10. The box is size by size by 1,
        // so the Wheel's 6 covers 3 units either side of its centre. The body is kinematic, so
        // physics forces do not move the target.
        go.layer = layer;
        go.AddComponent<BoxCollider>().size = new Vector3(size, size, 1);
        go.AddComponent<Rigidbody>().isKinematic = true;
    }

    static MeshRenderer meshRenderer(GameObject go, string materialName)
    {
        MeshRenderer r = go.AddComponent<MeshRenderer>();
        r.material = material(materialName);
        return r;
    }

    static ButtonController button(string name, GameObject parent, GameController game, ButtonController.ButtonAction action)
    {
        // Buttons get no collider, unlike tappable objects, so the host reaches them with click
        // rather than tap.
        ButtonController b = add<ButtonController>(name, parent);
        b.buttonAction = action;
        b.gameController = game;
        return b;
    }

    static GameObject effect(string name, GameObject parent, float duration)
    {
        // An effect template: a particle system with the given duration plus an auto-destruct
        // component. Callers place these under PREFABS.
        GameObject fx = obj(name, parent);
        fx.AddComponent<ParticleSystem>().duration = duration;
        fx.AddComponent<CFX_AutoDestructShuriken>();
        return fx;
    }

    // ------------------------------------------------------------------ the scene

    void build()
    {
        // Program's inWorld test depends on the name WORLD: labels under it are shown only when
        // they are in the camera's view.
        GameObject world = obj("WORLD", root);
        GameObject ui = obj("UI", root);
        GameObject popUps = obj("POPUPS", root);

        // The order of these calls lets later steps read fields that earlier ones set.
        services(world);
        GameObject coins = table(world);
        screens(ui, coins);
        popUpsAndDialogs(popUps);
        editorTools(world, ui);
    }

    void services(GameObject world)
    {
        // App settings, filled with fixed values for the Google platform.
        AppConfigController config = add<AppConfigController>("AppConfig", world);
        config.appConfig = new AppConfig();
        config.appConfig.quitAppConfirmText = "Quit";
        config.appConfig.quitAppCancelText = "Cancel";
        config.appConfig.reviewURL = "https://store.example.com/review";
        config.appConfig.version = "1.0.0";
        config.appConfig.privacyPolicyLink = "https://www.example.com/privacy";
        config.appConfig.productSKUPrefix = "com.example.coinpusher.";
        config.appConfig.platform = Platform.Google;

        GameObject sfx = obj("SFX", world);
        sfx.AddComponent<AudioSource>();
        sfx.AddComponent<SFXController>();

        MusicController music = add<MusicController>("Music", world);
        // The music source lives on the Music object itself and starts loaded with the normal
        // track.
        music.as_BGM = music.gameObject.AddComponent<AudioSource>();
        music.music_Normal = clip("music_Normal");
        music.music_Odie = clip("music_Odie");
        music.music_Arlene = clip("music_Arlene");
        music.music_Orson = clip("music_Orson");
        music.music_Jackpot = clip("music_Jackpot");
        music.music_JackpotTapBox = clip("music_JackpotTapBox");
        music.music_JackpotSlot = clip("music_JackpotSlot");
        music.as_BGM.clip = music.music_Normal;
        game.musicController = music;

        add<PurchaseController>("Purchase", world);
        add<TutorialListener>("TutorialListener", world);

        // Tagged MainCamera so that Camera.main, which Program uses for its view test, finds it.
        // It starts at (0, 0), looking along +z from z -50.
        GameObject cameraObject = obj("MainCamera", world, 0, 0, -50);
        cameraObject.tag = "MainCamera";
        game.mainCam = cameraObject.AddComponent<Camera>();
        // Camera targets, one per view, each with x matching what that view shows. camT_wheel at
        // 30 matches the Wheel, and camT_slot at 40 matches the jackpot reel at 40 and the handle
        // at 44. camT_boxes at 55 matches boxes at 50, 55 and 60, all within 8 across.
        game.camT_game = obj("camT_game", world, 0, 0, -50).transform;
        game.camT_wheel = obj("camT_wheel", world, 30, 0, -50).transform;
        game.camT_slot = obj("camT_slot", world, 40, 0, -50).transform;
        game.camT_boxes = obj("camT_boxes", world, 55, 0, -50).transform;
        game.camT_dressing = obj("camT_dressing", world, -30, 0, -50).transform;
        // The title camera stands at y -20 and rotates about TitleCenter, straight in front of it.
        // StartButton is placed at the same (0, -20).
        GameObject titleCamera = obj("camT_title", world, 0, -20, -50);
        game.camT_title = titleCamera.transform;
        CFX_Demo_RotateCamera rotate = titleCamera.AddComponent<CFX_Demo_RotateCamera>();
        rotate.rotationCenter = obj("TitleCenter", world, 0, -20, 0).transform;

        // Character positions per view, with x matching the camera targets.
        game.chaT_game = obj("chaT_game", world, 0, 5, 20).transform;
        game.chaT_wheel = obj("chaT_wheel", world, 30, 5, 10).transform;
        game.chaT_slot = obj("chaT_slot", world, 40, 5, 10).transform;
        game.chaT_boxes = obj("chaT_boxes", world, 55, 5, 10).transform;
        game.chaT_dressing = obj("chaT_dressing", world, -30, 0, 10).transform;

        game.audio_levelUp = clip("audio_levelUp");
        game.audio_WinJackpot = clip("audio_WinJackpot");
        // The GameController's own AudioSource, added beside the two clips just assigned.
        game.gameObject.AddComponent<AudioSource>();
    }

    GameObject table(GameObject world)
    {
        // Container for the items on the table. Session finds it by the name COINS, and the
        // starting items are placed relative to its (0, -5).
        GameObject coins = obj("COINS", world, 0, -5, 0);
        GameObject pushers = obj("TABLE", world);

        // The main table stays on; the three character tables and their characters start off.
        game.table_Main = obj("table_Main", pushers);
        game.table_Odie = obj("table_Odie", pushers);
        game.table_Arlene = obj("table_Arlene", pushers);
        game.table_Orson = obj("table_Orson", pushers);
        game.table_Odie.SetActive(false);
        game.table_Arlene.SetActive(false);
        game.table_Orson.SetActive(false);
        game.character_Odie = obj("character_Odie", pushers);
        game.character_Arlene = obj("character_Arlene", pushers);
        game.character_Orson = obj("character_Orson", pushers);
        game.character_Odie.SetActive(false);
        game.character_Arlene.SetActive(false);
        game.character_Orson.SetActive(false);

        game.mat_pusherMain = material("mat_pusherMain");
        game.mat_pusherOdie = material("mat_pusherOdie");
        game.mat_pusherArlene = material("mat_pusherArlene");
        game.mat_pusherOrson = material("mat_pusherOrson");

        // The pusher's collider is a trigger and it wears the main pusher material. The other
        // three pusher materials are held on the controller.
        GameObject pusher = obj("PUSHER", pushers, 0, -5, 0);
        pusher.AddComponent<MeshRenderer>().material = game.mat_pusherMain;
        pusher.AddComponent<BoxCollider>().isTrigger = true;
        game.pusherController = pusher.AddComponent<PusherController>();

        // Four wall sets, of which only the normal set starts on.
        WallController walls = add<WallController>("Walls", pushers);
        walls.gameController = game;
        walls.walls_Normal = obj("walls_Normal", walls.gameObject);
        walls.walls_Odie = obj("walls_Odie", walls.gameObject);
        walls.walls_Arlene = obj("walls_Arlene", walls.gameObject);
        walls.walls_Orson = obj("walls_Orson", walls.gameObject);
        walls.walls_Odie.SetActive(false);
        walls.walls_Arlene.SetActive(false);
        walls.walls_Orson.SetActive(false);
        game.wallController = walls;

        // Spawn effect templates, one for coins and one for other items, both under PREFABS.
        GameObject spawnCoin = effect("fx_spawn_coin", prefabs, 0.5f);
        spawnCoin.AddComponent<CFX_Demo_RandomDir>();
        GameObject spawnOther = effect("fx_spawn_other", prefabs, 0.5f);
        spawnOther.AddComponent<CFX2_AutoRotate>();

        // pool must run before the steps below because it sets game.bonusDropper, which TableState
        // and SlotMachine read.
        pool(world, coins, spawnCoin, spawnOther);
        killers(world);

        dropper = add<CoinDropper>("Dropper", world);
        // Placed 10 above the camera's centre, inside the 12 of Program's view test, so tap
        // Dropper reaches it from the main view.
        dropper.transform.localPosition = new Vector3(0, 10, 0);
        tappable(dropper.gameObject, 4, 10);
        dropper.gameController = game;
        dropper.prefab_spawnEffect_Coin = spawnCoin;
        dropper.audio_dropCoin = clip("audio_dropCoin");
        dropper.audio_noCoin = clip("audio_noCoin");
        dropper.coinContainer = coins;
        // Empty here; mainScreen adds the five coin lights.
        dropper.coinLights = new List<UISprite>();

        TableState tableState = add<TableState>("TableState", world);
        tableState.CoinsContainer = coins;
        tableState.bonusDropper = game.bonusDropper;
        game.tableState = tableState;

        slotMachine(world);
        jackpot(world);
        characters(world);

        // Level-up template: two spark effects under one parent that destroys itself once it has
        // no children left.
        GameObject levelUp = obj("fx_levelup", prefabs);
        levelUp.AddComponent<CFX_AutodestructWhenNoChildren>();
        for (int i = 0; i < 2; i++)
            effect("fx_levelup_spark", levelUp, 1f).AddComponent<CFX_Demo_RandomDirectionTranslate>();
        game.prefab_LevelUpEffect = levelUp;

        return coins;
    }

    // One pool item: the item (DropPoolProfile) holding the physical piece (CoinController).
    GameObject poolItem(string name, GameObject parent, DropType dropType, CoinController.CoinType coinType)
    {
        // The item object carries DropPoolProfile, and its child piece carries the collider, body
        // and CoinController. The host's fall command touches the piece's collider, through
        // go_item.
        GameObject item = obj(name, parent);
        GameObject piece = obj("piece", item);
        piece.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
        Rigidbody body = piece.AddComponent<Rigidbody>();
        // No gravity and kinematic, so a piece stays where it is placed until code changes its
        // body.
        body.useGravity = false;
        body.isKinematic = true;
        CoinController coin = piece.AddComponent<CoinController>();
        coin.coinType = coinType;
        coin.audio_collideTable = clip("audio_collideTable");
        coin.audio_collideCoins = clip("audio_collideCoins");
        DropPoolProfile profile = item.AddComponent<DropPoolProfile>();
        profile.dropType = dropType;
        profile.rigidBody = body;
        profile.go_item = piece;
        profile.coinController = coin;
        return item;
    }

    void pool(GameObject world, GameObject coins, GameObject spawnCoin, GameObject spawnOther)
    {
        PoolManager pool = add<PoolManager>("POOL", world);
        // Idle copies wait at POOL_PLACE, at (200, 200), far outside every camera view.
        pool.t_objPlace = obj("POOL_PLACE", world, 200, 200, 0).transform;
        GameObject place = pool.t_objPlace.gameObject;

        // One original per DropType to copy from, kept under the sleeping PREFABS.
        pool.go_hexagonCoin1 = poolItem("item_coin_1", prefabs, DropType.HexagonCoin1, CoinController.CoinType.Coin_1);
        pool.go_polygonCoin1 = poolItem("item_coin_1_polygon", prefabs, DropType.PolygonCoin1, CoinController.CoinType.Coin_1);
        pool.go_coin2 = poolItem("item_coin_2", prefabs, DropType.Coin2, CoinController.CoinType.Coin_2);
        pool.go_coin3 = poolItem("item_coin_3", prefabs, DropType.Coin3, CoinController.CoinType.Coin_3);
        pool.go_coinGiant = poolItem("item_coin_giant", prefabs, DropType.CoinGiant, CoinController.CoinType.Coin_Giant);
        pool.go_extend = poolItem("item_function_extend", prefabs, DropType.Extend, CoinController.CoinType.Function_Extend);
        pool.go_giant = poolItem("item_function_giant", prefabs, DropType.Giant, CoinController.CoinType.Function_Giant);
        pool.go_shower = poolItem("item_function_shower", prefabs, DropType.Shower, CoinController.CoinType.Function_Shower);
        pool.go_speed = poolItem("item_function_speed", prefabs, DropType.Speed, CoinController.CoinType.Function_Speed);
        pool.go_wall = poolItem("item_function_wall", prefabs, DropType.Wall, CoinController.CoinType.Function_Wall);
        pool.go_xp15 = poolItem("item_xp_15", prefabs, DropType.XP15, CoinController.CoinType.XP_15);
        pool.go_xp30 = poolItem("item_xp_30", prefabs, DropType.XP30, CoinController.CoinType.XP_30);
        pool.go_xp50 = poolItem("item_xp_50", prefabs, DropType.XP50, CoinController.CoinType.XP_50);
        pool.go_box = poolItem("item_box", prefabs, DropType.Box, CoinController.CoinType.MysteryBox);
        pool.go_egg = poolItem("item_capsule", prefabs, DropType.Egg, CoinController.CoinType.Egg);

        // Idle copies ready for reuse: ten 1-coins, three each of the 2- and 3-coins, two
        // capsules, and one of every other kind. The polygon coin gets none.
        pool.list_hexagonCoin1 = idle(place, 10, "item_coin_1", DropType.HexagonCoin1, CoinController.CoinType.Coin_1);
        pool.list_polygonCoin1 = new List<DropPoolProfile>();
        pool.list_coin2 = idle(place, 3, "item_coin_2", DropType.Coin2, CoinController.CoinType.Coin_2);
        pool.list_coin3 = idle(place, 3, "item_coin_3", DropType.Coin3, CoinController.CoinType.Coin_3);
        pool.list_coinGiant = idle(place, 1, "item_coin_giant", DropType.CoinGiant, CoinController.CoinType.Coin_Giant);
        pool.list_Function_Extend = idle(place, 1, "item_function_extend", DropType.Extend, CoinController.CoinType.Function_Extend);
        pool.list_Function_Giant = idle(place, 1, "item_function_giant", DropType.Giant, CoinController.CoinType.Function_Giant);
        pool.list_Function_Shower = idle(place, 1, "item_function_shower", DropType.Shower, CoinController.CoinType.Function_Shower);
        pool.list_Function_Speed = idle(place, 1, "item_function_speed", DropType.Speed, CoinController.CoinType.Function_Speed);
        pool.list_Function_Wall = idle(place, 1, "item_function_wall", DropType.Wall, CoinController.CoinType.Function_Wall);
        pool.list_XP_15 = idle(place, 1, "item_xp_15", DropType.XP15, CoinController.CoinType.XP_15);
        pool.list_XP_30 = idle(place, 1, "item_xp_30", DropType.XP30, CoinController.CoinType.XP_30);
        pool.list_XP_50 = idle(place, 1, "item_xp_50", DropType.XP50, CoinController.CoinType.XP_50);
        pool.list_Box = idle(place, 1, "item_box", DropType.Box, CoinController.CoinType.MysteryBox);
        pool.list_Egg = idle(place, 2, "item_capsule", DropType.Egg, CoinController.CoinType.Egg);
        // Plush dolls never get new copies: the pool holds all there are.
        pool.list_Plush_Odie = idle(place, 4, "item_plush_odie", DropType.Odie, CoinController.CoinType.Plush_Odie);
        pool.list_Plush_Arlene = idle(place, 4, "item_plush_arlene", DropType.Arlene, CoinController.CoinType.Plush_Arlene);
        pool.list_Plush_Orson = idle(place, 4, "item_plush_orson", DropType.Orson, CoinController.CoinType.Plush_Orson);

        // The coins on the table when the game is new.
        for (int i = 0; i < 20; i++)
        {
            GameObject coin = poolItem("item_coin_1", coins, DropType.HexagonCoin1, CoinController.CoinType.Coin_1);
            coin.transform.localPosition = new Vector3(i % 5 * 2 - 4, 0, i / 5 * 2);
        }
        // Three 2-coins in a row behind them, at x -2, 0 and 2 and z 10.
        for (int i = 0; i < 3; i++)
            poolItem("item_coin_2", coins, DropType.Coin2, CoinController.CoinType.Coin_2).transform.localPosition = new Vector3(i * 2 - 2, 0, 10);

        // The bonus dropper drops into the same COINS container as the player's dropper and shares
        // its coin spawn effect.
        BonusDropper bonus = add<BonusDropper>("BonusDropper", world);
        bonus.transform.localPosition = new Vector3(0, 0, 5);
        bonus.prefab_spawnEffect_Coin = spawnCoin;
        bonus.prefab_spawnEffect_Other = spawnOther;
        bonus.audio_dropBonus = clip("audio_dropBonus");
        bonus.audio_dropCoin = clip("audio_dropCoin");
        bonus.coinContainer = coins;
        game.bonusDropper = bonus;
    }

    List<DropPoolProfile> idle(GameObject place, int count, string name, DropType dropType, CoinController.CoinType coinType)
    {
        // Builds count items under the given place and returns their profiles in build order.
        List<DropPoolProfile> list = new List<DropPoolProfile>();
        for (int i = 0; i < count; i++)
            list.Add(poolItem(name, place, dropType, coinType).GetComponent<DropPoolProfile>());
        return list;
    }

    void killers(GameObject world)
    {
        // Seven trigger zones, each a CoinKiller with its own mode. collector is also the only
        // entry in coinCollectors, and the two holes use the same collect mode and are handed to
        // the controller as objects.
        GameObject holes = obj("KILLERS", world);
        BoxCollider collector = killer("collector", holes, KillerMode.CollectCoin, true);
        killer("side_left", holes, KillerMode.KillCoinL, true);
        killer("side_right", holes, KillerMode.KillCoinR, true);
        killer("slot_left", holes, KillerMode.StartSlotMachineL, true);
        killer("slot_right", holes, KillerMode.StartSlotMachineR, true);
        killer("floor", holes, KillerMode.KillCoin, true);
        game.go_leftHole = killer("hole_left", holes, KillerMode.CollectCoin, true).gameObject;
        game.go_rightHole = killer("hole_right", holes, KillerMode.CollectCoin, true).gameObject;
        game.coinCollectors = new Collider[] { collector };
    }

    BoxCollider killer(string name, GameObject parent, KillerMode mode, bool trigger)
    {
        // Each killer gets a fresh profile holding its mode and the shared collect clips.
        CoinKiller k = add<CoinKiller>(name, parent);
        k.killerProfile = new KillerProfile();
        k.killerProfile.killerMode = mode;
        k.killerProfile.audio_BonusCollect = clip("audio_bonusCollect");
        k.killerProfile.audio_CoinCollect = clip("audio_coinCollect");
        BoxCollider box = k.gameObject.AddComponent<BoxCollider>();
        box.isTrigger = trigger;
        return box;
    }

    void slotMachine(GameObject world)
    {
        // Three reels plus the flags tied to this machine. The machine receives game.bonusDropper,
        // which pool set earlier.
        SlotMachine slots = add<SlotMachine>("SlotMachine", world);
        slots.gameController = game;
        slots.bonusDropper = game.bonusDropper;
        slots.audio_startSpin = clip("audio_startSpin");
        slots.audio_insertCoin = clip("audio_insertCoin");
        slots.audio_win = clip("audio_win");
        slots.SlotL = reel("SlotL", slots.gameObject);
        slots.SlotM = reel("SlotM", slots.gameObject);
        slots.SlotR = reel("SlotR", slots.gameObject);
        game.slotMachine = slots;

        FlagsController flags = add<FlagsController>("Flags", world);
        flags.slotMachine = slots;
        flags.flagTransforms = new List<Transform>();
        flags.flagRenderers = new List<MeshRenderer>();
        // Five flags at x -4 to 4 and z 25, each with its own renderer. The four flag materials
        // are set separately on the controller.
        for (int i = 0; i < 5; i++)
        {
            GameObject flag = obj("flag_" + (i + 1), flags.gameObject, i * 2 - 4, 0, 25);
            flags.flagTransforms.Add(flag.transform);
            flags.flagRenderers.Add(meshRenderer(flag, "mat_flag"));
        }
        flags.matNormal = material("mat_flagNormal");
        flags.matOdie = material("mat_flagOdie");
        flags.matArlene = material("mat_flagArlene");
        flags.matOrson = material("mat_flagOrson");
        game.flags = flags;
    }

    SlotWheel reel(string name, GameObject parent)
    {
        SlotWheel wheel = add<SlotWheel>(name, parent);
        // The reel's material is named after the reel, as in mat_SlotL.
        meshRenderer(wheel.gameObject, "mat_" + name);
        wheel.audio_slotStop = clip("audio_slotStop");
        return wheel;
    }

    void jackpot(GameObject world)
    {
        // The Wheel at x 30 is in view only when the camera stands at camT_wheel.
        JackPotWheelController wheel = add<JackPotWheelController>("Wheel", world);
        wheel.transform.localPosition = new Vector3(30, 0, 0);
        tappable(wheel.gameObject, 6);
        wheel.gameController = game;
        wheel.audio_spin = clip("audio_wheelSpin");
        game.jackPotController = wheel;

        SlotWheelJackPot slotWheel = add<SlotWheelJackPot>("JackpotReel", world);
        slotWheel.transform.localPosition = new Vector3(40, 5, 0);
        meshRenderer(slotWheel.gameObject, "mat_JackpotReel");
        slotWheel.gameController = game;
        slotWheel.audio_slotStop = clip("audio_slotStop");

        // The handle at x 44 is 4 from camT_slot and so inside that view. It has a 2-unit tap box
        // and is linked to the jackpot reel.
        SlotHandleController handle = add<SlotHandleController>("Handle", world);
        handle.transform.localPosition = new Vector3(44, 0, 0);
        tappable(handle.gameObject, 2);
        handle.slotWheel = slotWheel;
        handle.audio_slotSpin = clip("audio_slotSpin");
        game.slotHandleController = handle;

        BoxesController boxes = add<BoxesController>("Boxes", world);
        boxes.gameController = game;
        boxes.prefab_boxEffect = effect("fx_box", prefabs, 1f);
        boxes.labelJackPotAward = label("label_jackpotAward", boxes.gameObject);
        boxes.go_tapToWin = obj("go_tapToWin", boxes.gameObject);
        boxes.boxes = new List<BoxController>();
        // Three tappable boxes at x 50, 55 and 60, each with an empty specialEffect child and
        // linked back to the BoxesController.
        for (int i = 0; i < 3; i++)
        {
            BoxController box = add<BoxController>("Box" + (i + 1), boxes.gameObject);
            box.transform.localPosition = new Vector3(50 + i * 5, 0, 0);
            tappable(box.gameObject, 3);
            box.boxesController = boxes;
            box.specialEffect = obj("specialEffect", box.gameObject);
            boxes.boxes.Add(box);
        }
        game.boxesController = boxes;
    }

    // A character with the clips CharController picks from: idle (watch table, watch slots),
    // happy (one of them the jackpot clip), sad (one of them the no-slot-win clip), slot.
    GameObject character(string name, GameObject parent)
    {
        GameObject go = obj(name, parent);
        Animation animation = go.AddComponent<Animation>();
        CharController c = go.AddComponent<CharController>();
        c.gameController = game;
        c.animationController = animation;
        c.clipsIdle = clipList(animation, 3f, "idle_watchTable", "idle_watchSlots");
        c.clipsHappy = clipList(animation, 1f, "happy_1", "happy_2", "happy_jackpot");
        c.clipsSad = clipList(animation, 1f, "sad_1", "sad_noSlotWin");
        c.clipsSlot = clipList(animation, 1f, "slot_1");
        // These indices point into the lists above and must match their order: idle_watchTable 0
        // is idle_watchTable, happy_jackPot 2 is happy_jackpot, and sad_noSlotWin 1 is
        // sad_noSlotWin.
        c.idle_watchTable = 0;
        c.idle_watchSlots = 1;
        c.happy_jackPot = 2;
        c.sad_noSlotWin = 1;
        return go;
    }

    static List<AnimationClip> clipList(Animation animation, float length, params string[] names)
    {
        // Each clip is registered in the Animation under its own name, which Program's
        // moving-parts line reads back through the states. Idle clips last 3 s and the rest 1 s.
        List<AnimationClip> list = new List<AnimationClip>();
        foreach (string name in names)
        {
            AnimationClip clip = new AnimationClip();
            clip.name = name;
            clip.length = length;
            animation.AddClip(clip, name);
            list.Add(clip);
        }
        return list;
    }

    void characters(GameObject world)
    {
        // The playing character lives in the world; each costume is a separate character template
        // under PREFABS.
        game.characterController = character("Character", world).GetComponent<CharController>();

        CostumeController costumes = add<CostumeController>("Costumes", world);
        costumes.gameController = game;
        costumes.costumePrefabs = new List<GameObject>();
        costumes.costumeInfo = new List<CostumeController.CostumeInfo>();
        // Costume 0 is worn from the start; stamp cards unlock 1 to 3, missions 4 and 5.
        CostumeController.CostumeMode[] modes = {
            CostumeController.CostumeMode.Stamps, CostumeController.CostumeMode.Stamps, CostumeController.CostumeMode.Stamps,
            CostumeController.CostumeMode.Stamps, CostumeController.CostumeMode.Missions, CostumeController.CostumeMode.Missions };
        // Costume i needs i stamp cards, so costume 3 needs 3, and the mission costumes 4 and 5
        // carry 4 and 5. Only costume 0 starts unlocked, and each costume uses sprite index i.
        for (int i = 0; i < modes.Length; i++)
        {
            costumes.costumePrefabs.Add(character("costume_" + i, prefabs));
            CostumeController.CostumeInfo info = new CostumeController.CostumeInfo();
            info.unlocked = i == 0;
            info.costumeMode = modes[i];
            info.spriteIndex = i;
            info.stampCardsRequired = i == 0 ? 0 : i;
            costumes.costumeInfo.Add(info);
        }
        game.costumes = costumes;
        // Both fields hold the same CostumeController.
        game.costumeController = costumes;
    }

    // ------------------------------------------------------------------ screens

    void screens(GameObject ui, GameObject coins)
    {
        // Ten screen roots under UI, all active as built.
        game.uiMain = obj("uiMain", ui);
        game.uiCollections = obj("uiCollections", ui);
        game.uiMissions = obj("uiMissions", ui);
        game.uiDolls = obj("uiDolls", ui);
        game.uiShop = obj("uiShop", ui);
        game.uiDressup = obj("uiDressup", ui);
        game.uiStamps = obj("uiStamps", ui);
        game.uiTitle = obj("uiTitle", ui);
        game.uiJackpotWheel = obj("uiJackpotWheel", ui);
        game.uiOptions = obj("uiOptions", ui);

        mainScreen(game.uiMain, coins);
        collections(game.uiCollections);
        missions(game.uiMissions);
        dolls(game.uiDolls);
        shop(game.uiShop);
        stamps(game.uiStamps);
        options(game.uiOptions);

        // StartButton sits at (0, -20), where the title camera looks, with a 4-unit tap box.
        StartButtonController start = add<StartButtonController>("StartButton", game.uiTitle);
        start.transform.localPosition = new Vector3(0, -20, 0);
        tappable(start.gameObject, 4);
        start.gameController = game;
        add<csCountDown>("LaunchCountDown", game.uiTitle);

        game.go_startWheel = obj("go_startWheel", game.uiJackpotWheel);
        // The wheel screen's prompt is localized by key, like the screen titles.
        localized("label_tapTheWheel", game.uiJackpotWheel, "tap the wheel");
    }

    UILabel localized(string name, GameObject parent, string key)
    {
        UILabel l = label(name, parent);
        // The key goes on a UILocalizeWithFont component, while the label's own text starts empty.
        l.gameObject.AddComponent<UILocalizeWithFont>().key = key;
        return l;
    }

    void mainScreen(GameObject main, GameObject coins)
    {
        game.label_level = label("label_level", main);
        game.label_coins = label("label_coins", main);
        game.label_accumulatedJackpot = label("label_accumulatedJackpot", main);
        game.labelMissionTimeLeft = label("label_missionTimeLeft", main);
        game.slider_levelProgress = add<UISlider>("slider_levelProgress", main);
        game.coinRegenSlider = add<UISlider>("slider_coinRegen", main);

        // The five coin lights go into the list that table left empty on the dropper.
        for (int i = 0; i < 5; i++) dropper.coinLights.Add(sprite<UISprite>("coinLight_" + (i + 1), main, "UI_CoinLight"));

        button("btn_missions", main, game, ButtonController.ButtonAction.ShowMissions);
        button("btn_dolls", main, game, ButtonController.ButtonAction.ShowDolls);
        button("btn_shop", main, game, ButtonController.ButtonAction.ShowStore);
        button("btn_collections", main, game, ButtonController.ButtonAction.ShowCollections);
        button("btn_stamps", main, game, ButtonController.ButtonAction.ShowStamps);
        button("btn_options", main, game, ButtonController.ButtonAction.ShowOptions);

        // One button per InventoryButtonType value, named use_ plus the value's name, each with a
        // count_ label as its child for the quantity.
        foreach (ButtonController.InventoryButtonType item in Enum.GetValues(typeof(ButtonController.InventoryButtonType)))
        {
            ButtonController use = button("use_" + item, main, game, ButtonController.ButtonAction.UseInventoryItem);
            use.inventoryItem = item;
            use.quantityLabel = label("count_" + item, use.gameObject);
        }

        // The inventory sits on the GameController object, not on the screen, and the slot machine
        // is given the same instance.
        InventoryController inventory = add<InventoryController>("Inventory", game.gameObject);
        inventory.gameController = game;
        inventory.jackpotLights = new List<UISprite>();
        // Nine jackpot lights whose sprite names are numbered 1 to 9.
        for (int i = 0; i < 9; i++) inventory.jackpotLights.Add(sprite<UISprite>("jackpotLight_" + (i + 1), main, "ui_jackpot_slot_icon_" + (i + 1)));
        game.inventoryController = inventory;
        game.slotMachine.inventoryController = inventory;

        GetCoinNotificationViewController getCoins = add<GetCoinNotificationViewController>("GetCoinNotifications", main);
        getCoins.getCoinList = new List<GetCoinInfo>();
        // Five notification slots, each with an icon and two tweens whose finish callbacks go back
        // to the slot itself.
        for (int i = 0; i < 5; i++)
        {
            GetCoinInfo info = add<GetCoinInfo>("getCoin_" + (i + 1), getCoins.gameObject);
            info.getCoinNotificationViewController = getCoins;
            info.uis_root = sprite<UISprite>("getCoin_icon", info.gameObject, "UI_Icon_GetCoin");
            info.tt_root = tween<TweenTransform>(info.gameObject, 0.5f, info.gameObject, "finishTransformAnimation");
            info.tc_root = tween<TweenColor>(info.gameObject, 0.25f, info.gameObject, "finishColorAnimation");
            getCoins.getCoinList.Add(info);
        }
        game.getCoinNotificationViewController = getCoins;

        HUDFPS fps = add<HUDFPS>("FPS", main);
        fps.label = label("label_fps", fps.gameObject);
    }

    void collections(GameObject screen)
    {
        // Three puzzle atlases as templates under PREFABS, and nine piece sprites, one per name in
        // the list.
        PuzzleController puzzles = add<PuzzleController>("Puzzles", game.gameObject);
        puzzles.gameController = game;
        puzzles.puzzleAtlases = new List<UIAtlas>();
        for (int i = 0; i < 3; i++) puzzles.puzzleAtlases.Add(add<UIAtlas>("PuzzleAtlas_" + (i + 1), prefabs));
        puzzles.pieceSprites = new List<UISprite>();
        foreach (string piece in new[] { "BL", "BM", "BR", "ML", "MM", "MR", "TL", "TM", "TR" })
            puzzles.pieceSprites.Add(sprite<UISprite>("piece_" + piece, screen, "piece_" + piece));
        game.puzzleController = puzzles;

        button("puzzle_left", screen, game, ButtonController.ButtonAction.Puzzle_ScrollLeft);
        button("puzzle_right", screen, game, ButtonController.ButtonAction.Puzzle_ScrollRight);
        button("puzzle_sell", screen, game, ButtonController.ButtonAction.Puzzle_Sell);
        button("chest_open", screen, game, ButtonController.ButtonAction.ShowChestPanel);
        button("chest_close", screen, game, ButtonController.ButtonAction.HideChestPanel);
        button("back_collections", screen, game, ButtonController.ButtonAction.ReturnMainGame);
        localized("title_collections", screen, "Collections");
    }

    void missions(GameObject screen)
    {
        // Four mission tiers, each with a text label and a progress label.
        MissionController missions = add<MissionController>("Missions", game.gameObject);
        missions.gameController = game;
        missions.label_easyText = label("mission_easy", screen);
        missions.label_easyProgress = label("mission_easy_progress", screen);
        missions.label_normalText = label("mission_normal", screen);
        missions.label_normalProgress = label("mission_normal_progress", screen);
        missions.label_hardText = label("mission_hard", screen);
        missions.label_hardProgress = label("mission_hard_progress", screen);
        missions.label_extremeText = label("mission_extreme", screen);
        missions.label_extremeProgress = label("mission_extreme_progress", screen);
        game.missions = missions;

        button("back_missions", screen, game, ButtonController.ButtonAction.ReturnMainGame);
        localized("title_missions", screen, "Missions");
    }

    void dolls(GameObject screen)
    {
        // Also wires the dress-up screen, which reads game.costumes, made earlier in characters.
        button("btn_dressup", screen, game, ButtonController.ButtonAction.ShowDressUp);
        button("back_dolls", screen, game, ButtonController.ButtonAction.ReturnMainGame);
        localized("title_dolls", screen, "Dolls");

        button("costume_left", game.uiDressup, game, ButtonController.ButtonAction.Costume_ScrollLeft);
        button("costume_right", game.uiDressup, game, ButtonController.ButtonAction.Costume_ScrollRight);
        button("back_dressup", game.uiDressup, game, ButtonController.ButtonAction.ReturnMainGame);
        CostumeController costumes = game.costumes;
        costumes.ui_costumes = game.uiDressup;
        // Five dress-up slots, all in UNLOCKED mode.
        costumes.cbMAIN = costumeButton("dress_MAIN", game.uiDressup, CostumeController.CostumeMode.UNLOCKED);
        costumes.cbL1 = costumeButton("dress_L1", game.uiDressup, CostumeController.CostumeMode.UNLOCKED);
        costumes.cbL2 = costumeButton("dress_L2", game.uiDressup, CostumeController.CostumeMode.UNLOCKED);
        costumes.cbR1 = costumeButton("dress_R1", game.uiDressup, CostumeController.CostumeMode.UNLOCKED);
        costumes.cbR2 = costumeButton("dress_R2", game.uiDressup, CostumeController.CostumeMode.UNLOCKED);
    }

    CostumeButtonController costumeButton(string name, GameObject parent, CostumeController.CostumeMode mode)
    {
        // Shared by the dress-up and stamp screens, with every part a child of the button.
        // labelColorOn is white and labelColorOff is mid grey, (0.5, 0.5, 0.5).
        CostumeButtonController b = add<CostumeButtonController>(name, parent);
        b.costumeController = game.costumes;
        b.costumeMode = mode;
        b._spritePanel = sprite<UISprite>("panel", b.gameObject, "UI_Costume_Panel");
        b._stampA = sprite<UISprite>("stampA", b.gameObject, "UI_Stamp");
        b._stampB = sprite<UISprite>("stampB", b.gameObject, "UI_Stamp");
        b._labelCards = label("cards", b.gameObject);
        b._labelGotIt = label("gotIt", b.gameObject, "got it!");
        b._UIT_Costume = add<UITexture>("costume", b.gameObject);
        b._UIT_Costume.material = material("mat_" + name);
        b._uissQuestionMark = add<UITexture>("questionMark", b.gameObject);
        b.labelColorOn = Color.white;
        b.labelColorOff = new Color(0.5f, 0.5f, 0.5f, 1f);
        return b;
    }

    void shop(GameObject screen)
    {
        // One shop button per enShopButtonFunction value, named shop_ plus the value.
        foreach (ShopButtonController.enShopButtonFunction f in Enum.GetValues(typeof(ShopButtonController.enShopButtonFunction)))
            shopButton("shop_" + f, screen, f);
        button("back_shop", screen, game, ButtonController.ButtonAction.ReturnMainGame);
        localized("title_shop", screen, "Shop");
    }

    ShopButtonController shopButton(string name, GameObject parent, ShopButtonController.enShopButtonFunction function)
    {
        ShopButtonController b = add<ShopButtonController>(name, parent);
        b.gameController = game;
        b.buttonFunction = function;
        b.icon = sprite<UISlicedSprite>("icon", b.gameObject, "");
        UISprite[] lites = new UISprite[9];
        // Nine lites, lite_01 to lite_09, are made in a loop and then copied in order into the
        // button's nine separate fields.
        for (int i = 0; i < 9; i++) lites[i] = sprite<UISprite>("lite_0" + (i + 1), b.gameObject, "UI_Lite");
        b.lite_01 = lites[0]; b.lite_02 = lites[1]; b.lite_03 = lites[2];
        b.lite_04 = lites[3]; b.lite_05 = lites[4]; b.lite_06 = lites[5];
        b.lite_07 = lites[6]; b.lite_08 = lites[7]; b.lite_09 = lites[8];
        b.itemName = label("name", b.gameObject);
        b.itemDescription = label("description", b.gameObject);
        b.itemCost = label("cost", b.gameObject);
        b.itemCount = label("count", b.gameObject);
        b.itemAmount = label("amount", b.gameObject);
        b.uis_itemSetBG = sprite<UISprite>("setBG", b.gameObject, "UI_Shop_SetBG");
        return b;
    }

    void stamps(GameObject screen)
    {
        // The stamp screen reuses the costume buttons in Stamps mode and adds ten stamp sprites
        // and three daily sprites.
        StampController stamps = add<StampController>("Stamps", game.gameObject);
        stamps.gameController = game;
        stamps.ui_stamps = screen;
        stamps.cbMAIN = costumeButton("stamp_MAIN", screen, CostumeController.CostumeMode.Stamps);
        stamps.cbL1 = costumeButton("stamp_L1", screen, CostumeController.CostumeMode.Stamps);
        stamps.cbL2 = costumeButton("stamp_L2", screen, CostumeController.CostumeMode.Stamps);
        stamps.cbR1 = costumeButton("stamp_R1", screen, CostumeController.CostumeMode.Stamps);
        stamps.cbR2 = costumeButton("stamp_R2", screen, CostumeController.CostumeMode.Stamps);
        stamps.coinCountLabel = label("label_stampCoinCount", screen);
        stamps.stampCardLabel = label("label_stampCards", screen);
        stamps.stampLabels = new List<UISlicedSprite>();
        for (int i = 0; i < 10; i++) stamps.stampLabels.Add(sprite<UISlicedSprite>("stamp_" + (i + 1), screen, "UI_Stamp"));
        stamps.sprite_shop = sprite<UISprite>("daily_shop", screen, "UI_Stamp_Shop");
        stamps.sprite_visit = sprite<UISprite>("daily_visit", screen, "UI_Stamp_Visit");
        stamps.sprite_got100 = sprite<UISprite>("daily_got100", screen, "UI_Stamp_100Coins");
        game.stamps = stamps;

        add<StampCollectionViewController>("StampCollection", screen);
        button("stamp_left", screen, game, ButtonController.ButtonAction.Stamp_ScrollLeft);
        button("stamp_right", screen, game, ButtonController.ButtonAction.Stamp_ScrollRight);
        button("back_stamps", screen, game, ButtonController.ButtonAction.ReturnMainGame);
        localized("title_stamps", screen, "Stamps");
    }

    void options(GameObject screen)
    {
        button("opt_music", screen, game, ButtonController.ButtonAction.ToggleBGM);
        button("opt_sound", screen, game, ButtonController.ButtonAction.ToggleSFX);
        button("opt_notification", screen, game, ButtonController.ButtonAction.Notification);
        button("opt_help", screen, game, ButtonController.ButtonAction.HelpPage);
        button("opt_support", screen, game, ButtonController.ButtonAction.Support);
        button("opt_privacy", screen, game, ButtonController.ButtonAction.PrivacyPolicy);
        button("opt_crosspromo", screen, game, ButtonController.ButtonAction.CrossPromotion);
        button("back_options", screen, game, ButtonController.ButtonAction.ReturnMainGame);
        localized("title_options", screen, "Options");

        // The sprite name is game.btnOnColor as it stands during building, before the controller
        // wakes.
        game.uiss_BGM1 = sprite<UISlicedSprite>("bgm_1", screen, game.btnOnColor);
        game.uiss_BGM2 = sprite<UISlicedSprite>("bgm_2", screen, game.btnOnColor);
        game.uiss_SFX1 = sprite<UISlicedSprite>("sfx_1", screen, game.btnOnColor);
        game.uiss_SFX2 = sprite<UISlicedSprite>("sfx_2", screen, game.btnOnColor);
        game.uiss_Notice1 = sprite<UISlicedSprite>("notice_1", screen, game.btnOnColor);
        game.uiss_Notice2 = sprite<UISlicedSprite>("notice_2", screen, game.btnOnColor);
        game.uiL_BGMState = label("label_music", screen);
        game.uiL_SFXState = label("label_sound", screen);
        game.uiL_NotificationState = label("label_notification", screen);
        game.uiL_Version = label("label_version", screen);

        // languages and fonts are parallel lists: index 0 is English with Font_English, then
        // Chinese, then Japanese. Each entry also gets a language button.
        fonts = add<LocalizedFontSettings>("LocalizedFonts", game.gameObject);
        fonts.languages = new List<string>();
        fonts.fonts = new List<UIFont>();
        foreach (string language in new[] { "English", "Chinese", "Japanese" })
        {
            fonts.languages.Add(language);
            fonts.fonts.Add(add<UIFont>("Font_" + language, prefabs));
            add<LocalizationBtn>("lang_" + language, screen).language = language;
        }
    }

    // ------------------------------------------------------------------ pop-ups

    void popUpsAndDialogs(GameObject popUps)
    {
        // Each pop-up follows one pattern. The controller sits on an active object, with a root
        // child holding the content. Scale and colour tweens sit on the root, with the scale tween
        // calling back to the controller, and the root starts off.
        NoticePopUpController notice = add<NoticePopUpController>("NoticePopUp", popUps);
        notice.root = obj("notice_root", notice.gameObject);
        notice.ts_PopUp = tween<TweenScale>(notice.root, 0.3f, notice.gameObject, "finishAnimateClosePopUp");
        notice.tc_PopUp = tween<TweenColor>(notice.root, 0.3f);
        notice.uiL_Title = label("notice_title", notice.root);
        notice.uiL_Desc = label("notice_desc", notice.root);
        NoticePopUpBtn noticeOk = add<NoticePopUpBtn>("notice_ok", notice.root);
        noticeOk.noticePopUpController = notice;
        noticeOk.noticePopUpButtonType = NoticePopUpButtonType.OK;
        notice.root.SetActive(false);

        // The offline regen pop-up has four labels and an OK button wired back to it.
        OfflineRegenViewController offline = add<OfflineRegenViewController>("OfflineRegenPopUp", popUps);
        offline.root = obj("offline_root", offline.gameObject);
        offline.ts_PopUp = tween<TweenScale>(offline.root, 0.3f, offline.gameObject, "finishAnimateClosePopUp");
        offline.tc_PopUp = tween<TweenColor>(offline.root, 0.3f);
        offline.uiL_RegenNum = label("offline_coins", offline.root);
        offline.uiLabel_playingGen = label("offline_playingGen", offline.root);
        offline.uiLabel_offlineGen = label("offline_offlineGen", offline.root);
        offline.uiLabel_regenLimit = label("offline_regenLimit", offline.root);
        OfflineRegenBtn offlineOk = add<OfflineRegenBtn>("offline_ok", offline.root);
        offlineOk.offlineRegenViewController = offline;
        offlineOk.offlineRegenBtnType = OfflineRegenBtnType.OK;
        offline.root.SetActive(false);

        // The help page adds a transform tween, and its text comes from the key help_text.
        HelpPageController help = add<HelpPageController>("HelpPage", popUps);
        help.root = obj("help_root", help.gameObject);
        help.ts_root = tween<TweenScale>(help.root, 0.3f, help.gameObject, "finishTweening");
        help.tc_root = tween<TweenColor>(help.root, 0.3f);
        help.tt_root = tween<TweenTransform>(help.root, 0.3f);
        localized("help_text", help.root, "help_text");
        HelpPageBtn helpClose = add<HelpPageBtn>("help_close", help.root);
        helpClose.helpPageController = help;
        helpClose.helpPageBtnType = HelpPageBtnType.close;
        help.root.SetActive(false);

        tutorials(popUps);

        // The event pop-up has two roots, the pop-up and a transition whose colour tween calls
        // finishTransition on the controller. Both start off.
        EventPopUpController events = add<EventPopUpController>("EventPopUp", popUps);
        events.root = obj("event_root", events.gameObject);
        events.ts_PopUp = tween<TweenScale>(events.root, 0.3f, events.gameObject, "finishAnimatePopUp");
        events.tc_PopUp = tween<TweenColor>(events.root, 0.3f);
        events.uiL_Title = label("event_title", events.root);
        events.uiL_Desc = label("event_desc", events.root);
        events.uis_Icon = sprite<UISprite>("event_icon", events.root, "");
        events.root.SetActive(false);
        events.transitionRoot = obj("transition_root", events.gameObject);
        events.tc_Transition = tween<TweenColor>(events.transitionRoot, 0.4f, events.gameObject, "finishTransition");
        events.uis_TransitionCharacter = sprite<UISprite>("transition_character", events.transitionRoot, "");
        events.transitionRoot.SetActive(false);

        // The quit dialog is added with no fields set.
        add<QuitGameDialogController>("QuitDialog", popUps);

        // Yes and no buttons, each pointing back to the rating controller.
        RatingViewController rating = add<RatingViewController>("RatingPopUp", popUps);
        rating.root = obj("rating_root", rating.gameObject);
        rating.ts_PopUp = tween<TweenScale>(rating.root, 0.3f, rating.gameObject, "finishAnimateClosePopUp");
        rating.tc_PopUp = tween<TweenColor>(rating.root, 0.3f);
        localized("rating_text", rating.root, "rating_ask_for_review");
        RatingBtn yes = add<RatingBtn>("rating_yes", rating.root);
        yes.ratingViewController = rating;
        yes.ratingBtnType = RatingBtnType.YesBtn;
        RatingBtn no = add<RatingBtn>("rating_no", rating.root);
        no.ratingViewController = rating;
        no.ratingBtnType = RatingBtnType.NoBtn;
        rating.root.SetActive(false);

        PromotionViewController promotion = add<PromotionViewController>("PromotionPopUp", popUps);
        promotion.root = obj("promotion_root", promotion.gameObject);
        promotion.ts_PopUp = tween<TweenScale>(promotion.root, 0.3f, promotion.gameObject, "finishAnimateClosePopUp");
        promotion.tc_PopUp = tween<TweenColor>(promotion.root, 0.3f);
        // The promotion embeds a full shop button set to Coin_900.
        promotion.shopButton = shopButton("promo_buy", promotion.root, ShopButtonController.enShopButtonFunction.Coin_900);
        promotion.root.SetActive(false);

        // The cross-promotion pop-up has only an empty root, switched off.
        CrossPromoteViewController crossPromote = add<CrossPromoteViewController>("CrossPromotePopUp", popUps);
        crossPromote.root = obj("crosspromote_root", crossPromote.gameObject);
        crossPromote.root.SetActive(false);

        GameNotificationController banner = add<GameNotificationController>("NotificationBanner", popUps);
        // The banner sits 150 below its parent, and both the game and the slot machine hold it.
        banner.transform.localPosition = new Vector3(0, -150, 0);
        banner.label_type = label("banner_type", banner.gameObject);
        banner.label_desc = label("banner_desc", banner.gameObject);
        banner.sprite_icon = sprite<UISprite>("banner_icon", banner.gameObject, "");
        game.gameNotifications = banner;
        game.slotMachine.gameNotifications = banner;
    }

    // Every tutorial the game shows by name, one step each; the first one closes by itself.
    static readonly string[] tutorialNames = {
        "TapToDropCoin", "Missions", "Stamp", "Costume", "ExtendPusher", "GiantCoin", "CoinShower", "SpeedPusher",
        "WallsUP", "WallsUPItem", "Pizza", "Doll", "Puzzle", "MysteryBox", "JellyBean" };

    /// <summary>
    /// Fifteen tutorial sets, one per name, each with one step whose keys come from the name.
    /// Missions gives tutorial_title_Missions, tutorial_desc_Missions, sprite UI_Tutorial_Missions
    /// and save name Tutorial_Missions.
    /// </summary>
    void tutorials(GameObject popUps)
    {
        TutorialController tutorial = add<TutorialController>("Tutorial", popUps);
        // Every step shows in the one panel that holds the icon and the texts.
        GameObject panel = obj("tutorial_panel", tutorial.gameObject);
        // All steps share one tween because they share the panel.
        TweenScale panelTween = tween<TweenScale>(panel, 0.3f);
        tutorial.uis_TutorialIcon = sprite<UISprite>("tutorial_icon", panel, "");
        tutorial.uiLabel_Title = label("tutorial_title", panel);
        tutorial.uiLabel_Desc = label("tutorial_desc", panel);
        panel.SetActive(false);
        // The close button starts off, like the panel.
        tutorial.tutorialBtn = add<TutorialBtn>("tutorial_close", tutorial.gameObject);
        tutorial.tutorialBtn.tutorialController = tutorial;
        tutorial.tutorialBtn.tutorialBtnType = TutorialBtnType.Close;
        tutorial.tutorialBtn.gameObject.SetActive(false);
        tutorial.tutorialSet = new List<TutorialSet>();
        foreach (string name in tutorialNames)
        {
            TutorialInfo step = new TutorialInfo();
            step.title = "tutorial_title_" + name;
            step.desc = "tutorial_desc_" + name;
            step.spriteName = "UI_Tutorial_" + name;
            step.root = panel;
            step.ts_root = panelTween;
            step.autoClose = name == "TapToDropCoin";

            TutorialSet set = new TutorialSet();
            set.tutorialName = name;
            set.saveName = "Tutorial_" + name;
            set.tutorialInfo = new List<TutorialInfo> { step };
            tutorial.tutorialSet.Add(set);
        }
    }

    void editorTools(GameObject world, GameObject ui)
    {
        // CheckAtlas maps the default font to the English font across everything under UI.
        // fonts[0] is English because options added it first.
        CheckAtlas checkAtlas = add<CheckAtlas>("CheckAtlas", world);
        checkAtlas.go_changeObjectHost = ui;
        ChangeAtlasTarget target = new ChangeAtlasTarget();
        target.from = defaultFont;
        target.to = fonts.fonts[0];
        checkAtlas.changeTarget = new[] { target };
        add<CheckerController>("Checker", world);
    }
}
