/*
 * Drives a pooled 2D projectile. Launch sets its velocity, and Update counts its age. When the age
 * passes projectileDuration, or when it hits an object tagged targetTag, the projectile goes back
 * to the Pool and any hit target is destroyed. On that return it may take the player's chosen
 * explosion effect from the pool and place it where the projectile was.
 */
using UnityEngine;

namespace GameplayMechanicsPack
{
    public class ProjectileBase : MonoBehaviour
    {
        [SerializeField]
        private float projectileSpeed;
        [SerializeField]
        private float projectileDuration;
        [SerializeField]
        private float projectileGravityMultiplier;
        [SerializeField]
        private string targetTag;

        private float timeElapsed;
        private Rigidbody2D Projectile_RB;
        private GameplayMechanics gameplayMechanics;

        private void Awake()
        {
            Projectile_RB = GetComponent<Rigidbody2D>();

            if (Projectile_RB)
            {
                Projectile_RB.constraints = RigidbodyConstraints2D.FreezeRotation;
                // Awake runs once per instance, so pooled reuse does not compound this. For
                // example, a scale of 1 with a multiplier of 0.5 gives 0.5.
                Projectile_RB.gravityScale *= projectileGravityMultiplier;
            }

            gameplayMechanics = GameObject.FindGameObjectWithTag("Player").GetComponent<GameplayMechanics>();

        }

        void Update()
        {
            // Inactive pooled objects skip Update, so age accrues only while the projectile is
            // out.
            timeElapsed += Time.deltaTime;

            if (timeElapsed > projectileDuration)
            {
                ProjectileDecay();
            }
        }

        public void Launch(Vector2 projectileDirection)
        {
            // The direction is not normalised: (2,0) with a speed of 5 gives 10 units per second.
            Projectile_RB.velocity = projectileDirection * projectileSpeed;
        }


        private void ProjectileDecay()
        {
            // Resetting the age here gives a reused projectile its full lifetime again.
            timeElapsed = 0f;
            Pool.instance.Return(gameObject);

            if (!gameplayMechanics.projectileExpolsionEffect)
            {
                return;
            }
            // Looks the effect up by its prefab's name, used as a tag, so the effect prefab's tag
            // must equal its name. Get returns null when no effect is free, and none is shown.
            GameObject effect = Pool.instance.Get(gameplayMechanics.projectileExpolsionEffect.name);
            if (effect)
            {
                effect.transform.position = transform.position;
            }
        }

        private void OnTriggerEnter2D(Collider2D target)
        {
            if (target.CompareTag(targetTag))
            {
                ProjectileDecay();
                // The target is destroyed outright, not returned to the pool.
                Destroy(target.gameObject);
            }
        }
    }
}
