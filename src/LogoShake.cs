/*
 * Swings this object about its Z axis with an eased rotation once, at start.
 */
using UnityEngine;

public class LogoShake : MonoBehaviour {
	public float rotationLength = 3.0f;

	// Use this for initialization
	void Start () 
	{
		// Animates by offsets from -5 to 5 on Z, passing rotationLength negated.
		AnimateRotation.Do(gameObject, EZAnimation.ANIM_MODE.By, new Vector3(0, 0, -5), new Vector3(0, 0, 5), EZAnimation.sinusInOut, -rotationLength, 0f, null, null);
	}
}
