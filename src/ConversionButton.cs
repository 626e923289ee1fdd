using UnityEngine;
using System;

/// <summary>
/// Animates the scale of a button to attract attention.
/// </summary>
public class ConversionButton : MonoBehaviour
{
    /// <summary>
    /// The speed.
    /// </summary>
    public float Speed = 5;

	/// <summary>
	/// The range force x.
	/// </summary>
	[Range(0, 5)]
    public float RangeForceX = 0.05f;

	/// <summary>
	/// The range force y.
	/// </summary>
	[Range(0, 5)]
    public float RangeForceY = 0.05f;
    /// <summary>
    /// The type button.
    /// </summary>
    [SerializeField]
    private TypeConversionButton typeButton;
	/// <summary>
	/// The mytransform.
	/// </summary>
    private Transform mytransform;
	/// <summary>
	/// The pause.
	/// </summary>
    public bool Pause = false;

	/// <summary>
	/// The size default.
	/// </summary>
	public float SizeDefault = 1.05f;
    /// <summary>
    /// The scale default.
    /// </summary>
    Vector3 scaleDefault;

	/// <summary>
	/// The myUpdate.
	/// </summary>
    private Action myUpdate;
	/// <summary>
	/// The newScaleX.
	/// </summary>
    float newScaleX;
	/// <summary>
	/// The newScaley.
	/// </summary>
    float newScaley;
	/// <summary>
	/// The base local scale.
	/// </summary>
	Vector3 baseLocalScale;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
    {
        mytransform = transform;
        baseLocalScale = transform.localScale;
		// A SizeDefault of -1 means the scene scale is used as the base; any other value sets a
		// uniform base scale.
		scaleDefault = SizeDefault != -1 ? new Vector3(SizeDefault, SizeDefault, SizeDefault) : transform.localScale;
        // The animation is chosen once in Awake, so changing typeButton later has no effect.
        myUpdate = GetNeedAction();
    }

	/// <summary>
	/// Gets the need action.
	/// </summary>
	/// <returns>The need action.</returns>
	Action GetNeedAction()
    {
        switch (typeButton)
        {
            case TypeConversionButton.JellySin:
                return UpdateJellySin;
            case TypeConversionButton.JellyCos:
                return UpdateJellyCos;
            case TypeConversionButton.BallSin:
                return UpdateBallSin;
            case TypeConversionButton.BallCos:
                return UpdateBallCos;
            default:
                // Unknown types get a no-op, so Update never calls a null delegate.
                return () => { };
        }
    }

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
    {
        if (!Pause)
        {
            myUpdate();
        } else
        {
            // While paused, the button snaps back to the scale it had at Awake.
            mytransform.localScale = baseLocalScale;
        }
    }

	/// <summary>
	/// Updates the jelly sin.
	/// </summary>
    void UpdateJellySin()
    {
		// The jelly mode runs X and Y a quarter cycle apart, so one axis grows while the other
		// shrinks.
		newScaleX = scaleDefault.x + Mathf.Sin(Time.unscaledTime * Speed) * RangeForceX;
		newScaley = scaleDefault.y + Mathf.Cos(Time.unscaledTime * Speed) * RangeForceY;
        // Unscaled time keeps the animation going while timeScale is 0. The z scale is forced to
        // 1.
        mytransform.localScale = new Vector3(newScaleX, newScaley, 1);
    }

	/// <summary>
	/// Updates the jelly cos.
	/// </summary>
    void UpdateJellyCos()
    {
		float scaleX = scaleDefault.x + Mathf.Cos(Time.unscaledTime * Speed) * RangeForceX;
		float Scaley = scaleDefault.y + Mathf.Sin(Time.unscaledTime * Speed) * RangeForceY;

		mytransform.localScale = new Vector3(scaleX, Scaley, 1f);
    }

	/// <summary>
	/// Updates the ball sin.
	/// </summary>
    void UpdateBallSin()
    {
		newScaleX = scaleDefault.x + Mathf.Sin(Time.unscaledTime * Speed) * RangeForceX;
		// The ball mode moves both axes in phase, so the button pulses evenly.
		newScaley = scaleDefault.y + Mathf.Sin(Time.unscaledTime * Speed) * RangeForceY;

		mytransform.localScale = new Vector3(newScaleX, newScaley, 1);
    }

	/// <summary>
	/// Updates the ball cos.
	/// </summary>
    void UpdateBallCos()
    {
		newScaleX = scaleDefault.x + Mathf.Cos(Time.unscaledTime * Speed) * RangeForceX;
		newScaley = scaleDefault.y + Mathf.Cos(Time.unscaledTime * Speed) * RangeForceY;

		mytransform.localScale = new Vector3(newScaleX, newScaley, 1);
    }

	/// <summary>
	/// Sets the pause.
	/// </summary>
	/// <param name="pause">If set to <c>true</c> pause.</param>
	public void SetPause(bool pause)
    {
        Pause = pause;
    }
}
