/*
 * Sprites for one worker slot; other scripts treat an enabled Available sprite as a free worker.
 */
using UnityEngine;


public class GuiWorkerScript : MonoBehaviour
{
    public UISprite Add;
    public UISprite Available;
    public UISprite Working;
}
