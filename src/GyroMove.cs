/*
 * Sways its object around its starting local position by following the device's tilt, as read from
 * Input.acceleration, clamped per axis and smoothed.
 */
using UnityEngine;

public class GyroMove : MonoBehaviour
{
    public Vector3 constVector = Vector3.zero;
    private const float lowPassFilterFactor = 0.2f;
    public float x_speed;
    public float y_speed;

    public float Max_X;
    public float Max_Y;

    protected void Start()
    {
        // The start position is the centre of the sway; moving the object after Start does not
        // move this centre.
        constVector = transform.localPosition;

        Input.gyro.enabled = true;
        var gravity = Input.gyro.gravity;
        var rotationRate = Input.gyro.rotationRate;
        var rotationRateUnbiased = Input.gyro.rotationRateUnbiased;
        Input.gyro.updateInterval = 0.1f;
        var userAcceleration = Input.gyro.userAcceleration;

    }

    protected void Update()
    {
        var pos_x = Input.acceleration.x * x_speed;
        var pos_y = Input.acceleration.y * y_speed;

        if (pos_x > Max_X) { pos_x = Max_X; }
        if (pos_x < -Max_X) { pos_x = -Max_X; }

        if (pos_y > Max_Y) { pos_y = Max_Y; }
        if (pos_y < -Max_Y) { pos_y = -Max_Y; }

        // Moves 20% of the remaining distance each frame, so the smoothing depends on frame rate.
        // Example: x_speed 10 and acceleration.x 0.5 give 5, which is clamped to 3 if Max_X is 3.
        transform.localPosition = Vector3.Lerp(transform.localPosition,
                                                    new Vector3(constVector.x + pos_x,
                                                                constVector.y + pos_y,
                                                                constVector.z), lowPassFilterFactor);
    }
}
