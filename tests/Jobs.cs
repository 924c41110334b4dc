// One test for each thing the game does, played through the scenes that example/ builds and the engine's clock.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    /// <summary>
    /// Program.click runs one frame after the message, and Engine.Frame loads any level requested
    /// through Application.LoadLevel before starting scripts. So the main scene exists and has
    /// started when Find runs.
    /// </summary>
    public static GlobalGameManager start(string click = "OnMouseDown")
    {
        // Engine.Load destroys the previous test's root objects, but Engine.time is never reset,
        // so tests only advance the clock relative to now. This shared static state is why
        // parallel test runs are disabled.
        Scenes.start();
        Engine.Frame();
        Program.click(GameObject.Find("StartButton"), click);
        return GameObject.Find("GlobalGameManager").GetComponent<GlobalGameManager>();
    }

    /// <summary>
    /// Only active objects count, so "Car(Clone)" finds spawned cars and never the prefab under the
    /// inactive holder.
    /// </summary>
    public static GameObject[] all(string name) => Engine.objects.Where(g => g.name == name && g.activeInHierarchy).ToArray();
    /// <summary>
    /// Throws if g has no SpriteRenderer or its sprite is null.
    /// </summary>
    public static string sprite(GameObject g) => g.GetComponent<SpriteRenderer>().sprite.name;
    public static GameObject room(GlobalGameManager game, int i) => game.guestRoomManager.GetComponent<GuestRoomManager>().guestRooms[i];
    public static GuiWorkerScript worker(GlobalGameManager game, int i) => game.guiWorkerList[i].GetComponent<GuiWorkerScript>();
    public static Car[] cars() => all("Car(Clone)").Select(g => g.GetComponent<Car>()).ToArray();

    public static void click(GameObject g) => Program.click(g, "OnMouseDown");

    // A car's random model and waiting time.
    public static void checkCar(Car car)
    {
        Assert.InRange(car.waitingTime, 7, 14);
        // Exactly one of the first five models is shown, and the sixth never is.
        Assert.Single(car.cars.Take(5), m => m.activeSelf);
        Assert.False(car.cars[5].activeSelf);
    }

    // The popup's sign and number, while it stands.
    public static string popup() => sprite(GameObject.Find("Sign")) + " " + sprite(GameObject.Find("Number"));

    // Builds a guest room (80 money) and cleans the first one.
    public static GameObject cleanRoom(GlobalGameManager game)
    {
        // The first click builds the room, which starts dirty; the second click sends the free
        // worker to clean it.
        click(room(game, 0));
        click(room(game, 0));
        // Advance stops within half a frame of its target. From time t, Advance(3) runs frames
        // until the time reaches t + 2.99 or more: that is 150 frames of 0.02 s, ending at t +
        // 3.00, so float drift neither adds nor drops a frame.
        Engine.Advance(game.CLEANING_TIME);
        return room(game, 0);
    }
}

public class Jobs
{
    [Theory]
    [InlineData("OnMouseDown")]
    [InlineData("OnClick")]
    public void Start_button_loads_main(string click)
    {
        var game = Play.start(click);
        // The game starts with 80 money, one available worker and one unbuilt guest room.
        Assert.Equal("80", game.moneyGUILabel.text);
        Assert.Single(game.guiWorkerList);
        Assert.True(Play.worker(game, 0).Available.enabled);
        var room = Play.room(game, 0);
        Assert.Equal("room_action_add_0", Play.sprite(room));
        Assert.Equal("(0.7, -1.3)", room.transform.position.ToString());
        Assert.Equal("(0.7, -3.1)", GameObject.Find("WorkerRoom(Clone)").transform.position.ToString());
        Assert.NotNull(GameObject.Find("LaundryButton"));
        Assert.NotNull(GameObject.Find("PersonnelButton"));
        var car = Play.cars().Single();
        Engine.Advance(1);
        // After one second, the first car is still on its way, more than a unit from both -23.4
        // and its parking spot at -3.4.
        Assert.InRange(car.transform.position.x, -23.4f + 1, -3.4f - 1);
    }

    [Fact]
    public void Cars_park_in_the_first_free_spot_wait_and_drive_off()
    {
        var game = Play.start();
        var first = Play.cars().Single();
        // The first car parks between 3.9 and 4.1 s, and no second car appears before 3.9 s.
        Engine.Advance(3.9f);
        Assert.Single(Play.cars());
        Engine.Advance(0.2f);
        Assert.Equal(-3.4, System.Math.Round(first.transform.position.x, 2));
        Engine.Advance(2.5f);
        Assert.Equal(3, Play.cars().Length);
        game.carManager.spawnNewCar();
        var last = game.carManager.spawnNewCar().GetComponent<Car>();
        // The wait counts from the moment of the spawn, as the advance below shows.
        double arrived = Engine.time;
        // With five cars the lot is full: the spots run from -3.4 in steps of -2 down to -11.4, so
        // a sixth spawn returns null.
        Assert.Null(game.carManager.spawnNewCar());
        var parked = Play.cars();
        Engine.Advance(4);
        Assert.Equal(new[] { -5.4, -7.4, -9.4, -11.4 }, parked.Skip(1).Select(c => System.Math.Round(c.transform.position.x, 2)));
        foreach (var car in parked.Skip(1))
        {
            Play.checkCar(car);
            // Each parked car's timer hangs one unit below it.
            Assert.Equal(car.transform.position.y - 1, car.transform.Find("Timer_seltaza(Clone)").position.y);
        }
        Engine.Advance((float)(arrived + last.waitingTime - Engine.time) + 0.05f);
        Assert.False(last.GetComponent<BoxCollider2D>().enabled);
        Assert.Null(last.transform.Find("Timer_seltaza(Clone)"));
        while (game.carManager.spawnNewCar() != null) { }
        // New spawns take the freed spot, so five cars can be clicked while the leaving car drives
        // off.
        Assert.Equal(5, Play.cars().Count(c => c.GetComponent<BoxCollider2D>().enabled));
        Engine.Advance(3.9f);
        // last != null uses the engine's ==, which counts destroyed objects as null. The car is
        // past x 4 at 3.9 s and destroyed by 4.1 s.
        Assert.True(last != null && last.transform.position.x > 4);
        Engine.Advance(0.2f);
        Assert.True(last == null);
    }

    [Fact]
    public void Building_a_guest_room_costs_80()
    {
        var game = Play.start();
        var room = Play.room(game, 0);
        Play.click(room);
        Assert.Equal("0", game.moneyGUILabel.text);
        // Building costs all 80 money; the popup shows minus and number_8, one digit per ten.
        Assert.Equal("sign_minus number_8", Play.popup());
        Assert.Equal("room_1", Play.sprite(room));
        Assert.True(room.GetComponent<SpawnNewGuestRoom>().dirtyTimer.GetComponent<SpriteRenderer>().enabled);
        var added = Play.room(game, 1);
        Assert.Equal("room_action_add_0", Play.sprite(added));
        // The next unbuilt room appears 2.2 units to the right.
        Assert.Equal("(2.9, -1.3)", added.transform.position.ToString());
        var popup = GameObject.Find("CashChange(Clone)");
        Engine.Advance(1.4f);
        Assert.True(popup.transform.position.y > room.transform.position.y);
        Engine.Advance(0.2f);
        // The popup rises for about 1.5 s and is then destroyed.
        Assert.True(popup == null);
    }

    [Fact]
    public void A_free_worker_cleans_a_dirty_room()
    {
        var game = Play.start();
        // 160 pays for the room and leaves 80, which shows that cleaning costs nothing.
        game.money = 160;
        var room = Play.room(game, 0);
        Play.click(room);
        Play.click(room);
        Assert.Equal(80, game.money);
        var worker = Play.worker(game, 0);
        Assert.True(worker.Working.enabled && !worker.Available.enabled);
        Assert.Equal(room.transform.position.ToString(), Play.all("Timer_seltaza(Clone)").Last().transform.position.ToString());
        Engine.Advance(2.9f);
        Assert.Equal("room_1", Play.sprite(room));
        Engine.Advance(0.2f);
        // Cleaning takes 3 s by default: the room is still dirty at 2.9 s and clean at 3.1 s.
        Assert.Equal("room_0", Play.sprite(room));
        Assert.True(worker.Available.enabled && !worker.Working.enabled);
        Assert.Equal(GuestRoom.RoomState.CLEAN, room.GetComponent<GuestRoom>().roomState);
    }

    [Fact]
    public void A_parked_car_checks_into_a_clean_room_and_pays_when_the_guests_leave()
    {
        var game = Play.start();
        var room = Play.cleanRoom(game);
        Engine.Advance(1);
        // Rounds repeat until the money, which starts at 0 after the build, reaches 300, with each
        // stay earning 20 or 30.
        for (int money = 0; money < 300; money = game.money)
        {
            var car = Play.cars().First(c => c.GetComponent<BoxCollider2D>().enabled);
            Play.checkCar(car);
            Play.click(car.gameObject);
            Assert.True(car == null);
            // The sprite room_N carries the guest count N, from 4 to 8, and the stay lasts N
            // seconds: there is no payment at N - 0.1 s, and payment by N + 0.1 s.
            int guests = int.Parse(Play.sprite(room).Substring(5));
            Assert.InRange(guests, 4, 8);
            Assert.Equal(GuestRoom.RoomState.OCCUPIED, room.GetComponent<GuestRoom>().roomState);
            Engine.Advance(guests - 0.1f);
            Assert.Equal(money, game.money);
            Engine.Advance(0.2f);
            Assert.Equal("room_1", Play.sprite(room));
            Assert.True(room.GetComponent<SpawnNewGuestRoom>().dirtyTimer.GetComponent<SpriteRenderer>().enabled);
            Assert.Contains(game.money - money, new[] { 20, 30 });
            Assert.Equal(game.money.ToString(), game.moneyGUILabel.text);
            // The popup's number is the takings divided by ten.
            Assert.Equal("sign_plus number_" + (game.money - money) / 10, Play.popup());
            Play.click(room);
            // The room left dirty is cleaned again so the next car can check in.
            Engine.Advance(game.CLEANING_TIME);
        }
    }

    [Theory]
    [InlineData("LaundryButton", "110", "sign_minus number_9", "workerroom_laundry", 1, 2.9f)]
    [InlineData("PersonnelButton", "100", "sign_minus number_10", "workerroom_personnel", 2, 3f)]
    public void A_laundry_or_personnel_room_is_built_and_shortens_cleaning_or_adds_a_worker(
        string button, string money, string popup, string sprite, int workers, float cleaningTime)
    {
        var game = Play.start();
        game.money = 200;
        var room = GameObject.Find("WorkerRoom(Clone)");
        Play.click(GameObject.Find(button));
        Assert.Equal(money, game.moneyGUILabel.text);
        Assert.Equal(popup, Play.popup());
        Assert.Equal(sprite, Play.sprite(room));
        Assert.Equal(cleaningTime, game.CLEANING_TIME, 3);
        Assert.Equal(workers, game.guiWorkerList.Count);
        Assert.All(game.guiWorkerList, w => Assert.True(w.GetComponent<GuiWorkerScript>().Available.enabled));
        // Building hides the empty-room sprite and both buttons of that room.
        Assert.All(new[] { "EmptyRoom", "LaundryButton", "PersonnelButton" }, n => Assert.False(room.transform.Find(n).gameObject.activeSelf));
        // The next room is a clone of the clone, hence the doubled suffix. The clone's workerRoom
        // field was remapped to the clone itself, and Instantiate appends "(Clone)" to that name.
        var added = Play.all("WorkerRoom(Clone)(Clone)").Single();
        Assert.Equal("(2.9, -3.1)", added.transform.position.ToString());
        Assert.True(added.transform.Find("LaundryButton").gameObject.activeInHierarchy);
        Assert.True(added.transform.Find("PersonnelButton").gameObject.activeInHierarchy);
    }

    [Fact]
    public void After_300_seconds_the_money_is_the_high_score_and_clicks_do_nothing()
    {
        var game = Play.start();
        var room = Play.cleanRoom(game);
        // cleanRoom already spent CLEANING_TIME, so this brings the total since the start click to
        // 299.9 s, just short of the end.
        Engine.Advance(299.9f - game.CLEANING_TIME);
        Assert.False(game.inHighScoreMode);
        Assert.False(game.highscorelabel.enabled);
        // Money set just before the end is what the high score label shows.
        game.money = 170;
        Engine.Advance(0.2f);
        Assert.Same(game.guiCamera.transform, GameObject.Find("HighscoreGUI(Clone)").transform.parent);
        Assert.True(game.highscorelabel.enabled);
        Assert.Equal("170", game.highscorelabel.text);
        Assert.Equal("highscore_timer_9", Play.sprite(game.highscoretimer));
        var car = Play.cars().First(c => c.GetComponent<BoxCollider2D>().enabled);
        Play.click(Play.room(game, 1));
        Play.click(car.gameObject);
        // After the end, building a room and checking in a car change nothing.
        Assert.Equal(170, game.money);
        Assert.Equal("room_action_add_0", Play.sprite(Play.room(game, 1)));
        Assert.Equal("room_0", Play.sprite(room));
        Assert.True(car != null);
    }

    [Fact]
    public void Dragging_the_background_scrolls_the_camera_between_0_and_100()
    {
        Play.start();
        var background = GameObject.Find("Background");
        var holder = GameObject.Find("CameraHolder").transform;
        void drag(float from, float to)
        {
            Input.mousePosition = new Vector3(from, 0, 0);
            // Each Program.click also runs one frame, and the drag script reads the
            // Input.mousePosition set just before it.
            Program.click(background, "OnMouseDown");
            Input.mousePosition = new Vector3(to, 0, 0);
            Program.click(background, "OnMouseDrag");
        }
        drag(500, 300);
        Assert.Equal(2, holder.position.x, 3);
        drag(300, 700);
        Assert.Equal(2, holder.position.x, 3);
        drag(10000, 0);
        Assert.Equal(2, holder.position.x, 3);
    }

    [Fact]
    public void The_start_button_shows_hover_down_and_normal()
    {
        // Without Play.start, the first scene stays loaded. SendMessage runs no frame, so each
        // sprite change must happen inside the message handler itself.
        Scenes.start();
        Engine.Frame();
        var button = GameObject.Find("StartButton");
        Assert.Equal("button_start_0", Play.sprite(button));
        // Over shows hover, Exit returns to normal, Down shows the pressed sprite, Over while
        // pressed keeps it, and Up returns to normal.
        foreach (var (message, shown) in new[] { ("OnMouseOver", 1), ("OnMouseExit", 0), ("OnMouseDown", 2), ("OnMouseOver", 2), ("OnMouseUp", 0) })
        {
            button.SendMessage(message);
            Assert.Equal("button_start_" + shown, Play.sprite(button));
        }
    }

    [Fact]
    public void The_viewport_camera_follows_its_anchors()
    {
        Play.start();
        Assert.Equal(0.2f, Camera.main.rect.y, 3);
        Assert.Equal(0.8f, Camera.main.rect.height, 3);
        // A viewport 0.8 high starting at 0.2 gives orthographicSize 4, which is fullSize 5 times
        // 0.8.
        Assert.Equal(4, Camera.main.orthographicSize, 3);
        GameObject.Find("BottomRight").transform.localPosition = new Vector3(1.33f, -0.2f, 0);
        // The viewport updates only on a frame: BottomRight at -0.2 gives a height of 0.6, y 0.4,
        // and size 3, which is 5 times 0.6.
        Engine.Frame();
        Assert.Equal(0.4f, Camera.main.rect.y, 3);
        Assert.Equal(3, Camera.main.orthographicSize, 3);
    }
}
