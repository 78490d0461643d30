/*
 * Receives Unity's trigger-enter callback for this object's colliders, but takes no action.
 */
using UnityEngine;

public class Destroy : MonoBehaviour
{
    private void OnTriggerEnter(Collider collider)
    {
    }
}
