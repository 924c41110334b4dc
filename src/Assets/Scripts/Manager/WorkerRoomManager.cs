/*
 * Places the first worker room slot at x 0.7, y -3.1 under this object; that slot is not added to
 * workerRooms.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorkerRoomManager : MonoBehaviour
{
    public GameObject workerRoomPrefab;
    public List<GameObject> workerRooms = new List<GameObject>();
	
	// Use this for initialization
	public void Start()
	{
		spawnInitialWorkerRoom();
	}
    private void spawnInitialWorkerRoom() { 
        GameObject go = Instantiate(workerRoomPrefab, new Vector3(0.7f, -3.1f, 0), new Quaternion(0, 0, 0, 0)) as GameObject;
        go.transform.parent = transform;
    }
}
