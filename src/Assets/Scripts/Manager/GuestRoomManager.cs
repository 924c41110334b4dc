/*
 * Tracks all guest rooms and handles guests leaving: after the stay ends, the room becomes messed
 * up, shows the dirty sprite and indicator, and pays the player. Car starts the stay;
 * SpawnNewGuestRoom cleans the room afterwards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuestRoomManager : MonoBehaviour
{
    public GameObject guestRoomPrefab;
    public Sprite[] roomSprites;
    public List<GameObject> guestRooms = new List<GameObject>();
    
	// Use this for initialization
    public void Start()
    { 
        spawnInitialGuestRoom();
    }

    /// <summary>
    /// The first room sits at x 0.7. It is added to the list reached through GlobalGameManager's
    /// guestRoomManager reference and then parented under this object.
    /// </summary>
    private void spawnInitialGuestRoom()
    {
        GameObject go = Instantiate(guestRoomPrefab, new Vector3(0.7f, -1.3f, 0), new Quaternion(0, 0, 0, 0)) as GameObject;
        GameObject.Find("GlobalGameManager").GetComponent<GlobalGameManager>().guestRoomManager.GetComponent<GuestRoomManager>().guestRooms.Add(go);
        go.transform.parent = transform;
    }

    /// <summary>
    /// Car passes its sprite index, 4 to 8, as the time in seconds.
    /// </summary>
    public void startGuestLeavingTimer(float time, GuestRoom guestRoom)
    {
        Debug.Log(time,guestRoom);
        StartCoroutine(guestsAreLeavingIn(time, guestRoom));
    }

    /// <summary>
    /// Matches the room by component across the list, so only the room that was given to the guest
    /// changes.
    /// </summary>
    public IEnumerator guestsAreLeavingIn(float time, GuestRoom guestRoom)
    {
        
        yield return new WaitForSeconds(time);
        foreach (GameObject room in guestRooms)
        {
            if (room.GetComponent<GuestRoom>() == guestRoom)
            {
                room.GetComponent<GuestRoom>().roomState = GuestRoom.RoomState.MESSED_UP;
                room.GetComponent<SpriteRenderer>().sprite = roomSprites[1];
                // The int overload returns 1 or 2, so the payment is 20 or 30, which
                // spawnMoneyChange can show.
                int rnd = Random.Range(1, 3);
                int roomPricePayed = 10;
                switch (rnd)
                {
                    case 0: roomPricePayed = 10; break;
                    case 1: roomPricePayed = 20; break;
                    case 2: roomPricePayed = 30; break;

                }
                GameObject.Find("GlobalGameManager").GetComponent<GlobalGameManager>().money += roomPricePayed;
                GameObject.Find("GlobalGameManager").GetComponent<GlobalGameManager>().updateMoney();
                GameObject.Find("GlobalGameManager").GetComponent<GlobalGameManager>().spawnMoneyChange(guestRoom.gameObject.transform.position, roomPricePayed);
                // Turns on the dirty indicator that the cleaning coroutine hides again.
                room.GetComponent<SpawnNewGuestRoom>().dirtyTimer.GetComponent<SpriteRenderer>().enabled = true;
            }
        }



    }

}
