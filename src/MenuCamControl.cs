/*
 * Eases the camera toward currentMount each frame; setMount swaps the target.
 */
using UnityEngine;

public class MenuCamControl : MonoBehaviour
{
    public Transform currentMount;
    public float speedFactor = 0.1f; 

    void Update()
    {
        // Covers speedFactor of the remaining gap per frame: at 0.1, 10 units become 9, then 8.1.
        transform.position = Vector3.Lerp(transform.position, currentMount.position, speedFactor);
        transform.rotation = Quaternion.Slerp(transform.rotation, currentMount.rotation, speedFactor);
    }

    public void setMount(Transform newMount)
    {
        currentMount = newMount;
    }
}
