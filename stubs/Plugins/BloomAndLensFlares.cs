// Stand-in of the BloomAndLensFlares image effect: a camera behaviour that the quality settings
// enable, disable or destroy; nothing is rendered.
using UnityEngine;

public class BloomAndLensFlares : MonoBehaviour
{
}
