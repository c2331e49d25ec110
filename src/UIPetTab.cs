/*
 * Only holds a reference to one pet element object.
 */
using UnityEngine;

public class UIPetTab : MonoBehaviour {
	public GameObject mUIPetElement;
}
