using UnityEngine;

namespace GameplayMechanicsPack
{
    public class SimpleCameraHorizontalMovement : MonoBehaviour
    {
        // Camera and player components
        // Camera
        [SerializeField] private Transform target;
        [SerializeField] private Vector3 offset;
        private float targetSpeed;

        /// <summary>
        /// Fetches the player and gets its speed
        /// </summary>
        // Fetching player and setting its speed
        private void Awake()
        {
            target = GameObject.FindGameObjectWithTag("Player").transform;
            if (target)
                targetSpeed = target.GetComponent<GameplayMechanics>().normalMovementSpeed;
        }

        /// <summary>
        /// Sets the transform of the camera to track the player
        /// </summary>
        // The lerped motion of this camera
        private void LateUpdate()
        {
            // Only x follows the player; y stays 0 and z stays -10, so the serialized offset is
            // never applied.
            Vector3 targetPosition = new Vector3(target.position.x, 0, -10 );
            // Lerp factor is speed times frame time, so the camera closes a fraction of the gap
            // each frame, e.g. 5 * 0.02 = 10%; above 1 it is clamped and snaps.
            transform.position = Vector3.Lerp(transform.position, targetPosition, targetSpeed * Time.deltaTime);
        }
    }
}
