// Stand-in for the EZ animation library, which can't be had here: the mode, easing and delegate types that
// AnimateRotation.Do takes, and Do itself, which turns the object frame by frame through a coroutine of the Unity stand-in.
using System;
using System.Collections;
using UnityEngine;

public class EZAnimation : MonoBehaviour
{
	public enum ANIM_MODE
	{
		// begin and dest are offsets from where the object stood
		By
	}

	// Maps the part of the duration that has passed (0 to 1) to the part of the way that has been gone.
	public delegate float Interpolator(float part);
	public delegate void CompletionDelegate(EZAnimation anim);

	public static float sinusInOut(float part)
	{
		return (1 - (float)Math.Cos(Math.PI * part)) / 2;
	}
}

public class AnimateRotation : EZAnimation
{
	// A negative duration runs back and forth for ever, its size each way; a positive one stops at dest.
	public static void Do(GameObject sub, ANIM_MODE mode, Vector3 begin, Vector3 dest, Interpolator interp, float duration, float delay, CompletionDelegate startDel, CompletionDelegate del)
	{
		AnimateRotation anim = sub.AddComponent<AnimateRotation>();
		anim.StartCoroutine(anim.Run(sub.transform, begin, dest, interp, duration, delay, startDel, del));
	}

	IEnumerator Run(Transform target, Vector3 begin, Vector3 dest, Interpolator interp, float duration, float delay, CompletionDelegate startDel, CompletionDelegate del)
	{
		float startTime = Time.time + delay;
		while (Time.time < startTime)
			yield return null;
		if (startDel != null)
			startDel(this);
		Vector3 origin = target.localEulerAngles;
		while (true)
		{
			float part = (Time.time - startTime) / Math.Abs(duration);
			bool done = duration > 0 && part >= 1;
			part = done ? 1 : part % 2;
			if (part > 1)
				part = 2 - part;
			target.localEulerAngles = origin + begin + (dest - begin) * interp(part);
			if (done)
				break;
			yield return null;
		}
		if (del != null)
			del(this);
	}
}
