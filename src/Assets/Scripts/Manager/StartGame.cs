/*
 * Loads the scene named "main" on a mouse click on the collider or on NGUI's OnClick.
 */
using UnityEngine;

public class StartGame : MonoBehaviour
{
	
    public void OnMouseDown()
    {
        Application.LoadLevel("main");
    }

    public void OnClick()
    {
        Application.LoadLevel("main");
    }
}
