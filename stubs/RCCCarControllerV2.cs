// Stand-in for the car-controller asset's script: it holds the steering flags the scripts set and
// does not drive.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
    public bool mobileController;
    public bool useAccelerometerForSteer;
    public bool steeringWheelControl;
}
