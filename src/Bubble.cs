/*
 * Shows a sprite at a given position and scale. Over one second it grows threefold, rises 200
 * units and fades out, then hides itself.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Bubble : MonoBehaviour
{
	Image image;

	private Sequence sequence;

	void Awake()
	{
		// Stays hidden until ShowAt is called.
		gameObject.SetActive (false);
	}

	public void ShowAt(Vector3 pos, Vector3 scale, Sprite sprite)
	{
		gameObject.SetActive (true);
		GetImage ().sprite = sprite;
		GetImage ().color = Color.white;
		transform.localScale = scale;
		transform.position = pos;
		// Killing any running sequence first lets a bubble be reused mid-animation without two
		// tweens fighting.
		ClearSequence ();
		sequence = DOTween.Sequence ();
		sequence.Append (transform.DOScale (scale * 3, 1));
		sequence.Join (transform.DOMove (transform.position + new Vector3(0,200,0), 1));
		sequence.Join (GetImage().DOColor (new Color(1,1,1,0), 1));
		sequence.OnComplete (() =>
		{
			gameObject.SetActive(false);
			ClearSequence();
		});
		sequence.Play ();
	}

	/// <summary>
	/// Fetches the Image component on first use and caches it.
	/// </summary>
	Image GetImage()
	{
		if (image == null)
		{
			image = GetComponent<Image>();
		}

		return image;
	}

	public void ClearSequence()
	{
		if (sequence == null)
			return;

		sequence.Kill();
		sequence = null;
	}
}
