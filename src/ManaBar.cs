/*
 * Caches this object's own ParticleSystem in ps on wake.
 */
using UnityEngine;

public class ManaBar : MonoBehaviour
{
    public ParticleSystem ps;

    void Awake()
    {
        ps = GetComponent<ParticleSystem>();
    }
}
