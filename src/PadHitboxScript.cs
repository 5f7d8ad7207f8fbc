/*
 * Trigger on the robot's pad that turns touched tiles into robot commands. Entering a collider
 * tagged with a colour, hole or victory passes that tag to roboRef.PerformActions. Nothing is
 * passed while the robot is jumping.
 */
using UnityEngine;

public class PadHitboxScript : MonoBehaviour
{

    public RobotScript roboRef;

    //Start function for initializations
    void Start()
    {
    }

    //Update is called once per frame
    void Update()
    {
        
    }

    public void OnTriggerEnter(Collider col)
    {
        // Touching a block after falling through a hole puts the robot back into ball mode,
        // waiting for actions.
        if (roboRef.robotState == "fallen through hole" && col.CompareTag("block"))
        {
            roboRef.robotState = "ball mode awaiting action";
        }

        // Tiles touched while the jump animation plays queue nothing.
        if (roboRef.robotState != "jumping")
        {
            if (col.CompareTag("red"))
            {
                roboRef.PerformActions("red");
            }
            else if (col.CompareTag("blue"))
            {
                roboRef.PerformActions("blue");
            }
            else if (col.CompareTag("yellow"))
            {
                roboRef.PerformActions("yellow");
            }
            else if (col.CompareTag("grey"))
            {
                roboRef.PerformActions("grey");
            }
            else if (col.CompareTag("pink"))
            {
                roboRef.PerformActions("pink");
            }
            else if (col.CompareTag("green"))
            {
                roboRef.PerformActions("green");
            }
            else if (col.CompareTag("hole"))
            {
                roboRef.PerformActions("hole");
            }
            
            else if (col.CompareTag("victory"))
            {
                roboRef.PerformActions("victory");
            }
        }

    }

}
