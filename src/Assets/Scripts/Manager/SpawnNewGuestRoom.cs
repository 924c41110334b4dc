/*
 * A guest room slot that works in two modes. While it shows the add sprite, clicking it builds the
 * room if money allows, turns this object into a real room and places another spawner to the
 * right. After that, clicking a messed-up room sends a free worker to clean it for CLEANING_TIME
 * seconds. Both are ignored in highscore mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpawnNewGuestRoom : MonoBehaviour {
    /// <summary>
    /// Each instance can build only once; it is set true in Start and cleared after building.
    /// </summary>
    public bool allowedToSpawnNewRoom;
    public GlobalGameManager globalGameManager;
    public GameObject guestRoom;
    public GuestRoomManager guestRoomManager;
    public Sprite[] roomSprites;
    public GameObject dirtyTimer;

    public void Start () {
        globalGameManager = GameObject.Find("GlobalGameManager").GetComponent<GlobalGameManager>();
        guestRoomManager = globalGameManager.guestRoomManager.GetComponent<GuestRoomManager>();
        allowedToSpawnNewRoom = true;
    }
    public void OnMouseDown()
    {
		if(!globalGameManager.inHighScoreMode){	
	        if (allowedToSpawnNewRoom && canAffordRoom())
	        {
	            // The new room is placed one collider width to the right, on the same row at y
	            // -1.3.
	            float newRoomXPosition = gameObject.transform.position.x + GetComponent<BoxCollider2D>().size.x;
	            GameObject go = Instantiate(guestRoom, new Vector3(newRoomXPosition, -1.3f, 0), new Quaternion(0, 0, 0, 0)) as GameObject;
	            go.transform.parent = globalGameManager.guestRoomManager.transform;
	            guestRoomManager.guestRooms.Add(go);
	            allowedToSpawnNewRoom = false;
	            // Cost is taken from the new instance; affordability was checked on the prefab's
	            // value.
	            globalGameManager.money -= go.GetComponent<GuestRoom>().buildCost;
	    		GameObject.Find("GlobalGameManager").GetComponent<GlobalGameManager>().spawnMoneyChange(gameObject.transform.position, go.GetComponent<GuestRoom>().buildCost*-1);
	            globalGameManager.updateMoney();
	            // This object now shows a room sprite, so the add-sprite check below allows
	            // cleaning; its state is still MESSED_UP from Awake, so the dirty indicator is
	            // shown.
	            this.GetComponent<SpriteRenderer>().sprite = roomSprites[1];
			dirtyTimer.GetComponent<SpriteRenderer>().enabled = true;
       	 }else{
            // A room still showing the add sprite cannot be cleaned.
            if (!this.GetComponent<SpriteRenderer>().sprite.name.Equals("room_action_add_0")) {
                if (workerIsAvailable()&&allowRoomCleaning()) {
					Debug.Log(globalGameManager.CLEANING_TIME);
                    StartCoroutine(cleaningTimer(globalGameManager.CLEANING_TIME));
                }
            }
        }
		}
    }
    public bool allowRoomCleaning()
    {
        if (GetComponent<GuestRoom>().roomState == GuestRoom.RoomState.MESSED_UP)
        {
            return true;
        }else
        {
            return false;
        }
    }


    public bool canAffordRoom()
    {
        // Equal money is enough: with buildCost 80 and the starting 80, the first room can be
        // bought.
        return guestRoom.GetComponent<GuestRoom>().buildCost<= globalGameManager.money;
    }
	
	private bool workerIsAvailable() {
        foreach(GameObject worker in globalGameManager.guiWorkerList) {
            if (worker.GetComponent<GuiWorkerScript>().Available.enabled) {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Takes the last free worker in list order and marks it Working. The room is
    /// CURRENTLY_CLEANING for the whole time, so further clicks fail allowRoomCleaning and cannot
    /// start a second clean. Afterwards the worker is freed, the room becomes CLEAN with
    /// roomSprites[0] and can take a guest, and the timer is removed.
    /// </summary>
    private IEnumerator cleaningTimer(float time)
    {
		List<GameObject> availableWorkers = new List<GameObject>();
		foreach(GameObject worker in globalGameManager.guiWorkerList) {
            if (worker.GetComponent<GuiWorkerScript>().Available.enabled) {
                availableWorkers.Add(worker);
            }
        }
        if (workerIsAvailable())
        {
            GameObject lastWorker = availableWorkers[availableWorkers.Count-1];

            GameObject newTimer = globalGameManager.spawnTimer(transform.position, time);
			
            lastWorker.GetComponent<GuiWorkerScript>().Working.enabled = true;
            lastWorker.GetComponent<GuiWorkerScript>().Available.enabled = false;
            this.GetComponent<GuestRoom>().roomState = GuestRoom.RoomState.CURRENTLY_CLEANING;
			dirtyTimer.GetComponent<SpriteRenderer>().enabled = false;
			
            yield return new WaitForSeconds(time);
            lastWorker.GetComponent<GuiWorkerScript>().Available.enabled = true;
            lastWorker.GetComponent<GuiWorkerScript>().Working.enabled = false;
            this.GetComponent<GuestRoom>().roomState = GuestRoom.RoomState.CLEAN;
            this.GetComponent<SpriteRenderer>().sprite = roomSprites[0];
			
            Destroy(newTimer);
        }
    }
    
}
