/*
 * Sets the object's local z to zValue in Start, keeping x and y.
 */
using UnityEngine;

public class BBRotationFrame : MonoBehaviour
{
    public float zValue;

    void Start ()
    {
        Vector3 currentPosition = transform.localPosition;
        currentPosition.z = zValue;
        transform.localPosition = currentPosition;
    }
}
