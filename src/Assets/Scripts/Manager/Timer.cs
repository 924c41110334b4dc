/*
 * Steps a sprite countdown over a given duration.
 */
using UnityEngine;
using System.Collections;

public class Timer : MonoBehaviour
{
	public Sprite[] timerSprites;
	public void playTimedAnimation(float time)
	{
		StartCoroutine(playAnimation(time));
	}
	
	IEnumerator playAnimation(float time){
		// Each sprite holds for an equal slice: 300 s over 10 sprites changes every 30 s, and the
		// last sprite appears when time runs out.
		float slicedTime = time / timerSprites.Length;
		for(int i=0;i <timerSprites.Length;i++){
				yield return new WaitForSeconds(slicedTime);
				GetComponent<SpriteRenderer>().sprite = timerSprites[i];
		}
	}
}
