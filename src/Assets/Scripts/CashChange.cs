/*
 * Holds a cash popup's two renderers and their sprite sets.
 */
using UnityEngine;

public class CashChange : MonoBehaviour
{
    public SpriteRenderer numberSprite;
    public SpriteRenderer signSprite;
    public Sprite[] numbers;
    public Sprite[] signs;
}
