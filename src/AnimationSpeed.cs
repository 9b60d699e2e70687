/*
 * Slows the idle animation clip to 15% of its normal speed when the object starts.
 */
using UnityEngine;

public class AnimationSpeed : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        animation["idle"].speed = 0.15f;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
