/*
 * Turns this object about its local z axis each frame by the aTod input axis, scaled by 180
 * degrees per second.
 */
using UnityEngine;

public class adobj : MonoBehaviour
{

    private float adSpeed = 180f;
    private float aTod = 0f;
    private float atodx = 0f;

    private void Update()
    {
        aTod = Input.GetAxis("aTod");
        aTod = aTod * adSpeed * Time.deltaTime;

        //回転
        transform.rotation *= Quaternion.AngleAxis(aTod, Vector3.forward);

    }
}
