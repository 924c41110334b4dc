/*
 * Pans a camera holder sideways while the mouse drags over this object's collider, keeping it
 * between x 0 and 100.
 */
using UnityEngine;

public class CameraDragMovement : MonoBehaviour {
	
	private float startXPosition;
	private float currentXposition;
	private float deltaPosition;
	public GameObject cameraHolder;
	
	public void OnMouseDrag (){
		
		currentXposition = Input.mousePosition.x;
		// Dragging 50 pixels right gives -0.5, so the view moves against the drag; a step that
		// would leave the range is dropped, not clamped.
		deltaPosition = ((currentXposition - startXPosition)/-100);
		
		if((cameraHolder.transform.position.x+deltaPosition)>0){
			if((cameraHolder.transform.position.x+deltaPosition)<100){
				cameraHolder.transform.position = new Vector3 (cameraHolder.transform.position.x+deltaPosition,cameraHolder.transform.position.y,cameraHolder.transform.position.z);
			}
		}
		startXPosition = currentXposition;
	}
	public void OnMouseDown(){
		startXPosition = Input.mousePosition.x;
	}
}
