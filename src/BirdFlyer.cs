/*
 * Moves the bird's parent transform from where it is to a target point over a fixed two-second
 * linear interpolation, and switches the Animator's Idle, Chirp and Fly bools along the way. FlyTo
 * stores the start and destination only when no flight is running, and LateUpdate then calls
 * flyLerp each frame while isFlying is set. Once the parent is within 0.01 of the target on every
 * axis, it is snapped there and Arrived resets the timer. When the flight was started with toGod,
 * Arrived also calls KeyRecorder.ReadyForFood, using the KeyRecorder found once in Start.
 */
using UnityEngine;

public class BirdFlyer : MonoBehaviour
{
    bool isFlying = false;
    bool isFlyingToPilar = false;
    bool hasEndFunction = false;
    KeyRecorder god;
    public Animator anim;
    private Vector3 startPos, destinationVector;
    public float speed;
    private float currentLerpTime;
    private float lerpTime = 2f;

    private void Awake()
    {
        anim = GetComponent<Animator>();
    }

    // Use this for initialization
    void Start()
    {
        god = FindObjectOfType(typeof(KeyRecorder)) as KeyRecorder;
    }

    /// <summary>
    /// hasEndFunction is overwritten on every call, even during a flight, while start and
    /// destination are kept. A later call without toGod therefore drops the ReadyForFood call for
    /// the flight that is still running.
    /// </summary>
    public void FlyTo(Vector3 destination, bool toGod = false)
    {
        this.hasEndFunction = toGod;
        if (!this.isFlying)
        {
            this.anim.SetBool("Idle", true);
            this.anim.SetBool("Chirp", false);

            // The start is read from the parent because the parent transform is what flyLerp
            // moves.
            this.startPos = this.transform.parent.position;
            this.destinationVector = destination;
            this.isFlying = true;
        }

        anim.SetBool("Fly", true);

    }

    public void FlyToPillar()
    {
    }
    // Update is called once per frame
    void Update()
    {

    }

    private void LateUpdate()
    {
        if (isFlying)
        {
            anim.SetBool("Idle", false);
            flyLerp(startPos, destinationVector);
        }
    }

    /// <summary>
    /// Progress comes from elapsed time, not distance, so every flight takes lerpTime seconds. At
    /// 60 fps (deltaTime about 0.0167), lerp reaches 0.5 after 60 frames. The clamp holds lerp at
    /// 1, so the last frame lands exactly on pos_end.
    /// </summary>
    public void flyLerp(Vector3 pos_st, Vector3 pos_end)
    {

        currentLerpTime += Time.deltaTime;
        if (currentLerpTime > lerpTime)
        {
            currentLerpTime = lerpTime;
        }

        float lerp = currentLerpTime / lerpTime;
        this.transform.parent.position = Vector3.Lerp(pos_st, pos_end, lerp);

        if (ApproxEquals(this.transform.parent.position, pos_end, .01f))
        {
            this.transform.parent.position = pos_end;

            this.Arrived();
        }

        if (ApproxEquals(this.transform.parent.position, pos_end, .01f))
        {
            this.transform.parent.position = pos_end;
            // Clearing isFlying stops LateUpdate from calling flyLerp again until the next FlyTo.
            this.isFlying = false;


            this.Arrived();

        }
    }

    private void Arrived()
    {

        currentLerpTime = 0f;
        anim.SetBool("Idle", true);
        anim.SetBool("Fly", false);
        if (hasEndFunction)
        {
            // For the flight to the feeding point, the parent's rotation is reset and the bird
            // turned 180 degrees about Y. ReadyForFood then shows the record, accept and deny
            // buttons.
            this.transform.parent.eulerAngles = Vector3.zero;
            this.transform.localEulerAngles = new Vector3(0, 180, 0);
            god.ReadyForFood();
        }
    }


    /// <summary>
    /// Each axis is tested on its own, which makes this a box test rather than a distance test. It
    /// returns on the first axis outside diff, so a difference of (0.005, 0.02, 0) fails on y.
    /// </summary>
    public bool ApproxEquals(Vector3 a, Vector3 b, float diff)
    {
        var d = a.x - b.x;
        if (Mathf.Abs(d) > diff)
        {
            return false;
        }
        var e = a.y - b.y;
        if (Mathf.Abs(e) > diff)
        {
            return false;
        }
        var f = a.z - b.z;
        return Mathf.Abs(f) <= diff;
    }
}
