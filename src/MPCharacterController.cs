/*
 * Drives a ragdoll character over Photon. Only the owning client applies movement and jump forces
 * to the head rigidbody, from the keyboard axes for a human or toward a random wander point for an
 * AI. Every other client receives the head position through OnPhotonSerializeView and eases its
 * copy toward it in Update. Jumps reach remote copies through RPCJump, which the owner skips
 * because it has already jumped locally. The jump, push and retarget timers grow in FixedUpdate
 * and are reset by the actions they gate.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using CnControls;

public class MPCharacterController : Photon.MonoBehaviour
{
    PhysicsController physicsController;
    CharacterParts characterParts;
    MPCharacterParams characterParams;

    [HideInInspector]
    public SimpleJoystick joyStick;

    public bool isAI;
    public bool allowJump = true;

    /// <summary>
    /// Seconds since the last jump. AI timers grow at half rate, so an AI timer needs 6 seconds of
    /// play to reach 3.
    /// </summary>
    float jumpDelay;
    float retargetDelay;

    [HideInInspector]
    public float pushDelay;

    public float jumpHeight = 100;

    public bool inMove;

    Vector2 lastVel;
    /// <summary>
    /// World point the AI steers toward, on integers from -20 to 19 on each axis because integer
    /// Random.Range excludes its max. It is renewed every 5 seconds.
    /// </summary>
    Vector3 aiMovePos;

    /// <summary>
    /// Last head position received from the owner. It stays zero until the first packet, and Update
    /// uses that to detect the first sync.
    /// </summary>
    public Vector2 headPos = Vector2.zero;

    void Awake()
    {
        characterParts = GetComponent<CharacterParts>();
        physicsController = GetComponent<PhysicsController>();
        characterParams = GetComponent<MPCharacterParams>();

        aiMovePos = new Vector3(UnityEngine.Random.Range(-20, 20), UnityEngine.Random.Range(-20, 20), 0);


    }

    
    /// <summary>
    /// Set once the remote copy has been snapped to its first received position.
    /// </summary>
    bool firstStart;
    public void FixedUpdate()
    {
        if (photonView.isMine) {
            lastVel = characterParts.head.velocity;

            if (isAI)
            {
                jumpDelay += Time.fixedDeltaTime / 2;
            }
            else
            {
                jumpDelay += Time.fixedDeltaTime;
            }

            // pushDelay stops growing once it reaches 2, the value Push requires.
            if (pushDelay < 2)
            {
                if (isAI)
                {
                    pushDelay += Time.fixedDeltaTime / 2;
                }
                else
                {
                    pushDelay += Time.fixedDeltaTime;
                }
            }

            retargetDelay += Time.fixedDeltaTime;

            if (isAI)
            {
                if (retargetDelay > 5)
                {
                    aiMovePos = new Vector3(UnityEngine.Random.Range(-20, 20), UnityEngine.Random.Range(-20, 20), 0);
                    retargetDelay = 0;
                }


                if (jumpDelay > 3)
                {
                    Jump();
                    jumpDelay = 0;
                }

                // Unit vector from the head toward aiMovePos. It is zero only when the head sits
                // exactly on the point, which is the only case that clears inMove.
                Vector3 force = -(characterParts.head.transform.position - aiMovePos).normalized;

                if (force.magnitude > 0)
                {
                    inMove = true;
                }
                else
                {
                    inMove = false;
                }

                force *= characterParams.movementSpeed;

                // With movementSpeed 100, force.y exceeds 2 once the direction points more than
                // 0.02 upward, so an AI jumps toward almost any higher point once jumpDelay passes
                // 0.4.
                if (allowJump && force.y > 2 && jumpDelay > 0.4f)
                {
                    Jump();
                }

                // Vertical steering is dropped, so height changes come only from jump impulses.
                force.y = 0;

                characterParts.head.AddForce(force);
            }
            else
            {
                // The axes are normalized, so diagonal input is no stronger than straight input.
                Vector3 force = new Vector3(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical")).normalized;

                if (force.magnitude > 0)
                {
                    inMove = true;
                }
                else
                {
                    inMove = false;
                }

                force *= characterParams.movementSpeed;

                        if (allowJump && Input.GetKeyDown(KeyCode.Space) && jumpDelay > 0.4f)
                        {
                            // Remote copies jump through RPCJump. The owner calls Jump directly,
                            // and RPCJump ignores the owner so it does not jump twice.
                            photonView.RPC("RPCJump", PhotonTargets.All);
                            Jump();
                        }

                        force.y = 0;

                        characterParts.head.AddForce(force);
            }
        }
    }

    /// <summary>
    /// Applies the upward impulse, shakes the camera, resets the jump timer, clears allowJump and
    /// spawns the pooled jump effect two units below the head. It has no gate of its own, so
    /// callers check the timing.
    /// </summary>
    public void Jump()
    {
        GameCamera.instance.Shake(10);
        characterParts.head.AddForce(Vector3.up * jumpHeight);
        allowJump = false;
        jumpDelay = 0;

        GameObject gm = PoolManager.SpawnObject(Resources.Load<GameObject>("Effects/Jump"));
        gm.transform.position = characterParts.head.position + Vector2.down * 2;
        gm.transform.eulerAngles = new Vector3(-90, 0, 0);

    }

    /// <summary>
    /// Gives the same impulse and effect as Jump without the camera shake, but only when jumpDelay
    /// is past 0.4 and allowJump is set.
    /// </summary>
    public void DelayJump()
    {
        if (jumpDelay > 0.4f && allowJump)
        {
            characterParts.head.AddForce(Vector3.up * jumpHeight);
            allowJump = false;
            jumpDelay = 0;

            GameObject gm = PoolManager.SpawnObject(Resources.Load<GameObject>("Effects/Jump"));
            gm.transform.position = characterParts.head.position + Vector2.down * 2;
            gm.transform.eulerAngles = new Vector3(-90, 0, 0);
        }
    }

    /// <summary>
    /// Shoves both spine bodies along the joystick delta scaled by 20000, at most once per 2
    /// seconds of pushDelay. joyStick must be assigned before a call.
    /// </summary>
    public void Push()
    {
        if (pushDelay >= 2)
        {
            pushDelay = 0;
            var delta = joyStick.delta;

            characterParts.spineUpper.AddForce(delta * 20000f);
            characterParts.spineLower.AddForce(delta * 20000f);
        }
    }

    private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            stream.SendNext(characterParts.head.position);
        }
        else
        {
            // The owner writes the head rigidbody position as a Vector2, so the reader casts it
            // back.
            headPos = (Vector2)stream.ReceiveNext();
        }
    }



    void Update()
    {
        if (!photonView.isMine)
        {
            // The first non-zero position moves the whole root there, one unit higher, so the copy
            // does not glide in from where it spawned.
            if (headPos != Vector2.zero && !firstStart)
            {
                firstStart = true;
                transform.position = headPos + Vector2.up;
            }

            // Closes 15 × deltaTime of the gap per rendered frame, 25% at 60 fps.
            Vector3 lerpPosition = Vector3.Lerp(characterParts.head.position, headPos, Time.deltaTime * 15);

            characterParts.head.MovePosition(lerpPosition);
        }

    }

    [PunRPC]
    public void RPCJump()
    {
        if (!photonView.isMine)
        {
            Jump();
        }
    }
}
