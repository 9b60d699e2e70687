/*
 * Spins its object about its local y axis at 50 degrees per second, but only while its renderer is
 * visible to some camera, as tracked by OnBecameVisible and OnBecameInvisible.
 */
using UnityEngine;

public class AiRotate : MonoBehaviour
{
    private bool bActive;

    private Transform curTrsf;

    // Use this for initialization
    void Start()
    {
        curTrsf = transform;
    }

    // Update is called once per frame
    void Update()
    {
        if (bActive)
        {
            curTrsf.Rotate(0, Time.deltaTime * 50, 0);
        }
    }

    void OnBecameVisible()
    {
        bActive = true;
    }

    void OnBecameInvisible()
    {
        bActive = false;
    }
}
