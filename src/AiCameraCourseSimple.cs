/*
 * Third-person follow camera for the course minigame. Init adds a trigger box and a gravity-free
 * Rigidbody, puts the camera on the "Bonus" layer, and places it behind and above the player at
 * distances scaled from the player's size. After StartRace, LateUpdate re-places the camera every
 * frame, turns its view gradually toward a point ahead of the wagon, and adds a short random shake
 * when asked. Pickups that reach the camera's trigger are destroyed, and a plain non-malus bonus
 * also counts as missed.
 */
using UnityEngine;

public class AiCameraCourseSimple : MonoBehaviour
{
    public Transform trsfPlayer;
    public AiCourseSimple scrptCourseSimple;
    public GAME_CourseSimple scrptGameCourseSimple;
    public float fZDistance;
    public float fYDistance;
    public Transform trsfWagon;

    float fShake;
    bool bRaceStarted;
    float fRotateAngle;
    Transform trsfCurTransform;
    // Use this for initialization
    void Start()
    {
        fRotateAngle = 0;
        fShake = 0;
        bRaceStarted = false;
        trsfCurTransform = transform;

    }

    void ComputeDistanceFollow()
    {
        Vector3 vSize = trsfPlayer.GetComponent<AiPlayer>().GetSize();
        // Follow distances scale with the player's size. For a size of (1, 2, 1), the camera sits
        // 10 units up and 15 units back.
        fYDistance = vSize.y*5;

        fZDistance = vSize.z*15;
    }

    public void Init()
    {
        BoxCollider bCollider = gameObject.AddComponent<BoxCollider>();
        // The trigger box is 8 wide and 4 tall, centered one unit behind the camera, so it catches
        // pickups that pass the player.
        bCollider.size = new Vector3(8, 4, 1);
        bCollider.center = new Vector3(0, 0, -1);
        gameObject.layer = LayerMask.NameToLayer("Bonus");
        
        bCollider.isTrigger = true;
        // Unity only reports trigger contacts when at least one of the two colliders has a
        // Rigidbody; gravity is off so the camera does not fall.
        Rigidbody rBody = gameObject.AddComponent<Rigidbody>();
        rBody.useGravity = false;


        ComputeDistanceFollow();

        transform.position = trsfPlayer.position - trsfPlayer.forward * fZDistance + trsfPlayer.up * fYDistance;

        transform.LookAt(trsfPlayer.position + trsfPlayer.up * 0.1f + trsfPlayer.forward * 2, trsfPlayer.up);
    }
    public void StartRace()
    {

        bRaceStarted = true;
    }

    public void AddRotateAngle(float _fAngle)
    {
        // The accumulated angle is held between -20 and 20 degrees.
        fRotateAngle=Mathf.Clamp(fRotateAngle+_fAngle, -20, 20);
    }
    void OnTriggerEnter(Collider other)
    {
        AiBonusCourseSimple scriptBonus = other.gameObject.GetComponent<AiBonusCourseSimple>();
        if (scriptBonus != null)
        {
            if (!scriptBonus.bMalus)
            {
                // Only a non-malus pickup with no generic bonus attached counts as missed. It
                // shakes the camera and reports the pickup to EnemyWon.
                if (scriptBonus.scrptBonus == null)
                {
                    Shake();
                    scrptGameCourseSimple.EnemyWon(true, scriptBonus);

                }

            }
            scriptBonus.DestroyBonus();

        }

    }

    public void Shake()
    {
        fShake = 0.6f;
    }

    void LateUpdate()
    {
        if (bRaceStarted)
        {
            // While the game is paused with timeScale 0, the camera stays frozen.
            if ((Time.timeScale != 0))
            {
                trsfCurTransform.position = trsfPlayer.position - trsfPlayer.forward * fZDistance + trsfPlayer.up * fYDistance;

                // Lerping from a point one unit ahead toward the target by smoothDeltaTime * 4
                // turns the view gradually. At 60 fps that is about 7% of the remaining gap per
                // frame.
                trsfCurTransform.LookAt(Vector3.Lerp(trsfCurTransform.position + trsfCurTransform.forward, trsfWagon.position + trsfPlayer.up * 0.1f + trsfPlayer.forward * 5, Time.smoothDeltaTime * 4));
                if (fShake > 0)
                {
                    fShake -= Time.deltaTime;
                    // For 0.6 seconds after Shake, each frame adds a random tilt of up to 2
                    // degrees on each axis.
                    trsfCurTransform.Rotate(Random.Range(-2f, 2f),Random.Range(-2f, 2f),Random.Range(-2f, 2f));

                }
            }
        }


    }
}
