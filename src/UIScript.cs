/*
 * Handles the on-screen buttons used to program the robot before a run and then start or reset it.
 * The brain button opens or closes six colour buttons. A colour button opens a radial menu of six
 * actions at its own position. Picking an action passes the action name and the active colour to
 * the robot's AssignAction. Start hides the programming buttons and calls BeginRun; Reset brings
 * them back and calls the robot's Reset. The brainOpen, radialIsOpen and activeButton fields
 * record which menus are showing between clicks.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIScript : MonoBehaviour
{
    //Start function for initializations
    void Start()
    {
        // The reset control stays hidden until a run starts.
        resetButton.SetActive(false);
        resetText.enabled = false;
    }

    //Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Toggles the brain menu by setting the open bool on each colour button's animator. Closing
    /// the brain menu also closes the radial menu, so no action menu stays open without its colour
    /// buttons.
    /// </summary>
    public void BrainOpen()
    {
        if (brainOpen == true)
        {
            buttonAnim.SetBool("BrainClicked", false);
            redButton.GetComponent<Animator>().SetBool("open", false);
            blueButton.GetComponent<Animator>().SetBool("open", false);
            greyButton.GetComponent<Animator>().SetBool("open", false);
            greenButton.GetComponent<Animator>().SetBool("open", false);
            pinkButton.GetComponent<Animator>().SetBool("open", false);
            yellowButton.GetComponent<Animator>().SetBool("open", false);
            brainOpen = false;
            if (radialIsOpen)
            {
                RadialClose();
            }


        }
        else if (brainOpen != true)
        {
            buttonAnim.SetBool("BrainClicked", true);
            redButton.GetComponent<Animator>().SetBool("open", true);
            blueButton.GetComponent<Animator>().SetBool("open", true);
            greyButton.GetComponent<Animator>().SetBool("open", true);
            greenButton.GetComponent<Animator>().SetBool("open", true);
            yellowButton.GetComponent<Animator>().SetBool("open", true);
            pinkButton.GetComponent<Animator>().SetBool("open", true);
            brainOpen = true;
        }

    }

    /// <summary>
    /// Does nothing once a run has started. It hides the start and brain buttons, shows reset,
    /// starts the robot and closes both menus, all in this one call.
    /// </summary>
    public void StartButton()
    {
        if (!gameRunning)
        {
            startButton.GetComponent<Image>().enabled = false;
            startText.enabled = false;
            // Disabling both the Image and the Button hides the button and stops it from taking
            // further clicks.
            startButton.enabled = false;

            roboRef.BeginRun();

            brainButton.GetComponent<Image>().enabled = false;
            brainButton.enabled = false;

            gameRunning = true;

            resetButton.SetActive(true);
            resetText.enabled = true;

            redButton.GetComponent<Animator>().SetBool("open", false);
            blueButton.GetComponent<Animator>().SetBool("open", false);
            greyButton.GetComponent<Animator>().SetBool("open", false);
            greenButton.GetComponent<Animator>().SetBool("open", false);
            pinkButton.GetComponent<Animator>().SetBool("open", false);
            yellowButton.GetComponent<Animator>().SetBool("open", false);
            buttonAnim.SetBool("BrainClicked", false);
            // Cleared here so that after a reset, the next brain click opens the menu instead of
            // closing it.
            brainOpen = false;

            if (radialIsOpen)
            {
                RadialClose();
            }
        }
    }

    /// <summary>
    /// Acts only during a run. It restores the start and brain buttons, and roboRef.Reset clears
    /// the assigned actions and the HUD text.
    /// </summary>
    public void Reset()
    {
        if (gameRunning)
        {
            startButton.GetComponent<Image>().enabled = true;
            startText.enabled = true;
            startButton.enabled = true;

            brainButton.GetComponent<Image>().enabled = true;
            brainButton.enabled = true;

            resetButton.SetActive(false);
            gameRunning = false;
            roboRef.Reset();
        }
    }

    // Brain Button assignments
    public void RedButton()
    {
        // Three cases. If the radial menu is closed, it opens at this button. If it is open for
        // this colour, it closes. If it is open for another colour, it moves here and plays its
        // opening animation again. activeButton is set to this colour in every case, including
        // when the menu closes.
        if (radialIsOpen==false)
        {
            RadialOpen(redButton.transform.localPosition);
        }else if(activeButton == "red")
        {
            RadialClose();
        }
        else 
        {
            RadialOpenAtNewPosition(redButton.transform.localPosition);
            
        }
        activeButton = "red";
    }

    public void BlueButton()
    {
        // Same three cases as RedButton, for blue.
        if (radialIsOpen == false)
        {
            RadialOpen(blueButton.transform.localPosition);
        }
        else if (activeButton == "blue")
        {
            RadialClose();
        }
        else
        {
            RadialOpenAtNewPosition(blueButton.transform.localPosition);  
        }
        activeButton = "blue";
    }

    public void GreenButton()
    {
        // Same three cases as RedButton, for green.
        if (radialIsOpen == false)
        {
            RadialOpen(greenButton.transform.localPosition);
        }
        else if (activeButton == "green")
        {
            RadialClose();
        }
        else
        {
            RadialOpenAtNewPosition(greenButton.transform.localPosition);
        }
        activeButton = "green";
    }

    public void YellowButton()
    {
        // Same three cases as RedButton, for yellow.
        if (radialIsOpen == false)
        {
            RadialOpen(yellowButton.transform.localPosition);
        }
        else if (activeButton == "yellow")
        {
            RadialClose();
        }
        else
        {
            RadialOpenAtNewPosition(yellowButton.transform.localPosition);
        }
        activeButton = "yellow";
    }

    public void GreyButton()
    {
        // Same three cases as RedButton, for grey.
        if (radialIsOpen == false)
        {
            RadialOpen(greyButton.transform.localPosition);
        }
        else if (activeButton == "grey")
        {
            RadialClose();
        }
        else
        {
            RadialOpenAtNewPosition(greyButton.transform.localPosition);
        }

        activeButton = "grey";
    }

    public void PinkButton()
    {
        // Same three cases as RedButton, for pink.
        if (radialIsOpen == false)
        {
            RadialOpen(pinkButton.transform.localPosition);
        }
        else if (activeButton == "pink")
        {
            RadialClose();
        }
        else
        {
            RadialOpenAtNewPosition(pinkButton.transform.localPosition);
        }
        activeButton = "pink";
    }

    // Radial Button assignments
    public void ClimbButton()
    {
        // Action buttons act only while the radial menu is open, so activeButton names the colour
        // the menu was opened for. The trailing space is part of the action string that
        // RobotScript matches against.
        if (radialIsOpen)
        {
            
            roboRef.AssignAction("Climb ", activeButton);
        }
    }

    public void LeftButton()
    {
        if (radialIsOpen)
        {
            // Same guard as ClimbButton, for Left.
            roboRef.AssignAction("Left ", activeButton);
        }
    }

    public void RightButton()
    {
        if (radialIsOpen)
        {
            roboRef.AssignAction("Right ", activeButton);
        }
    }

    public void JumpButton()
    {
        if (radialIsOpen)
        {
            roboRef.AssignAction("Jump ", activeButton);
        }
    }

    public void CurlButton()
    {
        if (radialIsOpen)
        {
            roboRef.AssignAction("Curl ", activeButton);
        }
    }

    public void UncurlButton()
    {
        if (radialIsOpen)
        {
            roboRef.AssignAction("Uncurl ", activeButton);
        }
    }

    // Radial Buttons handling
   public void RadialOpen(Vector3 position)
    {
        // Moves the menu onto the chosen colour button before setting each action button's open
        // animator bool.
        radialMenu.transform.localPosition = position;
        climbButton.GetComponent<Animator>().SetBool("open", true);
        jumpButton.GetComponent<Animator>().SetBool("open", true);
        curlButton.GetComponent<Animator>().SetBool("open", true);
        uncurlButton.GetComponent<Animator>().SetBool("open", true);
        leftButton.GetComponent<Animator>().SetBool("open", true);
        rightButton.GetComponent<Animator>().SetBool("open", true);
        radialIsOpen = true;
    }

    public void RadialClose()
    {
        climbButton.GetComponent<Animator>().SetBool("open", false);
        jumpButton.GetComponent<Animator>().SetBool("open", false);
        curlButton.GetComponent<Animator>().SetBool("open", false);
        uncurlButton.GetComponent<Animator>().SetBool("open", false);
        leftButton.GetComponent<Animator>().SetBool("open", false);
        rightButton.GetComponent<Animator>().SetBool("open", false);
        radialIsOpen = false;
    }

    /// <summary>
    /// Used when the menu is already open. The open bools are already true, so setting them again
    /// would change nothing; instead each animator is restarted at the beginning of its Open state
    /// so the animation plays again at the new position.
    /// </summary>
    public void RadialOpenAtNewPosition(Vector3 position)
    {
        radialMenu.transform.localPosition = position;

        climbButton.GetComponent<Animator>().Play("Open", 0, 0f);
        curlButton.GetComponent<Animator>().Play("Open", 0, 0f);
        jumpButton.GetComponent<Animator>().Play("Open", 0, 0f);
        uncurlButton.GetComponent<Animator>().Play("Open", 0, 0f);
        leftButton.GetComponent<Animator>().Play("Open", 0, 0f);
        rightButton.GetComponent<Animator>().Play("Open", 0, 0f);
        radialIsOpen = true;
    }

    // Component Variables
    public Animator buttonAnim;
    public Button brainButton;
    public GameObject radialMenu;
    public RobotScript roboRef;
    public Button startButton;
    public Text startText;
    public GameObject resetButton;
    public Text resetText;

    public GameObject blueButton;
    public GameObject redButton;
    public GameObject greenButton;
    public GameObject yellowButton;
    public GameObject greyButton;
    public GameObject pinkButton;

    public GameObject climbButton;
    public GameObject leftButton;
    public GameObject rightButton;
    public GameObject jumpButton;
    public GameObject curlButton;
    public GameObject uncurlButton;

    // State Variables
    public bool gameRunning = false;
    /// <summary>
    /// Colour name passed to AssignAction. It must equal one of the colour strings that RobotScript
    /// compares against, or the action is ignored.
    /// </summary>
    public string activeButton;
    private bool buttonClicked = false;
    private bool brainOpen = false;
    /// <summary>
    /// Set by RadialOpen and RadialOpenAtNewPosition and cleared by RadialClose. It guards every
    /// action button.
    /// </summary>
    private bool radialIsOpen = false;
}
