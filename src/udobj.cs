/*
 * Turns this object about its local z axis each frame by the uTodown input axis, scaled by 200
 * degrees per second.
 */
using UnityEngine;

public class udobj : MonoBehaviour
{

    private float udSpeed = 200f;
    private float udstate = 0f;
    private float uTod = 0f;

    private void Update()
    {
        udstate= transform.rotation.y;
        uTod = Input.GetAxis("uTodown");
        uTod = uTod * udSpeed * Time.deltaTime;
        transform.rotation *= Quaternion.AngleAxis(uTod, Vector3.forward);

    }
}
