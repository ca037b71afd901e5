/*
 * Makes this rigidbody object dissolve after it is bashed, but only while the player's
 * GameplayMechanics reports bashAbilityOnShoot. Start finds that component on the Player-tagged
 * object. Each trigger entry can first freeze the body's vertical position. If
 * dissolveObjectOnCollision is set, touching the ground layer dissolves the object at once.
 * Otherwise, touching the player starts a timed dissolve. Dissolving spawns a particle effect at
 * the object's position and then destroys the object.
 */
using System.Collections;
using UnityEngine;

namespace GameplayMechanicsPack
{
    [RequireComponent(typeof(Rigidbody2D))]
    public class BashAbilityObject : MonoBehaviour
    {
        
        [SerializeField]
        private GameObject bashAbility_ObjectDissolve;
        [SerializeField]
        private bool IsObjectGrounded;
        /// <summary>
        /// Compared with a collider's layer index in the trigger check, so it must be set as a
        /// layer number rather than a layer mask.
        /// </summary>
        [SerializeField]
        private int groundLayer;
        [SerializeField]
        private bool dissolveObjectOnCollision;
        [SerializeField]
        private float delay;

        private GameObject player;
        private GameplayMechanics gameplayMechanics;

        void Start()
        {
            player = GameObject.FindGameObjectWithTag("Player");
            if (player)
            {
                gameplayMechanics = player.GetComponent<GameplayMechanics>();
            }
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            // This runs on every trigger entry, whatever was hit. Assigning the constraints
            // replaces any existing flags, so only Y stays frozen.
            if (IsObjectGrounded)
            {
                GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionY;
            }

            // The two dissolve branches test opposite values of dissolveObjectOnCollision, so at
            // most one of them can run per contact.
            if (dissolveObjectOnCollision && 
                collision.gameObject.layer == groundLayer && 
                gameplayMechanics.bashAbilityOnShoot)
            {
                DissolveObjectOnCollision();
            }

            if (!dissolveObjectOnCollision && 
                collision.CompareTag("Player") && 
                gameplayMechanics.bashAbilityOnShoot)
            {
                // Each player entry starts its own timer, using scaled time.
                StartCoroutine(DissolveObjectAfterDelay(delay));
            }
        }

        private void DissolveObject()
        {
            GetComponent<Rigidbody2D>().gravityScale = 1;

            GameObject dissolveEffect = Instantiate(
                bashAbility_ObjectDissolve,
                transform.position,
                Quaternion.identity
            );

            // The effect prefab needs a ParticleSystem on its root. It is a separate object, so it
            // outlives the destroyed bash object.
            if (dissolveEffect)
            {
                dissolveEffect.GetComponent<ParticleSystem>().Play();
            }
            Destroy(gameObject);
        }

        private void DissolveObjectOnCollision()
        {
            DissolveObject();
        }

        private IEnumerator DissolveObjectAfterDelay(float delay)
        {
            yield return new WaitForSeconds(delay);
            DissolveObject();
        }
    }
}
