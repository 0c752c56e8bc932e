/*
 * Drives one curling stone: it turns aim, power and curl inputs into a starting velocity, then
 * bends the path while the stone moves and records which trigger zones it crossed. A throw runs
 * CalculateThrow or CalculateRandomThrow, then ThrowStone, then AddInitialPower. FixedUpdate then
 * applies the curl each physics step until the stone stops, and sweeping weakens the curl through
 * DecreaseCurl. The trigger handlers report lane and legality results to
 * GameEventHandler.instance. The saved previousPosition lets a stone that was moved illegally be
 * put back.
 */
using UnityEngine;

public class CurlingStone : MonoBehaviour
{
    public bool isPlayerStone;
    public bool isLatestStone;
    public Vector3 previousPosition;

    public Material playerColor;
    public Material npcColor;
    public MeshRenderer stoneMaterial;

    public float forwardPower = 0f;
    public float direction = 0f;
    public float curlPower = 0f;

    public float currentCurlPower = 0f;
    float maxYDistance;
    float maxXDistance;
    float maxCurlRotation;

    float minPower = 4f;
    float maxPower = 6f;

    float maxDirection = 11f;
    float maxCurlPower = 1.07f;

    public Vector3 curlVelocity;
    public float totalCurlPower = 0f;

    float currentRot;
    float maxRot;
    float initialMaxRot;
    [HideInInspector]
    public bool rotateStone;

    Rigidbody rb;

    /// <summary>
    /// legalStone is set on crossing the Hogline trigger, and wentInHouse follows the House trigger
    /// as it happens.
    /// </summary>
    public bool legalStone;
    public bool inHouse;
    public bool wentInHouse;

    void Awake()
    {
        // The limits are read from CurlingClicks.instance, so that instance must be set before a
        // stone is created.
        rb = GetComponent<Rigidbody>();

        maxYDistance = CurlingClicks.instance.maxYDistance;
        maxXDistance = CurlingClicks.instance.maxXDistance;
        maxCurlRotation = CurlingClicks.instance.maxCurlRotation;
    }

    public void SetStoneColor()
    {
        // Renderer.materials returns a copy of the array, so slot 1 is changed in the copy and the
        // whole array is assigned back.
        Material[] newMat = stoneMaterial.materials;
        if (isPlayerStone)
        {
            newMat[1] = playerColor;
        }
        else
        {
            newMat[1] = npcColor;
        }
        stoneMaterial.materials = newMat;
    }

    void ThrowStone()
    {
        transform.eulerAngles = new Vector3(0, direction, 0);
        AddInitialPower();

        if (Mathf.Abs(curlPower) > 0)
        {
            rotateStone = true;
        }

        currentCurlPower = curlPower;
    }

    void FixedUpdate()
    {
        if (isStoneMoving())
        {
            if (rotateStone)
            {
                CalculateCurlRotation();
                CalculateStoneSpeed();
            }
        }
        else
        {
            // Once the stone stops, curling stays off until ThrowStone sets rotateStone on the
            // next throw.
            rotateStone = false;
        }
    }

    public bool isStoneMoving()
    {
        // At rest, inHouse takes the value of wentInHouse. FixedUpdate calls this every step, so
        // while the stone moves inHouse keeps its last resting value, and OnTriggerEnter uses that
        // value.
        if (CurrentVelocity() > 0.0001f)
        {
            return true;
        }
        else
        {
            if (wentInHouse)
            {
                inHouse = true;
            }
            else
            {
                inHouse = false;
            }

            return false;
        }
    }

    public void CheckIfStoneIsLegal()
    {
        if (legalStone == false)
        {
            GameEventHandler.instance.notFarEnough = true;
            GameEventHandler.instance.RemoveCurlingStone(this.gameObject);
        }
    }

    void AddInitialPower()
    {
        if (rb)
        {
            rb.velocity = transform.forward * forwardPower;
        }
        currentRot = 0;
        // The target spin in degrees grows with both curl and speed: curl 0.5 at power 5 gives
        // 500. initialMaxRot keeps the starting sign for CalculateCurlRotation.
        maxRot = curlPower * 200 * forwardPower;
        initialMaxRot = maxRot;
    }

    void CalculateCurlRotation()
    {
        // The sign of the first target picks the direction. Each step moves currentRot toward
        // maxRot by the fraction Time.deltaTime*0.4 of the gap, and it stops once it reaches or
        // passes a target that sweeping has shrunk.
        if (initialMaxRot > 0)
        {
            if (currentRot < maxRot)
            {
                currentRot = Mathf.Lerp(currentRot, maxRot, Time.deltaTime * 0.4f);
            }
        }
        else
        {
            if (currentRot > maxRot)
            {
                currentRot = Mathf.Lerp(currentRot, maxRot, Time.deltaTime * 0.4f);
            }
        }
        
        Quaternion angleRot = Quaternion.AngleAxis(currentRot, Vector3.up);

        if (rb)
        {
            rb.MoveRotation(angleRot);
        }
    }

    void CalculateStoneSpeed()
    {
        if (rb)
        {
            // Adds a sideways impulse along world x each physics step, with the sign choosing the
            // side: curl 0.6 gives 0.01 per step.
            rb.AddForce(currentCurlPower / 60, 0, 0, ForceMode.Impulse);
        }
    }

    public void CalculateRandomThrow()
    {
        // The power falls between 6/1.22 ≈ 4.92 and 6/1.08 ≈ 5.56.
        forwardPower = Random.Range(maxPower / 1.08f, maxPower / 1.22f);

        // The curl stays within ±0.642, and the aim is set against it at five times its size: curl
        // 0.4 aims at -2 degrees.
        curlPower = Random.Range(-maxCurlPower * 0.6f, maxCurlPower * 0.6f);
        direction = curlPower * -1 * 5;

        ThrowStone();
    }

    public void CalculateThrow(float _power, float _direction, float _curlPower)
    {
        // Drag lengths up to maxYDistance go through Remap onto 4..6, and longer drags are capped
        // at full power 6.
        if (_power < maxYDistance)
        {
            forwardPower = _power.Remap(0, maxYDistance, minPower, maxPower);
        }
        else
        {
            forwardPower = maxPower;
        }

        direction = _direction.Remap(-maxXDistance, maxXDistance, -maxDirection, maxDirection);

        // A curl input within an eighth of maxCurlRotation either way is replaced by a small
        // random curl of at most 1.07/4 ≈ 0.27 either way.
        if (Mathf.Abs(_curlPower) > maxCurlRotation / 8)
        {
            curlPower = _curlPower.Remap(-maxCurlRotation, maxCurlRotation, -maxCurlPower, maxCurlPower);
        }
        else
        {
            curlPower = Random.Range(-maxCurlPower, maxCurlPower) / 4;
        }

        ThrowStone();
    }

    public float CurrentVelocity()
    {
        if (rb)
        {
            return rb.velocity.magnitude;
        }
        return 0;
    }

    public void DecreaseCurl(float sweepAmount)
    {
        // Sweeping moves the curl toward zero by |sweepAmount|/100000, so 5000 gives 0.05. It
        // clamps at zero without crossing to the other side, and once the curl is zero, later
        // sweeps change nothing.
        if (curlPower > 0)
        {
            currentCurlPower -= Mathf.Abs(sweepAmount / 100000);
            curlPower = currentCurlPower;
            if (currentCurlPower < 0)
            {
                currentCurlPower = 0f;
                curlPower = 0f;
            }
        }
        else if (curlPower < 0)
        {
            currentCurlPower += Mathf.Abs(sweepAmount / 100000);
            curlPower = currentCurlPower;

            if (currentCurlPower > 0)
            {
                currentCurlPower = 0f;
                curlPower = 0f;
            }
        }

        RecalculateMaxRot();
    }

    void RecalculateMaxRot()
    {
        // With the curl at zero, maxRot keeps its last value, so the rotation settles where it was
        // already heading.
        if (Mathf.Abs(curlPower) > 0)
        {
            maxRot = curlPower * 200 * forwardPower;
        }
    }

    public float CalculateDistanceToGoal(Transform goal)
    {
        float distance = Vector3.Distance(transform.position, goal.position);

        return distance;
    }

    void OnTriggerEnter(Collider other)
    {

        if (other.CompareTag("OutOfBounds") == true)
        {
            if (isLatestStone)
            {
                GameEventHandler.instance.OutOfBounds = true;
                GameEventHandler.instance.RemoveCurlingStone(this.gameObject);
            }

            // The counts already point at the next thrower while a stone runs, so this takes the
            // thrower's own stones, which are always removed. An opponent's stone is handled below.
            else if (GameEventHandler.instance.playerTurn() != isPlayerStone)
            {
                GameEventHandler.instance.RemoveCurlingStone(this.gameObject);
            }
            else
            {
                // Before take-outs are allowed, knocking an opponent's guard out of play counts as
                // illegal.
                // The stone is put back at the position saved before the throw.
                if (GameEventHandler.instance.TakeOutIsAllowed() == false && inHouse == false)
                {
                    SetPreviousPosition();
                    GameEventHandler.instance.ChangeState(GameEventHandler.States.IlligalMove);
                }
                else
                {
                    GameEventHandler.instance.RemoveCurlingStone(this.gameObject);
                }
            }
        }

        if (other.name == "Hogline")
        {
            legalStone = true;
        }

        if (other.name == "House")
        {
            wentInHouse = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.name == "House")
        {
            wentInHouse = false;
        }
    }

    void RemoveCurrentMovement()
    {
        if (rb)
        {
            rb.velocity = Vector3.zero;
        }
    }

    public void GetPreviousPosition()
    {
        // GameEventHandler calls this for every stone after each turn, so it holds the spot the
        // stone had before the next throw.
        previousPosition = transform.localPosition;
    }

    void SetPreviousPosition()
    {
        RemoveCurrentMovement();
        transform.localPosition = previousPosition;
    }

    void OnCollisionEnter(Collision other)
    {
        if (isLatestStone)
        {
            if (other.rigidbody != null)
            {
                // The struck stone is pushed along the line from this stone's center through the
                // contact point at 50 times this stone's speed. This stone is pushed back along
                // that line at 6 times its speed.
                Vector3 direction = other.contacts[0].point - transform.position;
                Vector3 newDirection = direction.normalized * (rb.velocity.magnitude * 50);

                Vector3 selfVelocity = -direction.normalized * (rb.velocity.magnitude * 6);

                // The forward speed is remapped from 0 to 3 onto 25 to 50 to give the struck
                // stone a forward push that does not depend on the contact angle. The sideways
                // push follows the sideways speed at the same rate, so a straight stone gives none.
                float xDir = rb.velocity.x.Remap(0f, 3f, 0f, 25f);
                float zDir = rb.velocity.z.Remap(0f, 3f, 25f, 50f);

                newDirection = new Vector3(newDirection.x + xDir, 0, newDirection.z + zDir);

                selfVelocity = new Vector3(selfVelocity.x, 0, selfVelocity.z);

                other.rigidbody.AddForce(newDirection);
                this.GetComponent<Rigidbody>().AddForce(selfVelocity);
            }
        }
    }
}
