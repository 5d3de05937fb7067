/*
 * Fires the Hit trigger on this object's Animator whenever GetHit is called.
 */
using UnityEngine;

public class Bumper : MonoBehaviour
{
    private Animator anim;

    private void Awake()
    {
        anim = GetComponent<Animator>();
    }

    public void GetHit()
    {
        anim.SetTrigger("Hit");
    }
}
