/*
 * Shows a locked region's unlock progress as the same fill on the region and button images plus a
 * percentage label, also in edit mode through OnValidate.
 */
using UnityEngine;using UnityEngine.UI;

[ExecuteInEditMode]
public class LockRegionProgressButton : MonoBehaviour
{
	[SerializeField]
	[Range(0f, 1f)]
	private float progress;

	[SerializeField]
	private Image regionImage;

	[SerializeField]
	private Image buttonImage;

	[SerializeField]
	private Text progressTextInfo;

	public float Progress
	{
		get
		{
			return progress;
		}
		set
		{
			progress = value;
		}
	}

	public void SetProgress(float progress)
	{
		buttonImage.fillAmount = regionImage.fillAmount = progress;
		// Rounded to a whole percent, e.g. 0.456 shows "46%".
		progressTextInfo.text = $"{progress*100:0}%";
	}

	public void SetRegionSprite(Sprite sprite)
	{
		regionImage.sprite = sprite;
	}

	void OnValidate()
	{
		SetProgress(progress);
	}
}
