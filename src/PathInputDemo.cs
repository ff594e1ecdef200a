using UnityEngine;
using SWS;
using DG.Tweening;

/// <summary>
/// Scrubs a paused spline tween with the arrow keys. progress is measured in seconds of tween time.
/// </summary>
public class PathInputDemo : MonoBehaviour
{
    public float progress;
    public float speedMultiplier = 10f;

    private splineMove move;
    private Animator animator;

    // Use this for initialization
    void Start()
    {
        //get components
        animator = GetComponent<Animator>();

        move = GetComponent<splineMove>();
        move.StartMove();
        // Paused right after starting so move.tween exists, because Update reads its Duration
        // every frame.
        move.Pause(); //pause it for user input

        progress = 0;
    }

    // Update is called once per frame
    void Update()
    {
        //movement speed scales with the multiplier
        float speed = speedMultiplier / 100f;
        //duration of spline
        float duration = move.tween.Duration();

        //forward movement
        if (ControlFreak2.CF2Input.GetKey(KeyCode.RightArrow))
        {
            //move along the spline
            progress += Time.deltaTime * 10 * speed;
            // For example, speedMultiplier 10 gives 0.1 × 10, so one tween second passes per real
            // second. progress stays within 0 and duration.
            progress = Mathf.Clamp(progress, 0, duration);
            //set the tween position to the current progress
            move.tween.fullPosition = progress;
        }

        //backward movement
        if (ControlFreak2.CF2Input.GetKey(KeyCode.LeftArrow))
        {
            //move along the spline
            progress -= Time.deltaTime * 10 * speed;
            progress = Mathf.Clamp(progress, 0, duration);
            //set the tween position to the current progress
            move.tween.fullPosition = progress;
        }

        if (ControlFreak2.CF2Input.GetKey(KeyCode.RightArrow) || ControlFreak2.CF2Input.GetKey(KeyCode.LeftArrow))
        {
            // Clamp returns the exact bound, so the equality holds at either end, and the
            // animation stops there.
            if (progress != 0 && progress != duration)
            {
                //update animation speed as well as controlling the movement speed
                animator.SetFloat("Speed", move.speed);
            }
            else
                animator.SetFloat("Speed", 0);
        }
        else
            animator.SetFloat("Speed", 0);
    }

    void LateUpdate()
    {
        // LateUpdate runs after every Update, so the 180 degree flip sits on top of this frame's
        // path placement while Left is held.
        if (ControlFreak2.CF2Input.GetKey(KeyCode.LeftArrow))
        {
            //change direction of the walk
            Vector3 euler = transform.localEulerAngles;
            euler.y += 180;
            transform.localEulerAngles = euler;
        }
    }
}
