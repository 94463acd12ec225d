/*
 * A camera found lazily through a static accessor. It keeps its starting offset from a target and
 * follows it each frame, and it can render one frame on demand.
 */
using UnityEngine;

public class DeathCamera : MonoBehaviour {
    private static DeathCamera _instance;
    
    public static DeathCamera Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<DeathCamera>();
            }

            return _instance;
        }
    }

    public Transform target;
    public float aspect = 1.0f;

    Vector3 offset = Vector3.zero;

	// Use this for initialization
	void Start () {
        if(camera != null)
            camera.aspect = aspect;
        // target must be assigned before Start, since the offset is taken from it here.
        offset = transform.position - target.position;
	}

    void Update()
    {
        // Follows the target on x and z; y never drops below the offset's height.
        transform.position = new Vector3(target.position.x + offset.x, Mathf.Max(offset.y, target.position.y + offset.y), target.position.z + offset.z); 
    }

    public void TakeScreenshot()
    {
        Camera cam = GetComponent<Camera>();
        if(cam == null)
        {
            return;
        }
        // Render draws a single frame into the camera's current target on request.
        cam.Render();
    }
}
