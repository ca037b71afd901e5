using UnityEngine;

namespace GameplayMechanicsPack
{
    [RequireComponent(typeof(SpriteRenderer))]
    public class DashEffect : MonoBehaviour
    {
        // The player
        private Transform player;
        
        // The components of the dash effect prefab
        private SpriteRenderer spriteRenderer;
        
        // The components of the player
        private SpriteRenderer playerSpriteRenderer;

        /// <summary>
        /// Runs on every enable, so a pooled afterimage re-copies the player's current frame each
        /// time it is reactivated.
        /// </summary>
        private void OnEnable()
        {
            // Fetching the dash effect prefab's components
            spriteRenderer = GetComponent<SpriteRenderer>();
            
            // Fetching the player's components
            player = GameObject.FindGameObjectWithTag("Player").transform;
            if (player)
            {
                // Takes the first SpriteRenderer in the player's hierarchy, the player's own
                // included.
                playerSpriteRenderer = player.GetComponentInChildren<SpriteRenderer>();

                // Putting the dash effect into position
                spriteRenderer.sprite = playerSpriteRenderer.sprite;
                // Copying sorting layer and order draws the afterimage at the same depth as the
                // player.
                spriteRenderer.sortingLayerName = playerSpriteRenderer.sortingLayerName;
                spriteRenderer.sortingOrder = playerSpriteRenderer.sortingOrder;
                transform.SetPositionAndRotation(player.position, player.rotation);
                transform.localScale = player.localScale;
            }
        }
    }
}
