/*
 * Builds a laundry through the linked spawner and shortens cleaning when that works.
 */
using UnityEngine;


public class WorkerRoomLaundry : MonoBehaviour
{
    public SpawnNewWorkerRoom spawnNewWorkerRoom;

    public void OnMouseDown()
    {
        bool wasAllowed = spawnNewWorkerRoom.allowedToSpawnNewRoom;
        spawnNewWorkerRoom.spawnLaundryRoom();
        // The time drops by 0.1 only if this click built the room (the flag went from true to
        // false), and only while the result stays above 2.
        if (wasAllowed && !spawnNewWorkerRoom.allowedToSpawnNewRoom && GameObject.Find("GlobalGameManager").GetComponent<GlobalGameManager>().CLEANING_TIME-0.1f>2) {
			GameObject.Find("GlobalGameManager").GetComponent<GlobalGameManager>().CLEANING_TIME -= 0.1f;
             
		}
    }
	
}
