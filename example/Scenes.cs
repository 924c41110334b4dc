// The Unity player's part, not the game: the first scene and level "main" as the editor holds them (objects,
// prefabs under an inactive holder, blank placeholder sprites with a name each), joined the way the scripts expect.
using System.Linq;
using UnityEngine;

public static class Scenes
{
    public static void start()
    {
        // main must be registered before anything calls Application.LoadLevel("main"), which
        // indexes this dictionary directly and throws on an unknown name.
        Application.levels["main"] = main;
        // Engine.Load destroys the root objects left from before and clears pending coroutines,
        // then builds the first scene. Each AddComponent wakes its script at once, while Start
        // waits for the next Engine.Frame.
        Engine.Load(first);
    }

    static Sprite[] sprites(params string[] names) => names.Select(n => new Sprite(n)).ToArray();
    /// <summary>
    /// sheet("timer", 3) gives sprites named timer_0, timer_1 and timer_2; the scripts and tests
    /// tell sprites apart only by these names.
    /// </summary>
    static Sprite[] sheet(string name, int count) => sprites(Enumerable.Range(0, count).Select(i => name + "_" + i).ToArray());

    static GameObject make(string name, Transform parent = null, float x = 0, float y = 0, string sprite = null)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        // The parent is set first, so x and y are relative to it. If the position were set first,
        // the parent setter would keep that as the world position instead.
        go.transform.localPosition = new Vector3(x, y, 0);
        // Objects made without a sprite name get no SpriteRenderer at all.
        if (sprite != null) go.AddComponent<SpriteRenderer>().sprite = new Sprite(sprite);
        return go;
    }

    static UISprite widget(string name, GameObject worker, bool shown)
    {
        var w = make(name, worker.transform).AddComponent<UISprite>();
        // The enabled flag is the widget's visibility: the host listing adds "shown" only for
        // enabled widgets.
        w.enabled = shown;
        return w;
    }

    static void first()
    {
        var button = make("StartButton", sprite: "button_start_0");
        button.AddComponent<BoxCollider2D>();
        button.AddComponent<StartGame>();
        var looks = button.AddComponent<SpriteButton>();
        var s = sheet("button_start", 3);
        // This renderer exists only because make got a sprite name above. SpriteButton swaps it
        // among normal, hover and down (button_start_0, _1 and _2).
        looks.targetRenderer = button.GetComponent<SpriteRenderer>();
        looks.normal = s[0];
        looks.hover = s[1];
        looks.down = s[2];
    }

    static void main()
    {
        var prefabs = make("Prefabs").transform;
        // The holder is deactivated before any prefab is added under it, so the prefabs' scripts
        // never get Awake, Start or Update, and Find and the listing skip them. Adding the
        // children first would wake their scripts during the build. A clone has no parent and is
        // active, so its scripts do run.
        prefabs.gameObject.SetActive(false);

        var gui = make("GUI Camera");
        var guiCamera = gui.AddComponent<Camera>();
        guiCamera.orthographicSize = 1;
        var game = make("GlobalGameManager").AddComponent<GlobalGameManager>();
        game.guiCamera = guiCamera;
        game.moneyGUILabel = make("Money", gui.transform, -1.2f, 0.9f).AddComponent<UILabel>();
        game.highscorelabel = make("HighscoreLabel", gui.transform).AddComponent<UILabel>();
        // The label starts hidden; the tests expect it to be enabled once the 300 seconds are up.
        game.highscorelabel.enabled = false;
        game.GUIWorkerTable = make("WorkerTable", gui.transform, -1.2f, -0.9f);
        game.GUIWorkerTable.AddComponent<UITable>();
        game.highscoretimer = make("HighscoreTimer", gui.transform, 1.2f, 0.9f, "highscore_timer_0");
        // Ten frames, highscore_timer_0 to _9; the tests expect _9 when time runs out.
        game.highscoretimer.AddComponent<Timer>().timerSprites = sheet("highscore_timer", 10);

        game.GUIWorkerPrefab = make("GUIWorker", prefabs);
        var worker = game.GUIWorkerPrefab.AddComponent<GuiWorkerScript>();
        worker.Add = widget("Add", game.GUIWorkerPrefab, true);
        worker.Available = widget("Available", game.GUIWorkerPrefab, false);
        // Of the three state widgets, only Add starts enabled.
        worker.Working = widget("Working", game.GUIWorkerPrefab, false);
        game.timer = make("Timer_seltaza", prefabs, sprite: "timer_0");
        game.timer.AddComponent<Timer>().timerSprites = sheet("timer", 8);
        var cash = make("CashChange", prefabs).AddComponent<CashChange>();
        cash.signSprite = make("Sign", cash.transform, -0.3f, 0, "sign_plus").GetComponent<SpriteRenderer>();
        cash.numberSprite = make("Number", cash.transform, 0.2f, 0, "number_0").GetComponent<SpriteRenderer>();
        // There are eleven digits, number_0 to number_10, so a cost of 100 shows as number_10.
        // Index 0 of signs is plus and index 1 is minus.
        cash.numbers = sheet("number", 11);
        cash.signs = sprites("sign_plus", "sign_minus");
        // The manager keeps the popup's GameObject, not the CashChange component.
        game.moneyChange = cash.gameObject;
        game.highscoreGui = make("HighscoreGUI", prefabs, sprite: "highscore_background");
        game.highscoreGui.AddComponent<guihighscoretext>();

        var guestRooms = make("GuestRoomManager").AddComponent<GuestRoomManager>();
        guestRooms.roomSprites = sheet("room", 9);
        guestRooms.guestRoomPrefab = make("GuestRoom", prefabs, sprite: "room_action_add_0");
        // The collider's 2.2 width equals the 2.2 step between rooms that the tests expect, from x
        // 0.7 to 2.9.
        guestRooms.guestRoomPrefab.AddComponent<BoxCollider2D>().size = new Vector2(2.2f, 1.8f);
        guestRooms.guestRoomPrefab.AddComponent<GuestRoom>();
        var spawnGuestRoom = guestRooms.guestRoomPrefab.AddComponent<SpawnNewGuestRoom>();
        // The prefab points at itself. Instantiate remaps references into the copied hierarchy, so
        // each clone's guestRoom is that clone and its dirtyTimer is the clone's own child.
        // roomSprites becomes a copied array holding the same sprites.
        spawnGuestRoom.guestRoom = guestRooms.guestRoomPrefab;
        spawnGuestRoom.roomSprites = guestRooms.roomSprites;
        spawnGuestRoom.dirtyTimer = make("DirtyTimer", spawnGuestRoom.transform, 0, 0.6f, "dirty_0");
        // The dirty marker starts hidden; the tests expect it shown once a room is built or its
        // guests leave.
        spawnGuestRoom.dirtyTimer.GetComponent<SpriteRenderer>().enabled = false;
        game.guestRoomManager = guestRooms.gameObject;

        var workerRooms = make("WorkerRoomManager").AddComponent<WorkerRoomManager>();
        workerRooms.workerRoomPrefab = make("WorkerRoom", prefabs);
        // The room's own renderer starts hidden and without a sprite, and the EmptyRoom child
        // shows instead. Index 0 of workerRoomSprites is personnel and index 1 is laundry.
        workerRooms.workerRoomPrefab.AddComponent<SpriteRenderer>().enabled = false;
        workerRooms.workerRoomPrefab.AddComponent<BoxCollider2D>().size = new Vector2(2.2f, 1.8f);
        workerRooms.workerRoomPrefab.AddComponent<WorkerRoom>();
        var spawnWorkerRoom = workerRooms.workerRoomPrefab.AddComponent<SpawnNewWorkerRoom>();
        spawnWorkerRoom.workerRoom = workerRooms.workerRoomPrefab;
        spawnWorkerRoom.workerRoomSprites = sprites("workerroom_personnel", "workerroom_laundry");
        spawnWorkerRoom.emptyRoomAtStart = make("EmptyRoom", spawnWorkerRoom.transform, sprite: "workerroom_empty");
        spawnWorkerRoom.laundryButton = make("LaundryButton", spawnWorkerRoom.transform, -0.5f, 0, "button_laundry");
        spawnWorkerRoom.laundryButton.AddComponent<BoxCollider2D>();
        // Each button holds the SpawnNewWorkerRoom of its own room; in a clone, this reference is
        // remapped to the clone's component.
        spawnWorkerRoom.laundryButton.AddComponent<WorkerRoomLaundry>().spawnNewWorkerRoom = spawnWorkerRoom;
        spawnWorkerRoom.personellButton = make("PersonnelButton", spawnWorkerRoom.transform, 0.5f, 0, "button_personnel");
        spawnWorkerRoom.personellButton.AddComponent<BoxCollider2D>();
        spawnWorkerRoom.personellButton.AddComponent<WorkerRoomPersonell>().spawnNewWorkerRoom = spawnWorkerRoom;
        game.workerRoomManager = workerRooms.gameObject;

        game.carManager = make("CarManager").AddComponent<CarManager>();
        game.carManager.carPrefab = make("Car", prefabs);
        game.carManager.carPrefab.AddComponent<BoxCollider2D>();
        // There are six model children under the car prefab. The tests expect exactly one of the
        // first five to be active in each spawned car, and the sixth to be inactive.
        game.carManager.carPrefab.AddComponent<Car>().cars =
            Enumerable.Range(0, 6).Select(i => make("Model" + i, game.carManager.carPrefab.transform, sprite: "car_" + i)).ToArray();

        var holder = make("CameraHolder");
        var view = make("Main Camera", holder.transform);
        // Camera.main is a plain static field here, so it must be set before any script reads it.
        Camera.main = view.AddComponent<Camera>();
        var viewport = view.AddComponent<UIViewport>();
        viewport.sourceCamera = guiCamera;
        viewport.topLeft = make("TopLeft", gui.transform, -1.33f, 1).transform;
        viewport.bottomRight = make("BottomRight", gui.transform, 1.33f, -0.6f).transform;
        // With the GUI camera's half-height of 1, the anchors at y 1 and -0.6 span 0.8 of the
        // screen height; the tests expect orthographicSize 4, which is fullSize 5 times 0.8.
        viewport.fullSize = 5;
        var background = make("Background", sprite: "background");
        background.AddComponent<BoxCollider2D>().size = new Vector2(100, 10);
        // Drags move CameraHolder, which carries Main Camera as its child.
        background.AddComponent<CameraDragMovement>().cameraHolder = holder;
    }
}
