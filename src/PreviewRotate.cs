using UnityEngine;

public class PreviewRotate : MonoBehaviour
{
    public Vector3 speed;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Speed is degrees per frame, so the spin rate follows frame rate.
        transform.Rotate(speed);
    }
}
