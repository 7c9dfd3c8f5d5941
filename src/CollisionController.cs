/*
 * Sets CustomController's static flags on trigger contact: for a PickTarget only while isTriger is
 * false, which it then sets, and for a DestinationTarget every time.
 */
using UnityEngine;

public class CollisionController : MonoBehaviour
{
    public static bool isTriger;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "PickTarget" && !isTriger)
        {
            isTriger = true;
            CustomController.isPickPoint = true;
            CustomController.isUpdatePassengers = true;
        }
        if (other.tag == "DestinationTarget")
        {
            CustomController.isTargetPoint = true;
        }
    }
}
