/*
 * A room's state and build cost. Every room starts MESSED_UP from Awake, so it must be cleaned
 * before a guest can use it.
 */
using UnityEngine;


public class GuestRoom : MonoBehaviour
{
    public enum RoomState {
        OCCUPIED,CLEAN,MESSED_UP,CURRENTLY_CLEANING
    }
    public RoomState roomState;
    public int buildCost = 80;
	// Use this for initialization
    public void Awake()
    {
        roomState = RoomState.MESSED_UP;
    }
}
