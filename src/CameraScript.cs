/*
 * Moves the camera from mouse input each frame. The scroll wheel moves it along its own forward
 * axis. Holding only the right button turns it by the mouse motion. Holding the middle button, or
 * left and right together, pans it sideways and up or down. Update first samples the three buttons
 * into flags, and the later checks in the same frame read those flags.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour
{
    //Start function for initializations
    void Start()
    {
        
    }

    //Update is called once per frame
    void Update()
    {
        float scroll = Input.GetAxis("Mouse ScrollWheel");
        // The scroll value is not scaled by frame time, so with zoomSpeed 2 a scroll reading of
        // 0.1 moves the camera 0.2 units along its local z axis in a single frame.
        transform.Translate(0, 0, scroll * zoomSpeed, Space.Self);
        
        
        if(Input.GetMouseButton(0))
        {
            m1Held = true;
        }
        else
        {
            m1Held = false;
        }

        if (Input.GetMouseButton(1))
        {
            m2Held = true;
        }
        else
        {
            m2Held = false;
        }

        if (Input.GetMouseButton(2))
        {
            m3Held = true;
        }
        else
        {
            m3Held = false;
        }




       

        // Left plus right is taken by panning below, so turning needs the left button to be up.
        if (m2Held && !m1Held)
        {
            mRotationX = Input.GetAxis("Mouse X") * sensX * Time.deltaTime;
            mRotationY = Input.GetAxis("Mouse Y") * sensY * Time.deltaTime;

            // Each frame adds only that frame's mouse motion to the current angles, so the view
            // follows the mouse and stops with it.
            gameObject.transform.localEulerAngles = new Vector3(-mRotationY + transform.localEulerAngles.x, mRotationX +transform.localEulerAngles.y, 0);

        }



        if (m3Held || (m1Held && m2Held))
        {
            float Xaxismotion = Input.GetAxis("Mouse X");
            float Yaxismotion = Input.GetAxis("Mouse Y");




            // The camera moves opposite to the mouse, so the scene appears to follow the cursor
            // while dragging.
            transform.Translate(-Xaxismotion * scrollSpeed * Time.deltaTime, -Yaxismotion * scrollSpeed * Time.deltaTime, 0, Space.Self);

        }

    }

    // State variables
    private bool m1Held;
    private bool m2Held;
    private bool m3Held;

    private float currentX;
    private float currentY;

    private float mRotationX;
    private float mRotationY;

    private Vector3 lookVector;
    private Vector2 currentPos;
    private Vector2 currentMousePos;

    // Unity inspector editable variables
    public float sensX;
    public float sensY;
    public float minY;
    public float maxY;

    public float scrollSpeed;

    

    /// <summary>
    /// Set here rather than in the inspector, unlike sensX, sensY and scrollSpeed.
    /// </summary>
    float zoomSpeed = 2.0f;
}
