using UnityEngine;

/// <summary>
/// Rotate a button when requested, by use of the Send On Up events attached to tk2dUIItems.
/// </summary>
[AddComponentMenu("2D Toolkit/Demo/tk2dDemoButtonController")]
public class tk2dDemoButtonController : MonoBehaviour
{
	float spinSpeed = 0.0f;

	void Update()
	{
		// Angle is degrees per second times frame time, so a speed of 4 turns about 4 degrees each
		// second.
		transform.Rotate(Vector3.up, spinSpeed * Time.deltaTime);
	}

	void SpinLeft()
	{
		spinSpeed = 4.0f;
	}

	void SpinRight()
	{
		spinSpeed = -4.0f;
	}

	void StopSpinning()
	{
		spinSpeed = 0.0f;
	}
}
