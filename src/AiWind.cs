/*
 * Pushes a CharacterController inside its box trigger along the trigger's forward direction,
 * harder the closer it is to the trigger's position.
 */
using UnityEngine;

public class AiWind : MonoBehaviour
{

    private float fLenght;

    private CharacterController curCharacterController;

    // Use this for initialization
    void Start()
    {
        fLenght = (GetComponent(typeof(BoxCollider)) as BoxCollider).size.z;
        // fLenght becomes 3 × size.z², e.g. 300 for a depth of 10. Divided by the squared distance
        // and capped at 9, this pushes a controller 10 units away at 300 / 100 = 3 units per
        // second.
        fLenght *= fLenght * 3;
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        if (other is CharacterController) curCharacterController = (CharacterController)other;
    }

    void OnTriggerStay(Collider other)
    {
        if (other != null)
        {
            float fDistance = Vector3.SqrMagnitude(transform.position - other.transform.position);

            if(curCharacterController != null && other == curCharacterController)
            {
                curCharacterController.Move((transform.forward * Mathf.Clamp(fLenght / fDistance, 0 , 9)) * Time.smoothDeltaTime); 
            }
        }

    }
}
