/*
 * Runs a five-spot parking lot: each spawned car drives to the lowest free spot, waits a random
 * time under a countdown timer, and drives off if no guest checks in. activeCars holds one car per
 * spot, and null means the spot is free.
 */
using UnityEngine;
using System.Collections;

public class CarManager : MonoBehaviour
{
	public GameObject carPrefab;
	public Vector3 carPosition1 = new Vector3(-3.4f,-2.1f,0);
	public Vector3 carPosition2 = new Vector3(-5.4f,-2.1f,0);
	public Vector3 carPosition3 = new Vector3(-7.4f,-2.1f,0);
	public Vector3 carPosition4 = new Vector3(-9.4f,-2.1f,0);
	public Vector3 carPosition5 = new Vector3(-11.4f,-2.1f,0);
	/// <summary>
	/// Spots are cleared by Car when a guest checks in, or by the overtime coroutine when the wait
	/// runs out.
	/// </summary>
	private readonly GameObject[] activeCars = new GameObject[5];
	private readonly Vector3[] carPositions = new Vector3[5];

	public GameObject spawnNewCar(){
		int freePosition = firstFreeParkingSpot();
		if(freePosition != -1){
			// The car starts off screen at x -23.4 and takes 4 s to reach its spot, and that time
			// counts toward its wait.
			GameObject go = Instantiate(carPrefab, new Vector3(-23.4f, -2.1f, 0), new Quaternion(0, 0, 0, 0)) as GameObject;
			go.GetComponent<Car>().newRandomCar();
			activeCars[freePosition] = go;
			go.GetComponent<Car>().parkingSpotID = freePosition;
			// The int overload of Random.Range excludes the max, so the wait is a whole number
			// from 7 to 14 seconds.
			go.GetComponent<Car>().waitingTime = Random.Range(7,15);
			iTween.MoveTo(go, iTween.Hash("time",4,"position",carPositions[freePosition]));
			StartCoroutine(removeCarFromParkingLotDueToOvertime(go.GetComponent<Car>().waitingTime,go));
			Vector3 timerPosition = new Vector3(go.transform.position.x,go.transform.position.y-1f,go.transform.position.z);
			// The timer is placed one unit below the car and parented to it, so it travels with
			// the car.
			GameObject timerGO = GameObject.Find("GlobalGameManager").GetComponent<GlobalGameManager>().spawnTimer(timerPosition,go.GetComponent<Car>().waitingTime);
			timerGO.transform.parent = go.transform;
			return go;

		}
		return null;
	}
	/// <summary>
	/// If the car was already destroyed by a check-in, it is null here and nothing happens.
	/// Disabling the collider keeps a leaving car from being clicked, and the timer child is found
	/// by its clone name.
	/// </summary>
	public IEnumerator removeCarFromParkingLotDueToOvertime(float time,GameObject car){
		yield return new WaitForSeconds (time);
		if(car != null){
			car.GetComponent<BoxCollider2D>().enabled = false;
			clearParkingSpotID(car.GetComponent<Car>().parkingSpotID);
			Destroy(car.transform.Find("Timer_seltaza(Clone)").gameObject);
			iTween.MoveTo(car, iTween.Hash("time",4,"position",new Vector3(5, -2.1f, 0)));
			StartCoroutine(destroyCar(car));
		}
	}
	
	/// <summary>
	/// Waits 4 s to match the drive-off tween before removing the car.
	/// </summary>
	public IEnumerator destroyCar(GameObject car){
		yield return new WaitForSeconds (4);
		if(car != null){
			Destroy(car);
		}
	}
	
	// Use this for initialization
	public void Start () {
		carPositions[0] = carPosition1;
		carPositions[1] = carPosition2;
		carPositions[2] = carPosition3;
		carPositions[3] = carPosition4;
		carPositions[4] = carPosition5;
		spawnNewCar();
		// Parking spots are filled before the first spawn. Then a car comes after 4 s and every
		// 2.5 s after that; with all five spots taken, spawnNewCar returns null.
		InvokeRepeating("spawnCarEveryXSeconds", 4.0f, 2.5f);
	}
	void spawnCarEveryXSeconds()
	{
		spawnNewCar();
	}
	public void clearParkingSpotID(int id)
	{
		activeCars[id] = null;
	}
	
	/// <summary>
	/// Returns the lowest free index, or -1 when all five are taken.
	/// </summary>
	private int firstFreeParkingSpot()
	{
		for (int i = 0; i < activeCars.Length; i++ )
		{
			if(activeCars[i]== null)
			{
				return i;
			}
		}
		return -1;
	}
}
