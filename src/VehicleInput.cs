/// <summary>
/// Serializable holder of vehicle control values: thrust, steering and tilt amounts plus boost and
/// handbrake flags, all starting at zero or false.
/// </summary>
[System.Serializable]
public class VehicleInput
{
    // ==================== Inputs ====================
    public float thrustInput = 0f;
    public float steeringInput = 0f;
    public float tiltInput = 0f;
    public bool boostInput = false;
    public bool handbrakeInput = false;
}
