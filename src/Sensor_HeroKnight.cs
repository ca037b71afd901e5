/*
 * Counts overlapping trigger contacts and reports true while any remain, unless Disable has set a
 * countdown that has not yet expired.
 */
using UnityEngine;
// SENSOR to check if player is grounded
public class Sensor_HeroKnight : MonoBehaviour
{

    private int m_ColCount = 0;

    private float m_DisableTimer;

    void OnEnable()
    {
        m_ColCount = 0;
    }

    public bool State()
    {
        if (m_DisableTimer > 0)
            return false;
        return m_ColCount > 0;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        m_ColCount++;
    }

    void OnTriggerExit2D(Collider2D other)
    {
        m_ColCount--;
    }

    void Update()
    {
        // The timer keeps falling below zero, which State treats the same as expired.
        m_DisableTimer -= Time.deltaTime;
    }

    public void Disable(float duration)
    {
        m_DisableTimer = duration;
    }
}
