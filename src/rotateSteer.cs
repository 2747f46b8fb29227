/*
 * Turns an on-screen steering wheel by touch and feeds VehicleControl a value scaled against
 * wheelAngleMax. OnPress records the touch's angle around the wheel's screen center. OnDrag adds
 * each change in that angle, clamps the total to ±wheelAngleMax, rotates the widget and sends the
 * value. After release, Update springs the wheel back at speedRotateBack degrees per second until
 * it reaches zero, then sets isReset so it stops.
 */
using UnityEngine;

public class rotateSteer : MonoBehaviour {
	
    public Camera camera;
	public VehicleControl vhCont;
	
    public float wheelAngleMax = 500f;
    public float speedRotateBack = 1000f;
    public float wheelAngleScaledToOne;
	 
    Vector3 wheelCenter;
    float wheelAngle;
    float wheelOldAngle;
    bool isReset;
    bool isPressed; 
	
    void Start()
    {
        // Computed once, so all touch angles are measured around this fixed screen point.
        wheelCenter = camera.WorldToScreenPoint(gameObject.transform.position);
        Debug.Log(wheelCenter);
    }

    void Update()
    {
        if (!isPressed && !isReset)
        {
            resetWheel();
        }
    }

    void OnPress(bool isPressed)
    {
        this.isPressed = isPressed;
        Debug.Log(wheelCenter + "**********" + UICamera.lastTouchPosition);
        // Vector2.Angle is unsigned (0 to 180 from straight up), so doSteeringCalculations uses
        // the touch's side of the center to choose the sign.
        wheelOldAngle = Vector2.Angle(Vector2.up, new Vector3(UICamera.lastTouchPosition.x - wheelCenter.x, UICamera.lastTouchPosition.y - wheelCenter.y, 0));
        isReset = false;
    }

    void OnDrag(Vector2 delta)
    {
        if (isPressed)
        {
            doSteeringCalculations();
            doSteeringWidgetRotation();
			vhCont.updateSteerWheel(wheelAngleScaledToOne);
        }
    }

    void doSteeringCalculations()
    {
        float mouseAngle = Vector2.Angle(Vector2.up, new Vector3(UICamera.lastTouchPosition.x - wheelCenter.x, UICamera.lastTouchPosition.y - wheelCenter.y, 0));
        // Within 5 pixels of the center the angle jumps wildly, so those moves are ignored.
        if (Vector2.Distance(new Vector2(UICamera.lastTouchPosition.x, UICamera.lastTouchPosition.y), new Vector2(wheelCenter.x, wheelCenter.y)) > 5)
        {
            // For a touch right of center moving from 30° to 50°, wheelAngle drops by 20 and the
            // widget turns clockwise. On the left side the same change adds 20.
            if (UICamera.lastTouchPosition.x > wheelCenter.x)
            {
                wheelAngle -= (mouseAngle - wheelOldAngle);
            }
            else
            {
                wheelAngle += (mouseAngle - wheelOldAngle);
            }
        }

        if (wheelAngle > wheelAngleMax)
        {
            wheelAngle = wheelAngleMax;
        }
        else if (wheelAngle < -wheelAngleMax)
        {
            wheelAngle = -wheelAngleMax;
        }

        wheelOldAngle = mouseAngle;
        log("Wheel Angle: " + wheelAngle);
    }

    void doSteeringWidgetRotation()
    {
        transform.rotation = Quaternion.Euler(0f, 0f, wheelAngle);
        if (wheelAngle != 0)
        {
            // The sign is inverted, so a wheelAngle of -250 with a max of 500 sends 0.5.
            wheelAngleScaledToOne = -wheelAngle / wheelAngleMax;
        }
        else
        {
            wheelAngleScaledToOne = 0;
        }
        log("Wheel Angle Scale To One: " + wheelAngleScaledToOne);
    }

    void resetWheel()
    {
        
		if (!Mathf.Approximately(0, wheelAngle))
        {
            log("Resetting wheel angle: " + wheelAngle);
            doSteeringWidgetRotation();
            
            // At 1000 degrees per second and 60 frames per second each step is about 16.7, so a
            // 100-degree wheel returns in about six frames.
            float deltaRotation = speedRotateBack * Time.deltaTime;
            // The last step snaps to zero instead of going past it. The next frame then takes the
            // else branch, marks the wheel as reset and hands the vehicle the zero.
            if (Mathf.Abs(deltaRotation) > Mathf.Abs(wheelAngle))
            {
                wheelAngle = 0;
                return;
            }
            if (wheelAngle > 0)
            {
                wheelAngle -= deltaRotation;
            }
            else
            {
                wheelAngle += deltaRotation;
            }
			vhCont.updateSteerWheel(wheelAngleScaledToOne);
        }
        else
        {
            wheelAngle = 0;
            wheelAngleScaledToOne = 0.0f;
            doSteeringWidgetRotation();
            vhCont.updateSteerWheel(wheelAngleScaledToOne);
            isReset = true;
        }
		
    }

    /// <summary>
    /// Clears every angle and flag. With the angle at zero, the next unpressed Update takes the
    /// zero branch, sends 0 to the vehicle and marks the wheel reset.
    /// </summary>
    public void reset()
    {
        wheelAngleScaledToOne = 0;
        wheelAngle = 0;
        wheelOldAngle = 0;
        isReset = false;
        isPressed = false;
    }

    void log(string info)
    {
    }
}
