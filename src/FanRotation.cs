/*
 * Rotates this object about negative z by speed degrees each physics step.
 */
using UnityEngine;

public class FanRotation : MonoBehaviour
{
    [SerializeField] private float speed;
    private Vector3 angles = new Vector3(0, 0, -1);

    private void FixedUpdate()
    {
        transform.Rotate(angles * speed);
    }
}
