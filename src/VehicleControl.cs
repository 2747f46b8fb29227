using UnityEngine;

/// <summary>
/// The vehicle's inputs: the latest steering, throttle and brake that the HUD and the wheel hand it.
/// </summary>
public class VehicleControl : MonoBehaviour
{
	public float steer;
	public float throttle;
	public float brake;

	public void updateSteerWheel(float value)
	{
		steer = value;
	}

	public void updateVert(float value)
	{
		throttle = value;
	}

	public void updateBrake(float value)
	{
		brake = value;
	}
}
