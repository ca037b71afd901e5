/*
 * Moves this object along its local x axis each frame from horizontal input, scaled by speed per
 * second.
 */
using UnityEngine;

public class CameraMoving : MonoBehaviour
{
    [SerializeField] private float speed;
    private float horizontal;

    private void Update()
    {
        horizontal = Input.GetAxis("Horizontal");
        transform.Translate(new Vector3(horizontal, 0, 0) * speed * Time.deltaTime);
    }
}
