/*
 * Hands this game object back to the pool's singleton instance.
 */
using UnityEngine;
using GameplayMechanicsPack;

public class ReturnToPool : MonoBehaviour
{
    public void Return()
    {
        Pool.instance.Return(gameObject);
    }
}
