/*
 * Holds a blur effect reference and stores the instance in a static field when Init is called.
 */
using DG.Tweening;
using UnityStandardAssets.ImageEffects;
using UnityEngine;

public class BlurManager : MonoBehaviour
{
	private static BlurManager current = null;
	[SerializeField] private BlurOptimized blurOptimized;
	public void Init() 
	{
		current = this;
	}

	public static void SetBlur(float amount) 
	{
	}
}
