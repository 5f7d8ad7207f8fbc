/*
 * Runs the robot as a state machine with string-named states, stepped once per frame in Update.
 * When the pad hitbox reports a colour tile, that colour's assigned action list is copied into
 * actionQueue. Update then takes actions one at a time whenever the robot is idle. For each action
 * it swaps which child model is shown and waits for that model's animation to finish before
 * changing state again. With nothing queued, the robot walks forward in fixed steps through a
 * coroutine. A downward raycast puts it into a falling state once it leaves the platform.
 * AssignAction and Reset are called from the UI and keep the HUD in step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RobotScript : MonoBehaviour
{
    // Robot Assets
    public GameObject normalRobo;
    /// <summary>
    /// One child model per pose. The state code swaps which one is active as the robot changes
    /// pose, and several checks treat an active rollingRobo as meaning the robot is in ball mode.
    /// </summary>
    public GameObject grabLedgeRobo;
    public GameObject startClimbingRobo;
    public GameObject jumpingRobo;
    public GameObject curlingRobo;
    public GameObject unCurlingRobo;
    public GameObject rollingRobo;
    public GameObject endClimbingRobo;

    // Hud object
    public HudScript hudRef;

    // Component variables
    Vector3 startPosition;
    Vector3 currPosition;
    Vector3 rotationTarget;
    Vector3 currentAngle;

    Quaternion startRotation;

    // Tracking variables
    public ArrayList redActions;
    /// <summary>
    /// Per-colour action lists filled through AssignAction, with each action at most once, in the
    /// order assigned. PerformActions copies a list into actionQueue without emptying it, so later
    /// tiles of the same colour queue the same actions again.
    /// </summary>
    public ArrayList blueActions;
    public ArrayList greenActions;
    public ArrayList yellowActions;
    public ArrayList pinkActions;
    public ArrayList greyActions;

    /// <summary>
    /// Pending action names, taken from index 0. Each entry keeps the trailing space added by the
    /// UI, and the string comparisons in Update depend on that space.
    /// </summary>
    public ArrayList actionQueue;


    // Robot state variable for name 
    public string robotState = "normal";

    // Start is called before the first frame update
    void Start()
    {
        redActions = new ArrayList();
        blueActions = new ArrayList();
        greenActions = new ArrayList();
        greyActions = new ArrayList();
        yellowActions = new ArrayList();
        pinkActions = new ArrayList();
        actionQueue = new ArrayList();

        // Saved so Reset can return the robot to where the scene placed it.
        startPosition = this.transform.position;
        startRotation = this.transform.rotation;
    }

    // Robot state variables
    public bool isOnPlatform = true;
    /// <summary>
    /// Set when this object's own trigger enters a block-tagged collider and cleared when it leaves
    /// one. Jump refuses to run while it is set, and Climb requires it.
    /// </summary>
    public bool blockInFront = false;
    /// <summary>
    /// While true, the next idle frame only switches the robot to waiting one frame. This makes
    /// each queued action start one frame after the robot becomes idle.
    /// </summary>
    private bool actionFrameDelay = true;

    // Game state variables
    public bool gameRunning = false;

    // Robot inspector variables
    public float turnSpeed = 2.0f;
    public float moveSpeed;
    [Range(0, 0.1f)]
    public float groundRayRatio;

    /// <summary>
    /// MovingLoop counts its steps in moveCount up to moveTimer, and Update treats the two being
    /// equal as the end of a move.
    /// </summary>
    private float moveTimer;
    private float moveCount;

    // Update is called once per frame
    void Update()
    {


        // Resolves the idle state once the queue is empty. With a block ahead the robot becomes
        // stuck, a state in which it neither walks nor runs queued actions. Otherwise it goes back
        // to walking.
        if (actionQueue.Count == 0 && robotState == "awaiting action")
        {
            if(blockInFront)
            {
                robotState = "stuck";
                print("Oh shit I'm stuck");
            }
            else
            {
                robotState = "normal";
            }
        }

        // Same resolution for ball mode, except that a clear path returns the robot to rolling.
        if(actionQueue.Count == 0 && robotState == "ball mode awaiting action")
        {
            if (blockInFront)
            {
                robotState = "stuck";
            }
            else
            {
                robotState = "ball mode";
            }
        }

        // Platform check & oh shit state
        Vector3 down = this.transform.TransformDirection(Vector3.down);

        // The ray is 1.5 times the robot's height scale, lengthened by groundRayRatio. For
        // example, a scale y of 1 with a ratio of 0.05 gives 1.5 × 1.05 = 1.575 units. Once the
        // robot is in the off-platform state a hit is ignored, so it keeps falling even if it
        // passes over ground.
        float adjustedLength = (1.5f * gameObject.transform.localScale.y) * (1 + groundRayRatio);

        //Raycast check for being on the platform
        if (Physics.Raycast(this.transform.position, down, adjustedLength) && robotState != "oh shit") 
        {
            isOnPlatform = true;
        }
        else
        {
            // Hole falls move the robot down by themselves further on, so they are not flagged as
            // being off the platform.
            if(robotState != "fallen through hole" && robotState != "falling")
            {
                isOnPlatform = false;
            }
        }

        // Fallen off screen state
        if(isOnPlatform == false)
        {
            // Each frame off the platform, the robot drops 3 units per second in world space.
            // Unless the rolling model is shown, it also tips 5 degrees per frame about its local
            // x axis; this rotation is not scaled by frame time.
            robotState = "oh shit";
            this.transform.Translate(Vector3.down * 3 * Time.deltaTime, Space.World);
            if (rollingRobo.activeInHierarchy == false)
            {
                this.transform.Rotate(Vector3.right * 5, Space.Self);
            }
        }
        // Action Cases

        // Moving forward case
        if (moveCount == moveTimer && robotState == "moving")
        {
            this.StopCoroutine(MovingLoop(40));
            // Reached once the coroutine has taken all its steps; for example, 40 steps of 0.025
            // units is one unit walked. The robot then goes idle so that queued actions can run.
            robotState = "awaiting action";
        }

        // Rolling case
        if (moveCount == moveTimer && robotState == "rolling")
        {
            this.StopCoroutine(MovingLoop(40));
            // A finished roll ends in the ball-mode idle state, so the robot stays curled.
            robotState = "ball mode awaiting action";
        }
        // Jumping case
        if (robotState == "jumping")
        {
            // A normalizedTime of 1 or more outside a transition means the jump clip has played
            // through. Only then is the robot moved 2 units forward to where the jump lands.
            if (jumpingRobo.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime >= 1 && !jumpingRobo.GetComponent<Animator>().IsInTransition(0))
            {
                jumpingRobo.SetActive(false);
                normalRobo.SetActive(true);
                this.transform.Translate(Vector3.forward * 2);
                robotState = "awaiting action";
            }
        }

        // Begin climbing case
        if (robotState == "grab ledge")
        {
            // Climbing chains three models (grab ledge, climb mid, climb end), and each one starts
            // only when the previous clip has finished.
            if (grabLedgeRobo.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime >= 1 && !grabLedgeRobo.GetComponent<Animator>().IsInTransition(0))
            {
                grabLedgeRobo.GetComponent<Animator>().SetBool("active", false);
                grabLedgeRobo.SetActive(false);

                startClimbingRobo.SetActive(true);
                startClimbingRobo.GetComponent<Animator>().SetBool("active", true);
                startClimbingRobo.GetComponent<Animator>().Play("Climb Mid", 0, 0f);

                robotState = "begin climb";
            }
        }

        // End climbing case
        if (robotState == "begin climb")
        {
            if (startClimbingRobo.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime >= 1 && !startClimbingRobo.GetComponent<Animator>().IsInTransition(0))
            {
                startClimbingRobo.SetActive(false);
                endClimbingRobo.SetActive(true);

                endClimbingRobo.GetComponent<Animator>().SetBool("active", true);
                endClimbingRobo.GetComponent<Animator>().Play("Climb End", 0, 0f);
                robotState = "finish climb";
            }
        }

        // Finish climbing case
        if (robotState == "finish climb")
        {
            if (endClimbingRobo.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime >= 1 && !endClimbingRobo.GetComponent<Animator>().IsInTransition(0))
            {
                // The transform moves only after the last clip has finished, by one unit forward
                // and one unit up, so the standing model appears where the climb ended.
                this.transform.Translate(Vector3.forward);
                this.transform.Translate(Vector3.up);

                endClimbingRobo.GetComponent<Animator>().SetBool("active", false);
                endClimbingRobo.SetActive(false);
                normalRobo.SetActive(true);
                startClimbingRobo.SetActive(false);
                robotState = "awaiting action";
            }
        }

        // Curling case
        if (robotState == "curling")
        {
            if (curlingRobo.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime >= 1 && !curlingRobo.GetComponent<Animator>().IsInTransition(0))
            {
                curlingRobo.SetActive(false);
                rollingRobo.SetActive(true);
                // A finished curl goes straight to the ball-mode idle state, so actions already
                // queued are read by the ball-mode branch below.
                robotState = "ball mode awaiting action";
            }
        }

        // Uncurling case
        if(robotState == "uncurl")
        {
            // This state lasts a single frame. It swaps in the uncurling model, starts its
            // animation and hands over to the uncurled state, which waits for the clip to finish.
            rollingRobo.SetActive(false);
            unCurlingRobo.SetActive(true);
            unCurlingRobo.GetComponent<Animator>().SetBool("uncurl", true);
            robotState = "uncurled";
        }

        // Uncurled case
        if(robotState == "uncurled")
        {
            if (unCurlingRobo.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime >= 1 && !unCurlingRobo.GetComponent<Animator>().IsInTransition(0))
            {
                unCurlingRobo.SetActive(false);
                normalRobo.SetActive(true);
                unCurlingRobo.GetComponent<Animator>().SetBool("uncurl", false);
                robotState = "awaiting action";
            }
        }


        // Action queue handling
        if ((actionQueue.Count > 0 && robotState == "awaiting action") || robotState == "waiting one frame")
        {
            // Two-frame handshake. In the first idle frame the flag is true, so the state becomes
            // waiting one frame and the flag is cleared. In the next frame the head action runs,
            // is removed, and the flag is set again for the following action.
            if (actionFrameDelay == false)
            {
                if (actionQueue[0].ToString() == "Climb ")
                {
                    Climb();
                }
                else if (actionQueue[0].ToString() == "Jump ")
                {
                    Jump();
                }
                else if (actionQueue[0].ToString() == "Curl ")
                {
                    Curl();
                }
                else if (actionQueue[0].ToString() == "Uncurl ")
                {
                    Uncurl();
                }
                else if (actionQueue[0].ToString() == "Left ")
                {
                    TurnLeft();
                }
                else if (actionQueue[0].ToString() == "Right ")
                {
                    TurnRight();
                }
                // Remove deletes the first equal element, which is the element at index 0 itself.
                actionQueue.Remove(actionQueue[0]);
                actionFrameDelay = true;
            }
            else
            {
                robotState = "waiting one frame";
                actionFrameDelay = false;
            }
            
        }

        // In ball mode only Uncurl, Left and Right act. Any other action at the head, such as
        // Jump, is removed without effect. This branch has no one-frame delay.
        if ((actionQueue.Count > 0 && robotState == "ball mode") || (actionQueue.Count > 0 && robotState == "ball mode awaiting action"))
        {
            // Ball mode cases
            if (actionQueue[0].ToString() == "Uncurl ")
            {
                Uncurl();
            }
            else if (actionQueue[0].ToString() == "Left ")
            {
                TurnLeft();
            }
            else if (actionQueue[0].ToString() == "Right ")
            {
                TurnRight();
            }
            actionQueue.Remove(actionQueue[0]);
        }

        if(robotState == "falling" || robotState == "fallen through hole")
        {
            // Hole falls sink 2.5 units per second along the robot's own down axis. Falling off
            // the edge uses 3 units per second instead.
            this.transform.Translate(Vector3.down * Time.deltaTime * 2.5f);
        }

        // Moving normally if no other action is being done
        if (gameRunning && robotState == "normal")
        {
            // MoveForward changes the state to moving or rolling at once, so a new walk starts
            // only after the previous one has ended.
            MoveForward(40);
        }

        if(gameRunning && robotState == "ball mode")
        {
            MoveForward(40);
        }
        // if rotating 90 degrees
        if (robotState == "turning left")
        {
            // Turning left lowers y toward a target 90 degrees below where the turn began.
            // MoveTowardsAngle changes it by at most turnSpeed degrees per second; with turnSpeed
            // 2 and a 0.02 s frame, that is 0.04 degrees per frame.
            if(currentAngle.y > rotationTarget.y)
            {
                currentAngle.y = Mathf.MoveTowardsAngle(currentAngle.y, rotationTarget.y, (turnSpeed) * Time.deltaTime);
                this.transform.eulerAngles = currentAngle;
            }
            else
            {
                // Whether the rolling model is active decides if the turn ends in ball-mode idle
                // or normal idle.
                if (rollingRobo.activeInHierarchy == true)
                {
                    robotState = "ball mode awaiting action";
                }
                else
                {
                    robotState = "awaiting action";
                }
                    
            }
        }

        if (robotState == "turning right")
        {
            if (currentAngle.y < rotationTarget.y)
            {
                currentAngle.y = Mathf.MoveTowardsAngle(currentAngle.y, rotationTarget.y, (turnSpeed) * Time.deltaTime);
                this.transform.eulerAngles = currentAngle;
            }
            else
            {
                if (rollingRobo.activeInHierarchy == true)
                {
                    robotState = "ball mode awaiting action";
                }
                else
                {
                    robotState = "awaiting action";
                }

            }
        }
    }

    /// <summary>
    /// This only sets the flag. The idle checks at the top of Update turn it into the stuck state.
    /// </summary>
    public void OnTriggerEnter(Collider col)
    {
        // Block nearby checks
        if (col.CompareTag("block"))
        {
            blockInFront = true;
        }
    }

    public void Reset()
    {
        this.StopCoroutine(MovingLoop(1));
        // Zeroing both makes a MovingLoop that is still running fail its while test on its next
        // step and end.
        moveCount = 0;
        moveTimer = 0;

        redActions.Clear();
        blueActions.Clear();
        greenActions.Clear();
        yellowActions.Clear();
        pinkActions.Clear();
        greyActions.Clear();
        actionQueue.Clear();

        this.transform.position = startPosition;
        this.transform.rotation = startRotation;

        // Only the standing model is shown again, whatever pose the robot was in.
        normalRobo.SetActive(true);
        grabLedgeRobo.SetActive(false);
        startClimbingRobo.SetActive(false);
        jumpingRobo.SetActive(false);
        curlingRobo.SetActive(false);
        unCurlingRobo.SetActive(false);
        rollingRobo.SetActive(false);
        endClimbingRobo.SetActive(false);

        // No state case in Update acts on this value, so the robot stays in place until BeginRun
        // sets the state to normal.
        robotState = "awaiting instruction";
        hudRef.Reset();
    }

    public void BeginRun()
    {
        gameRunning = true;
        robotState = "normal";
    }

    public void Uncurl()
    {
        
        // Outside ball mode there is nothing to uncurl, so the robot simply goes idle and the
        // action is used up.
        if (robotState == "rolling" || robotState == "ball mode" || robotState == "ball mode awaiting action")
        {
            robotState = "uncurl";
        }
        else
        {
            robotState = "awaiting action";
        }
        
    }

    public void OnTriggerExit(Collider col)
    {
        // Block nearby checks
        if (col.CompareTag("block"))
        {
            blockInFront = false;
            // After this change, the pad's landing check can return the robot to ball mode when it
            // touches a block.
            if (robotState == "falling")
            {
                robotState = "fallen through hole";
            }
        }
    }

    /// <summary>
    /// Toggles the same way as HudScript.UpdateText, which it calls first, so the HUD line and the
    /// stored list hold the same actions in the same order. Example: assigning Jump and then Left
    /// to red, and then Jump again, leaves red holding only Left.
    /// </summary>
    public void AssignAction(string action, string colour)
    {
        if(colour == "red")
        {
            hudRef.UpdateText(action, colour);
            if (!redActions.Contains(action))
            {
                redActions.Add(action);
            }
            else
            {
                redActions.Remove(action);
            }
            
        } else if(colour == "blue")
        {
            hudRef.UpdateText(action, colour);
            if (!blueActions.Contains(action))
            {
                blueActions.Add(action);
            }
            else
            {
                blueActions.Remove(action);
            }
            
        } else if (colour == "yellow")
        {
            hudRef.UpdateText(action, colour);
            if (!yellowActions.Contains(action))
            {
                yellowActions.Add(action);
            }
            else
            {
                yellowActions.Remove(action);
            }
            
        } else if (colour == "green")
        {
            hudRef.UpdateText(action, colour);
            if (!greenActions.Contains(action))
            {
                greenActions.Add(action);
            }
            else
            {
                greenActions.Remove(action);
            }
        } else if (colour == "grey")
        {
            hudRef.UpdateText(action, colour);
            if (!greyActions.Contains(action))
            {
                greyActions.Add(action);
            }
            else
            {
                greyActions.Remove(action);
            }
        } else if (colour == "pink")
        {
            hudRef.UpdateText(action, colour);
            if (!pinkActions.Contains(action))
            {
                pinkActions.Add(action);
            }
            else
            {
                pinkActions.Remove(action);
            }
        }
    }

    /// <summary>
    /// Appends rather than replaces, so actions from several tiles queue up one behind another. A
    /// hole matters only while the robot is curled or rolling. Victory sets a state that no case in
    /// Update acts on, so the robot stops walking.
    /// </summary>
    public void PerformActions(string colour)
    {

        if (colour == "red")
        {
            foreach (string temp in redActions)
            {
                actionQueue.Add(temp);
            }
        }
        else if (colour == "blue")
        {
            foreach (string temp in blueActions)
            {
                actionQueue.Add(temp);
            }
        }
        else if (colour == "yellow")
        {
            foreach (string temp in yellowActions)
            {
                actionQueue.Add(temp);
            }
        }
        else if (colour == "green")
        {
            foreach (string temp in greenActions)
            {
                actionQueue.Add(temp);
            }
        }
        else if (colour == "grey")
        {
            foreach (string temp in greyActions)
            {
                actionQueue.Add(temp);
            }
        }
        else if (colour == "pink")
        {
            foreach (string temp in pinkActions)
            {
                actionQueue.Add(temp);
            }
        }
        else if (colour == "hole")
        {
            if(robotState == "ball mode" || robotState == "rolling" || robotState == "ball mode awaiting action")
            {
                FallThroughHole();
            }
        }else if(colour == "victory")
        {
            robotState = "victory";
        }

    }

    // Action taking methods

    public void FallThroughHole()
    {
        robotState = "falling";
    }

    public void TurnLeft()
    {
        robotState = "turning left";
        // Records the current angles as the start of the turn. The turning-left case in Update
        // then rotates toward y minus 90.
        currentAngle = this.transform.eulerAngles;
        rotationTarget = new Vector3(currentAngle.x, currentAngle.y - 90, currentAngle.z);
    }

    public void TurnRight()
    {
        robotState = "turning right";
        currentAngle = this.transform.eulerAngles;
        rotationTarget = new Vector3(currentAngle.x, currentAngle.y + 90, currentAngle.z);
    }

    public void Jump()
    {
        if(blockInFront)
        {
            robotState = "awaiting action";
        }
        else
        {
            robotState = "jumping";
            normalRobo.SetActive(false);
            jumpingRobo.SetActive(true);
            jumpingRobo.GetComponent<Animator>().SetBool("active", true);
        }
        
    }

    public void Climb()
    {
        if (blockInFront)
        {
            robotState = "grab ledge";
            normalRobo.SetActive(false);
            
            grabLedgeRobo.SetActive(true);

            grabLedgeRobo.GetComponent<Animator>().SetBool("active", true);
            grabLedgeRobo.GetComponent<Animator>().Play("Climb Start", 0, 0f);
        }
        else
        {
            robotState = "awaiting action";
        }
    }

    public void Curl()
    {
        robotState = "curling";
        normalRobo.SetActive(false);
        curlingRobo.SetActive(true);
        curlingRobo.GetComponent<Animator>().SetBool("active", true);
    }

    /// <summary>
    /// Starts a walk of distance steps, each 0.025 units long; a distance of 40 covers one unit
    /// over 40 frames.
    /// </summary>
    public void MoveForward(float distance)
    {
        moveCount = 0;
        moveTimer = distance;
        this.StartCoroutine(MovingLoop(distance));
        
        // Called from the normal state, this gives moving. Called from ball mode, it gives
        // rolling, which its end case in Update turns back into ball-mode idle.
        if (robotState != "ball mode")
        {
            robotState = "moving";
        }
        else
        {
            robotState = "rolling";
        }
    }

    IEnumerator MovingLoop(float distance)
    {
        // Takes one fixed 0.025-unit step per frame, not scaled by frame time.
        while (moveCount < moveTimer)
        {
            this.transform.Translate(Vector3.forward * 0.025f);
            currPosition = this.transform.position;
            moveCount += 1;

            yield return null;
        }
        
    }
}
