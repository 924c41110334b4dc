/*
 * Builds a personnel room through the linked spawner when clicked.
 */
using UnityEngine;

public class WorkerRoomPersonell : MonoBehaviour
{
    public SpawnNewWorkerRoom spawnNewWorkerRoom;

    public void OnMouseDown()
    {
        spawnNewWorkerRoom.spawnPersonellRoom();
    }
}
