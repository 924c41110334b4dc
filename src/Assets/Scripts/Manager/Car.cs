/*
 * A parked car carrying a guest. Clicking it checks the guest into the first clean room in list
 * order, frees its parking spot and removes the car.
 */
using UnityEngine;

public class Car : MonoBehaviour {
	
	
	public GameObject[] cars;
	private GuestRoomManager guestRoomManager;
	private GlobalGameManager globalGameManager;
	public int parkingSpotID;
	public float waitingTime;
	/// <summary>
	/// Random.Range(0,5) gives 0 to 4; that body stays and the other four are hidden, and index 5
	/// is always hidden, so cars needs at least six entries.
	/// </summary>
	public void newRandomCar(){
		int rnd = Random.Range(0,5);
		for(int i = 0;i<5;i++){
			if (i != rnd){
				cars[i].SetActive(false);
			}
		}
		cars[5].SetActive(false);
	}
	// Use this for initialization
	public void Start () {
		globalGameManager = GameObject.Find("GlobalGameManager").GetComponent<GlobalGameManager>();
		guestRoomManager = globalGameManager.guestRoomManager.GetComponent<GuestRoomManager>();
	}
	/// <summary>
	/// Ignored in highscore mode. The occupied sprite index 4 to 8 doubles as the stay in seconds,
	/// so 6 means guests leave after 6 s. The return stops the loop so only one room is taken.
	/// </summary>
	public void OnMouseDown () {
		if(!globalGameManager.inHighScoreMode)
		{
			if(checkIfFreeRoomIsAvailable()){
				Debug.Log ("room available");
				foreach(GameObject room in guestRoomManager.guestRooms)
				{
					if(room.GetComponent<GuestRoom>().roomState == GuestRoom.RoomState.CLEAN)
					{
						room.GetComponent<GuestRoom>().roomState = GuestRoom.RoomState.OCCUPIED;
						int spriteIndex = Random.Range(4,9);
						room.GetComponent<SpriteRenderer>().sprite = room.GetComponent<SpawnNewGuestRoom>().roomSprites[spriteIndex];
						globalGameManager.carManager.GetComponent<CarManager>().clearParkingSpotID(parkingSpotID);
						guestRoomManager.startGuestLeavingTimer(spriteIndex, room.GetComponent<GuestRoom>());
						Destroy(this.gameObject);
						return;
					}
				}
			}else{
				Debug.Log ("no room");
			}
		}
			
	}
	public bool checkIfFreeRoomIsAvailable(){
		foreach(GameObject room in guestRoomManager.guestRooms)
		{
			if(room.GetComponent<GuestRoom>().roomState == GuestRoom.RoomState.CLEAN)
			{	
				return true;
			}
		}
		return false;
	}
}
