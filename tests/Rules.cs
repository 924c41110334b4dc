// The rules, branches and error paths that the jobs rest on.
using System.Linq;
using UnityEngine;
using Xunit;

public class Rules
{
    [Fact]
    public void Too_little_money_builds_nothing_and_leaves_cleaning_time()
    {
        var game = Play.start();
        // With 79 money the click on room 0 must not build: the room keeps its add sprite and the
        // room list keeps one entry.
        game.money = 79;
        Play.click(Play.room(game, 0));
        Assert.Equal("room_action_add_0", Play.sprite(Play.room(game, 0)));
        Assert.Single(game.guestRoomManager.GetComponent<GuestRoomManager>().guestRooms);
        // With 99 money a personnel click must leave the worker list at one entry.
        game.money = 99;
        Play.click(GameObject.Find("PersonnelButton"));
        Assert.Single(game.guiWorkerList);
        game.money = 89;
        // Fifteen laundry clicks at 89 money must spend nothing, spawn no worker room and leave
        // the cleaning time at 3 seconds.
        for (int i = 0; i < 15; i++) Play.click(GameObject.Find("LaundryButton"));
        Assert.Equal(89, game.money);
        Assert.Empty(Play.all("WorkerRoom(Clone)(Clone)"));
        Assert.Equal(3f, game.CLEANING_TIME);
    }

    [Fact]
    public void Cleaning_needs_a_free_worker_and_a_dirty_room()
    {
        var game = Play.start();
        game.money = 160;
        Play.click(Play.room(game, 0));
        Play.click(Play.room(game, 1));
        Play.click(Play.room(game, 0));
        Play.click(Play.room(game, 1));
        Assert.Equal(GuestRoom.RoomState.MESSED_UP, Play.room(game, 1).GetComponent<GuestRoom>().roomState);
        Assert.Single(roomTimers());
        // Advancing 3.1 seconds passes the 3-second cleaning time checked in the first test.
        Engine.Advance(3.1f);
        Play.click(Play.room(game, 0));
        Assert.True(Play.worker(game, 0).Available.enabled);
        Assert.Equal("room_0", Play.sprite(Play.room(game, 0)));
        Assert.Empty(roomTimers());
    }

    /// <summary>
    /// Only parentless timers count, so timers nested under other objects are left out.
    /// </summary>
    static GameObject[] roomTimers() => Play.all("Timer_seltaza(Clone)").Where(t => t.transform.parent == null).ToArray();

    [Fact]
    public void A_car_stays_while_no_room_is_clean()
    {
        var game = Play.start();
        Engine.Advance(4);
        var car = Play.cars()[0];
        Play.click(car.gameObject);
        // The car must still exist with its collider enabled.
        Assert.True(car != null && car.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal("room_action_add_0", Play.sprite(Play.room(game, 0)));
    }

    [Fact]
    public void At_most_five_workers()
    {
        var game = Play.start();
        game.money = 1000;
        // Single() throws if the button is missing or duplicated.
        for (int i = 0; i < 5; i++) Play.click(Play.all("PersonnelButton").Single());
        Assert.Equal(5, game.guiWorkerList.Count);
        Assert.Equal(500, game.money);
    }
}
