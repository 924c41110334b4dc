/*
 * A worker room slot that can be built once, as a laundry for 90 or a personnel room for 100. Its
 * two choice buttons call spawnLaundryRoom or spawnPersonellRoom.
 */
using UnityEngine;

public class SpawnNewWorkerRoom : MonoBehaviour
{
    public GameObject workerRoom;
    public GlobalGameManager globalGameManager;
    public WorkerRoomManager workerRoomManager;
    public WorkerRoom.WorkerRoomType tempWorkerRoomType;
    public bool allowedToSpawnNewRoom = true;
    public Sprite[] workerRoomSprites;
    public GameObject emptyRoomAtStart;
    public GameObject laundryButton;
    public GameObject personellButton;

    public void Start()
    {
        globalGameManager = GameObject.Find("GlobalGameManager").GetComponent<GlobalGameManager>();
        workerRoomManager = globalGameManager.workerRoomManager.GetComponent<WorkerRoomManager>();
    }

    public void OnMouseDown()
    {
        
    }

    /// <summary>
    /// Runs only while this slot is unused and affordable. The new room goes one collider width to
    /// the right at y -3.1 and is recorded in the manager's list.
    /// </summary>
    private void spawnNewWorkerRoom(WorkerRoom.WorkerRoomType roomType)
    {
        if (allowedToSpawnNewRoom && canAffordRoom(roomType))
        {
            float newRoomXPosition = gameObject.transform.position.x + GetComponent<BoxCollider2D>().size.x;
            GameObject go = Instantiate(workerRoom, new Vector3(newRoomXPosition, -3.1f, 0), new Quaternion(0, 0, 0, 0)) as GameObject;
            go.GetComponent<WorkerRoom>().workerRoomType = roomType;
            go.transform.parent = globalGameManager.workerRoomManager.transform;
            workerRoomManager.workerRooms.Add(go);
            // Set before charging, so WorkerRoomLaundry can see from this flag that a build
            // happened.
            allowedToSpawnNewRoom = false;
            if (roomType == WorkerRoom.WorkerRoomType.LAUNDRY)
            {
                globalGameManager.money -= 90;
                globalGameManager.updateMoney();
                this.GetComponent<SpriteRenderer>().sprite = workerRoomSprites[1];
                GetComponent<SpriteRenderer>().enabled = true;
                GameObject.Find("GlobalGameManager").GetComponent<GlobalGameManager>().spawnMoneyChange(gameObject.transform.position, -90);

            }
            else if (roomType == WorkerRoom.WorkerRoomType.PERSONELL)
            {
                globalGameManager.money -= 100;
                globalGameManager.updateMoney();
                // Personnel adds one worker slot, up to GlobalGameManager's cap of five.
                globalGameManager.addWorker();
                this.GetComponent<SpriteRenderer>().sprite = workerRoomSprites[0];
                GetComponent<SpriteRenderer>().enabled = true;
                GameObject.Find("GlobalGameManager").GetComponent<GlobalGameManager>().spawnMoneyChange(gameObject.transform.position, -100);
            }
            globalGameManager.updateMoney();
            // Hides the placeholder and both choice buttons, so this slot cannot be offered again.
            emptyRoomAtStart.SetActive(false);
            laundryButton.SetActive(false);
            personellButton.SetActive(false);
        }
    }

    /// <summary>
    /// Equal money is enough; with 95, a laundry is affordable but a personnel room is not. Any
    /// other type costs 0.
    /// </summary>
    public bool canAffordRoom(WorkerRoom.WorkerRoomType roomType)
    {
        int price = 0;
        if (roomType == WorkerRoom.WorkerRoomType.LAUNDRY) { price = 90; }
        else if (roomType == WorkerRoom.WorkerRoomType.PERSONELL) { price = 100; }
        if (price<=globalGameManager.money)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void spawnLaundryRoom()
    {
        // The chosen type is kept in the field so it is visible on the component.
        tempWorkerRoomType = WorkerRoom.WorkerRoomType.LAUNDRY;
        spawnNewWorkerRoom(tempWorkerRoomType);
    }

    public void spawnPersonellRoom()
    {
        tempWorkerRoomType = WorkerRoom.WorkerRoomType.PERSONELL;
        spawnNewWorkerRoom(tempWorkerRoomType);
    }

}
