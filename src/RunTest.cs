/*
 * Test controller: WASD moves a CharacterController along the object's own axes, dragging with the
 * left mouse button rotates the object relative to its pose at the press, and Space adds a small
 * upward pitch.
 */
using DG.Tweening;
using UnityEngine;

public class RunTest : MonoBehaviour
{
    public CharacterController characterController;
    public float speed;

    Vector3 inputStart;
    Vector3 startRotation;
    Vector3 temp;
        
    
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.W))
        {
            // Keys combine; each one moves speed units per second, scaled by deltaTime.
            characterController.Move(transform.forward * Time.deltaTime * speed);
        }

        if (Input.GetKey(KeyCode.S))
        {
            characterController.Move(-transform.forward * Time.deltaTime * speed);
        }

        if (Input.GetKey(KeyCode.A))
        {
            characterController.Move(-transform.right * Time.deltaTime * speed);
        }

        if (Input.GetKey(KeyCode.D))
        {
            characterController.Move(transform.right * Time.deltaTime * speed);
        }

        if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            inputStart = Input.mousePosition;
            startRotation = transform.eulerAngles;
        }

        if (Input.GetKey(KeyCode.Mouse0))
        {
            // Half a degree per pixel of drag, e.g. 100 px right adds 50° of yaw and 100 px up
            // subtracts 50° of pitch.
            temp.x =  -(Input.mousePosition - inputStart).y/2f;
            temp.y = (Input.mousePosition - inputStart).x/2f;
            transform.eulerAngles = temp + startRotation;
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            Gun();
        }
    }

    void Gun()
    {
        // Each press pitches the object up 1.5° over 0.15 s; nothing here rotates it back.
        transform.DORotate(transform.eulerAngles + new Vector3(-1.5f,0,0), 0.15f);
    }
}
