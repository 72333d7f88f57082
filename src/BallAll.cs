/*
 * Adjusts one ball's physics through collisions with tagged objects. Speed is capped at maxSpeed
 * each physics step unless BilliardManager.ScoreMode is set. Contacts scale velocity, redirect it
 * along one axis, shift the ball along a conveyor, stop it, or ask billiardManager to warp it.
 * warpTimer, run down in Update only while the game is not paused, sets the cooldown between
 * warps.
 */
using UnityEngine;

public class BallAll : MonoBehaviour {
    [SerializeField]
    private BilliardManager billiardManager;
    public Rigidbody rigidBody;
    private Rigidbody myRigidbody;
    /// <summary>
    /// count counts physics steps, and okCount records the step in which the last OnCollisionStay
    /// ran. Together they keep the Light and Heavy scaling to at most once per step, even when
    /// several contacts report in that step.
    /// </summary>
    private int count = 0;
    private int okCount = 0;
    private float maxSpeed = 30f;
    /// <summary>
    /// Set to 0.1 after a warp. Floor warps are skipped until it drops below zero, so arriving on
    /// another warp floor does not trigger a warp at once.
    /// </summary>
    public float warpTimer = 0;

    void Start() {
        myRigidbody = rigidBody;
    }

    private void Update()
    {
        if (BilliardManager.PauseFlg)
        {
            return;
        }
        warpTimer -= Time.deltaTime;
    }

    void FixedUpdate ()
    {
        count++;
        if (!BilliardManager.ScoreMode)
        {
            if (rigidBody.velocity.magnitude > maxSpeed)
            {
                // Keeps the direction and shortens the vector, so a speed of 40 becomes 30.
                myRigidbody.velocity = Vector3.ClampMagnitude(myRigidbody.velocity, maxSpeed);
            }
        }
    }

    void OnCollisionStay(Collision col)
    {
        if (count != okCount)
        {
            if (col.gameObject.tag == "Light")
            {
                // Compounds each step of contact, so Light speeds the ball up by 2% per step and
                // Heavy slows it by 1%.
                rigidBody.velocity = rigidBody.velocity * 1.02f;
            }
            else if (col.gameObject.tag == "Heavy")
            {
                rigidBody.velocity = rigidBody.velocity * 0.99f;
            }
        }
        okCount = count;

        if (col.gameObject.tag == "Conveyor")
        {
            Vector3 position = this.transform.position;
            Gimmick gimmick = col.gameObject.GetComponent<Gimmick>();
            // Shifts the position directly rather than the velocity, by gimmick.left times 0.01
            // per callback, with no once-per-step guard.
            this.transform.position = new Vector3(position.x + gimmick.left * 0.01f, position.y, position.z);
        }
    }

    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Bumper")
        {
            Animator bumperAnimator = col.gameObject.GetComponent<Gimmick>().bumperAnimation;
            // Turning the object off and on makes its animation play from the start on every hit.
            bumperAnimator.enabled = true;
            bumperAnimator.gameObject.SetActive(false);
            bumperAnimator.gameObject.SetActive(true);
            AudioManager.Play(Audio.SeGimmickBumper);

        }

        if (col.gameObject.tag == "SpeedUp")
        {
            // A 5.5x boost can exceed maxSpeed, and FixedUpdate clamps it back unless score mode
            // is on.
            rigidBody.velocity = rigidBody.velocity * 5.5f;
        }
        else if (col.gameObject.tag == "SpeedDown")
        {
            rigidBody.velocity = rigidBody.velocity * 0.5f;
        }

        if (col.gameObject.tag == "RightTurn")
        {
            Vector3 vector = rigidBody.velocity;
            // The new speed is the sum of the absolute x and z parts, not the vector length: a
            // velocity of (3, 0, -4) becomes (7, 0, 0). The y part is dropped to 0.
            rigidBody.velocity = new Vector3(Mathf.Abs(vector.z) + Mathf.Abs(vector.x), 0, 0);
        }
        else if (col.gameObject.tag == "LeftTurn")
        {
            Vector3 vector = rigidBody.velocity;
            rigidBody.velocity = new Vector3(-(Mathf.Abs(vector.z) + Mathf.Abs(vector.x)), 0, 0);
        }
        else if (col.gameObject.tag == "UpTurn")
        {
            Vector3 vector = rigidBody.velocity;
            rigidBody.velocity = new Vector3(0, 0, Mathf.Abs(vector.z) + Mathf.Abs(vector.x));
        }
        else if (col.gameObject.tag == "DownTurn")
        {
            Vector3 vector = rigidBody.velocity;
            rigidBody.velocity = new Vector3(0, 0, -(Mathf.Abs(vector.z) + Mathf.Abs(vector.x)));
        }

        if (col.gameObject.tag == "WarpFloor" && warpTimer < 0)
        {
            billiardManager.FloorWarp(this.gameObject, col.gameObject.GetComponent<Gimmick>().warpNumber);
            warpTimer = 0.1f;
        }

        if (col.gameObject.tag == "Stop")
        {
            rigidBody.velocity = Vector3.zero;
            rigidBody.angularVelocity = Vector3.zero;
        }
    }
}
