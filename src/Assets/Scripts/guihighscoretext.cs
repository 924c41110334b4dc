/*
 * Holds a reference to a score label; it has no behaviour of its own.
 */
using UnityEngine;

public class guihighscoretext : MonoBehaviour {
	
	public UILabel scorelabel;
	
}
