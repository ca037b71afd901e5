/*
 * Removes its own game object from the scene when destroyEvent is called.
 */
using UnityEngine;

public class DestroyEvent_HeroKnight : MonoBehaviour
{
    public void destroyEvent()
    {
        Destroy(gameObject);
    }
}
