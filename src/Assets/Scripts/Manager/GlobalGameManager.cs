/*
 * Central game state. It holds the money and its label, fills the NGUI worker table, and spawns
 * the shared countdown timers and floating cash-change effects that the room and car scripts use.
 * Start resets money to 80, adds the first worker and begins a 300-second round; afterwards
 * highscore mode shows the final money and blocks clicks on cars and guest rooms.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class GlobalGameManager: MonoBehaviour {
	public GameObject GUIWorkerPrefab;
    public GameObject GUIWorkerTable;
    public GameObject guestRoomManager;
    public Camera guiCamera;
    public UISprite miniTimerPrefab;
    public UILabel moneyGUILabel;
    public GameObject workerRoomManager;
	public GameObject timer;
	public GameObject cars;
	public CarManager carManager;
	public GameObject moneyChange;
	public GameObject highscoretimer;
	public GameObject highscoreGui;
	public bool inHighScoreMode = false;
	public UILabel highscorelabel;
    public List<GameObject> guiWorkerList = new List<GameObject>();
    public int money = 80;
    /// <summary>
    /// Cap on worker slots; addWorker ignores calls beyond it.
    /// </summary>
    private int MAX_WORKERS = 5;
    /// <summary>
    /// Seconds per room cleaning; each laundry room built lowers it by 0.1, and it never reaches 2
    /// or below.
    /// </summary>
    public float CLEANING_TIME = 3;

    public void updateMoney() {
        moneyGUILabel.text = money.ToString();
    }

    // Use this for initialization
    public void Start() {
        money = 80;
        updateMoney();
        addWorker();
		// The round timer and the coroutine both use 300 s, so the timer's last sprite shows as
		// highscore mode begins.
		highscoretimer.GetComponent<Timer>().playTimedAnimation(300);
		StartCoroutine(showHighscorescreen());
    }
	

    /// <summary>
    /// Money earned after this point is not shown, because the label is set only once.
    /// </summary>
    public IEnumerator showHighscorescreen() {
		yield return new WaitForSeconds(300);
		inHighScoreMode = true;
		NGUITools.AddChild(guiCamera.gameObject,highscoreGui);
		Debug.Log(money);
		setText();
	}
	public void setText()
	{
		highscorelabel.enabled = true;
		highscorelabel.text = money.ToString();
	}
	
	
    /// <summary>
    /// A new worker starts marked Available. The table is repositioned at once so the slot appears
    /// this frame.
    /// </summary>
    public void addWorker() {
        int numberOfWorkers = guiWorkerList.Count;
        if (numberOfWorkers < MAX_WORKERS) {
            GameObject go = NGUITools.AddChild(GUIWorkerTable,GUIWorkerPrefab);
            if (go != null ) {
                go.GetComponent<GuiWorkerScript>().Available.enabled = true;
            }
            GUIWorkerTable.GetComponent<UITable>().Reposition();
            guiWorkerList.Add(go);
        }
    }

    /// <summary>
    /// Repositions every frame so worker slots stay laid out as their sprites change.
    /// </summary>
    public void LateUpdate() {
        GUIWorkerTable.GetComponent<UITable>().Reposition();
    }
	
	/// <summary>
	/// Starts the timer's sprite animation spread over time seconds; the caller owns the object and
	/// must destroy or parent it.
	/// </summary>
	public GameObject spawnTimer (Vector3 position,float time) {
			GameObject timergo = Instantiate(timer,position, new Quaternion(0, 0, 0, 0)) as GameObject;
			timergo.GetComponent<Timer>().playTimedAnimation(time);
			return timergo;
	}
	
	/// <summary>
	/// The digit sprite is numbers[|amount| / 10] for multiples of 10 from 10 to 100; other amounts
	/// keep the prefab's sprite. For example, -80 uses numbers[8] and, being negative, signs[1].
	/// </summary>
	public void spawnMoneyChange(Vector3 position, int amount){
		
			GameObject moneyGameObject = Instantiate(moneyChange,position, new Quaternion(0, 0, 0, 0)) as GameObject;
		


        switch (Math.Abs(amount)) {
            case 10:
                moneyGameObject.GetComponent<CashChange>().numberSprite.sprite = moneyGameObject.GetComponent<CashChange>().numbers[1];
                break;
            case 20:
                moneyGameObject.GetComponent<CashChange>().numberSprite.sprite = moneyGameObject.GetComponent<CashChange>().numbers[2];
                break;
            case 30:
                moneyGameObject.GetComponent<CashChange>().numberSprite.sprite = moneyGameObject.GetComponent<CashChange>().numbers[3];
                break;
            case 40:
                moneyGameObject.GetComponent<CashChange>().numberSprite.sprite = moneyGameObject.GetComponent<CashChange>().numbers[4];
                break;
            case 50:
                moneyGameObject.GetComponent<CashChange>().numberSprite.sprite = moneyGameObject.GetComponent<CashChange>().numbers[5];
                break;
            case 60:
                moneyGameObject.GetComponent<CashChange>().numberSprite.sprite = moneyGameObject.GetComponent<CashChange>().numbers[6];
                break;
            case 70:
                moneyGameObject.GetComponent<CashChange>().numberSprite.sprite = moneyGameObject.GetComponent<CashChange>().numbers[7];
                break;
            case 80:
                moneyGameObject.GetComponent<CashChange>().numberSprite.sprite = moneyGameObject.GetComponent<CashChange>().numbers[8];
                break;
            case 90:
                moneyGameObject.GetComponent<CashChange>().numberSprite.sprite = moneyGameObject.GetComponent<CashChange>().numbers[9];
                break;
            case 100:
                moneyGameObject.GetComponent<CashChange>().numberSprite.sprite = moneyGameObject.GetComponent<CashChange>().numbers[10];
                break;
        }
        if (amount < 0) {
            moneyGameObject.GetComponent<CashChange>().signSprite.sprite = moneyGameObject.GetComponent<CashChange>().signs[1];
        }
			Vector3 moveTowards = new Vector3(position.x,position.y+2,position.z);
			
			
			// The effect is destroyed after 1.5 s, before this 4-second rise ends, so it covers
			// only part of the 2 units.
			iTween.MoveTo(moneyGameObject, iTween.Hash("time",4,"position",moveTowards));
		StartCoroutine(removeMoneySpawn(moneyGameObject));
	}
	IEnumerator removeMoneySpawn(GameObject moneyspawn){
		yield return new WaitForSeconds (1.5f);
		Destroy (moneyspawn);
	}
}
