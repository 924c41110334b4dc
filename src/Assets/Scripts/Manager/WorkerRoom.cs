/*
 * Marks a worker room as laundry or personnel; SpawnNewWorkerRoom sets the type after creating it.
 */
using UnityEngine;


public class WorkerRoom : MonoBehaviour
{
    public WorkerRoomType workerRoomType;
    public enum WorkerRoomType
    {
        LAUNDRY,PERSONELL
    }
    public int bla;
}
