using UnityEngine;

public class SpriteButton: MonoBehaviour

 {
 public SpriteRenderer targetRenderer; //The renderer of the button.
 public Sprite normal; //The normal sprite.
 public Sprite hover; //The hover sprite.
 public Sprite down; //The down sprite.
 
 /// <summary>
 /// While pressed, hover and exit leave the down sprite until release.
 /// </summary>
 private bool isDown;

 void Start()
 {
     isDown = false;
     targetRenderer.sprite = normal;
 }

 void Update()
 {

 }

 void OnMouseOver()
 {
     if (!isDown)
     {
         targetRenderer.sprite = hover;
     }
 }

 void OnMouseExit()
 {
     if (!isDown)
     {
         targetRenderer.sprite = normal;
     }
 }

 void OnMouseDown()
 {
     isDown = true;
     targetRenderer.sprite = down;
 }

 void OnMouseUp()
 {
     // Release always returns to the normal sprite, even if the cursor is still over the button.
     isDown = false;
     targetRenderer.sprite = normal;
 }
}
