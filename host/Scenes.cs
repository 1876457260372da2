// The game's scenes as its build holds them: 0 starts the game, 1 and 2 are the two stages. Fields left empty get blanks from the engine.
using System;
using System.Collections.Generic;
using System.Linq;
using DragonBones;
using UnityEngine;
using UnityEngine.UI;
using static Prefabs;

public static class Scenes
{
    public static void Register()
    {
        // Built first; Stage sets its prefab fields from these.
        Prefabs.Build();
        Engine.RegisterScene(0, Start);
        Engine.RegisterScene(1, () => Stage(1));
        Engine.RegisterScene(2, () => Stage(2));
    }

    /// <summary>AwakeSystem, and what outlives scene loads: the music (a blank clip for each name) and TestMode,
    /// ticked as its inspector would be by the fields that TEST_MODE names (IsUseAdMob, IsTest, joined by ',').</summary>
    private static void Start()
    {
        Obj("AwakeSystem", null, typeof(AwakeSystem));
        MusicSystem music = Add<MusicSystem>(null);
        // Every BGMName, None included, gets a blank clip named after it; the same goes for
        // SoundName below.
        Set(music, "ListBGM", Enum.GetValues(typeof(BGMName)).Cast<BGMName>()
            .Select(n => new MusicSystem.BGMData { Name = n, AudioClip = new AudioClip { name = n.ToString() } }).ToArray());
        Set(music, "ListSound", Enum.GetValues(typeof(SoundName)).Cast<SoundName>()
            .Select(n => new MusicSystem.SoundData { Name = n, AudioClip = new AudioClip { name = n.ToString() } }).ToArray());
        TestMode testMode = Add<TestMode>(null);
        // Unset gives one empty name, so both stay false. Names must match exactly: "IsTest,
        // IsUseAdMob" ticks only IsTest, because the space stays.
        string[] ticked = (Environment.GetEnvironmentVariable("TEST_MODE") ?? "").Split(',');
        testMode.IsUseAdMob = ticked.Contains("IsUseAdMob");
        testMode.IsTest = ticked.Contains("IsTest");
    }

    /// <summary>A stage. Creation order is Start order: popups, then the HUD, then the systems, GameSystem last.</summary>
    private static void Stage(int stage)
    {
        DogeTable table = TableStation.Load<DogeTable>();
        Camera camera = Add<Camera>(null);
        RectTransform main = Canvas("Canvas"), popups = Canvas("CanvasPopup"), albums = Canvas("CanvasAlbum"), money = Canvas("CanvasGetMoneyGroup");

        PopupIAP iap = Popup<PopupIAP>(popups);
        foreach (string x in new[] { "2X", "4X", "8X" }) Part(iap, "ButtonBuy" + x, "ImageButtonBuy" + x);
        PopupShop shop = Popup<PopupShop>(popups);
        Set(shop, "ScrollRectShop", Scroll(shop, "ScrollRectShop"));
        Set(shop, "PrefabShopElement", PrefabShopElement);
        // The album: a page a view wide, paged by MyScrollSnap on its scroll, and a dot for each page.
        PopupAlbum album = Popup<PopupAlbum>(albums);
        ScrollRect pages = Scroll(album, "ScrollRectAlbum");
        pages.vertical = false;
        ((RectTransform)pages.transform).sizeDelta = new Vector2(900f, 1200f);
        Set(album, "ScrollRectAlbum", pages);
        Set(album, "MyScrollSnap", pages.gameObject.AddComponent<MyScrollSnap>());
        Set(album, "PrefabAlbumGroupElement", PrefabAlbumGroupElement);
        // One dot per page of 8: (n + 7) / 8 rounds up, so 17 IDs give 3 dots and none give 0.
        Set(album, "ImagesPageDot", new List<Image>(new Image[(table.ListStageDogeID(stage).Count + 7) / 8]));
        PopupShare share = Popup<PopupShare>(popups);
        Part(share, "GameObjectButtonShare", "ImageButtonShare");
        Set(share, "CanvasMain", main.GetComponent<Canvas>());
        Set(share, "CanvasGetMoneyGroup", money.GetComponent<Canvas>());
        Set(share, "CanvasAlbum", albums.GetComponent<Canvas>());
        // Sized so that the largest ShareBackground value is a valid index: a maximum of 4 gives 5
        // sprites. An empty ListID makes Max throw.
        Set(share, "SpritesPhoto", new Sprite[table.ListID.Max(id => table.ShareBackground(id)) + 1]);
        PopupOption option = Popup<PopupOption>(popups);
        Part(option, "GameObjectImageMusic", "ImageMusic");
        Part(option, "GameObjectImageSound", "ImageSound");
        Popup<PopupQuit>(popups);
        Popup<PopupRate>(popups);
        Popup<PopupNoSpace>(popups);
        Popup<PopupSpeedUp>(popups);
        Part(Popup<TipsLevelUp>(popups), "GameObjectButtonYes", "RectTransformButtonYes");
        Popup<TipsOffline>(popups);
        TipsAdsUpgrade upgrade = Popup<TipsAdsUpgrade>(popups);
        Part(upgrade, "GameObjectButtonAds", "RectTransformButtonAds");
        Part(upgrade, "GameObjectButtonX", "RectTransformButtonX");
        Popup<TipsNewDoge>(popups);
        Part(Popup<TipsNewStage>(popups), "GameObjectButtonYes", "RectTransformButtonYes");
        SwitchStageObject curtain = Add<SwitchStageObject>(popups);
        Set(curtain, "GameObjectThis", curtain.gameObject);
        Set(curtain, "RectTransformThis", curtain.transform);

        // The HUD. The speed-up button sits in a group that UISystem hides and GameSystem animates.
        UISystem ui = Add<UISystem>(main);
        Part(ui, "GameObjectButtonBuy", "ButtonBuy");
        Transform speedUpGroup = Obj("SpeedUpGroup", ui.transform, typeof(Animator)).transform;
        GameObject speedUp = Obj("GameObjectButtonSpeedUp", speedUpGroup, typeof(Image));
        Set(ui, "GameObjectButtonSpeedUp", speedUp);
        Set(ui, "GameObjectVedioIcon", Obj("GameObjectVedioIcon", speedUp.transform));
        GameObject remove = Part(ui, "RectTransformRemoveDoge", "ImageRemoveDoge");
        GameObject removeArea = Obj("Collider2DRemoveDoge", null, typeof(BoxCollider2D), typeof(CanvasCollider));
        removeArea.GetComponent<BoxCollider2D>().size = new Vector2(3f, 3f);
        removeArea.GetComponent<CanvasCollider>().Ui = remove.transform;
        Set(ui, "Collider2DRemoveDoge", removeArea.GetComponent<BoxCollider2D>());
        ui.RectTransformGetMoneyUIGroup = money;
        ui.RectTransformCanvasMain = main;
        ValueSystem value = Add<ValueSystem>(main);
        Text textMoney = Obj("TextMoney", value.transform, typeof(Text)).GetComponent<Text>();
        Set(value, "TextMoney", textMoney);
        Set(value, "PrefabParticleExp", PrefabParticle);
        Add<AdsSystem>(main);
        Add<Cheater>(main);

        Add<UpdateSystem>(null);
        Add<IAPSystem>(null);
        Add<NotificationSystem>(null);
        DpiSystem dpi = Add<DpiSystem>(null);
        Set(dpi, "CameraMain", camera);
        // All four canvases, each made with a CanvasScaler by Canvas().
        Set(dpi, "CanvasScalersAll", new[] { main, popups, albums, money }.Select(c => c.GetComponent<CanvasScaler>()).ToArray());
        Set(dpi, "RectTransformTextMoney", textMoney.transform);

        // The world: the board in the middle, the track on the right, the rabbit on its run.
        PlaceSystem place = Add<PlaceSystem>(null);
        Transform board = Obj("TransformPlaceGroupRoot", null).transform;
        board.position = new Vector3(0f, -0.5f, 0f);
        Set(place, "TransformPlaceGroupRoot", board);
        Set(place, "PrefabPlaceGroup", PrefabPlaceGroup);
        Set(place, "PrefabDogePlace", PrefabDogePlace);
        FootPrintGroup track = Add<FootPrintGroup>(null);
        // With its 1.2×8 box centred here, the track spans x 4.2 to 5.4 and y −4 to 4, so the
        // rabbit at (4.6, −2.7) starts inside it.
        track.transform.position = new Vector3(4.8f, 0f, 0f);
        BoxCollider2D trackArea = track.gameObject.AddComponent<BoxCollider2D>();
        trackArea.size = new Vector2(1.2f, 8f);
        track.Collider2DThis = trackArea;
        Rabbit rabbit = Add<Rabbit>(null);
        rabbit.transform.position = new Vector3(4.6f, -2.7f, 0f);
        rabbit.TransformRabbit = rabbit.transform;
        Set(rabbit, "RectTransformGetMoneyGroup", money);
        Set(rabbit, "PrefabGetMoneyUI", PrefabGetMoneyUI);
        foreach (string field in new[] { "PrefabParticleRabbitMoney", "PrefabParticleRabbitMoneyLast", "PrefabShowSmoke" }) Set(rabbit, field, PrefabParticle);
        // Deactivated only after its fields are set; it starts hidden.
        rabbit.gameObject.SetActive(false);
        CloneSystem clone = Add<CloneSystem>(null);
        Set(clone, "PrefabDoge", PrefabDoge);
        Set(clone, "Rabbit", rabbit);
        GameObject finger = Obj("TransformFinger", null, typeof(UnityArmatureComponent));
        finger.SetActive(false);

        GameObject game = Obj("GameSystem", main, typeof(GameSystem), typeof(TutorialSystem));
        Set(game.GetComponent<TutorialSystem>(), "TransformFinger", finger.transform);
        GameSystem system = game.GetComponent<GameSystem>();
        Set(system, "AnimatorSpeedUpGruop", speedUpGroup.GetComponent<Animator>());
        Set(system, "ImageButtonSpeedUp", speedUp.GetComponent<Image>());
        Set(system, "ImageSpeedUpUnderLight", Obj("ImageSpeedUpUnderLight", speedUpGroup, typeof(Image)).GetComponent<Image>());
        Set(system, "TextSpeedUpTime", Obj("TextSpeedUpTime", speedUpGroup, typeof(Text)).GetComponent<Text>());
    }

    private static ScrollRect Scroll(Component owner, string name)
    {
        ScrollRect scroll = Obj(name, owner.transform, typeof(ScrollRect)).GetComponent<ScrollRect>();
        scroll.content = (RectTransform)Obj("Content", scroll.transform).transform;
        return scroll;
    }

    /// <summary>
    /// The cast needs the object to be made with a RectTransform, which the type list asks for.
    /// </summary>
    private static RectTransform Canvas(string name) => (RectTransform)Obj(name, null, typeof(RectTransform), typeof(Canvas), typeof(CanvasScaler)).transform;

    /// <summary>
    /// The object takes the type's name, which is what Program.Find looks for, as in "tap
    /// UISystem".
    /// </summary>
    private static T Add<T>(Transform parent) where T : Component => Obj(typeof(T).Name, parent, typeof(T)).GetComponent<T>();

    /// <summary>A popup or tip, waiting off screen as its Hide leaves it.</summary>
    private static T Popup<T>(Transform canvas) where T : GUIBase
    {
        T popup = Add<T>(canvas);
        // Far right of the canvas and off the screen, so Program refuses taps on it and lists none
        // of its text.
        popup.transform.localPosition = Vector3.right * 10000f;
        Set(popup, "RectTransformThis", popup.transform);
        return popup;
    }

    /// <summary>One object with an Image, named after the first field, that all the given fields of owner point at (a button and its Image...).</summary>
    private static GameObject Part(Component owner, params string[] fields)
    {
        // An Image is always added, so an Image field reuses it.
        GameObject go = Obj(fields[0], owner.transform, typeof(Image));
        foreach (string field in fields)
        {
            // The field's type picks the value: a GameObject field gets the object, a
            // Transform-type field gets its transform, and any other gets the first component of
            // that type, added if missing.
            Type t = Field(owner, field).FieldType;
            Set(owner, field, t == typeof(GameObject) ? go : typeof(Transform).IsAssignableFrom(t) ? go.transform : (object)(Array.Find(go.GetComponents<Component>(), t.IsInstanceOfType) ?? go.AddComponent(t)));
        }
        return go;
    }
}
