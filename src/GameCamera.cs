/*
 * Plays a death effect on an orthographic camera, triggered through a static entry point that
 * reaches the instance registered in Awake. The first trigger shrinks the target size and points
 * CameraFollow at the player; Update then eases the size toward that target and, if shaking was
 * requested, nudges the camera with decaying Perlin noise.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour
{

    private const float zoomSpeed = 1;
    private const float zoomedOrthoFactor = 0.8f;

    private const float shakeSpeedX = 8;
    private const float shakeSpeedY = 8;
    private const float shakeDistDecay = 0.05f;
    private float shakeDistX = 0.1f;
    private float shakeDistY = 0.1f;

    private static GameCamera gameCamera;
    private bool isDoingDeathEffect;
    private bool isShaking;
    private float targetOrthoSize;

    public static void DoDeathEffect(bool shake = true)
    {
        if(gameCamera != null)
        {
            gameCamera.doDeathEffect(shake);
        }
    }

    void doDeathEffect(bool shake)
    {
        // The OR means a later call can switch shaking on but never off.
        isShaking |= shake;

        if(isDoingDeathEffect)
        {
            return;
        }

        // The guard above makes this run once, so a size of 5 gets a target of 4 however often the
        // effect is triggered.
        targetOrthoSize *= zoomedOrthoFactor;
        CameraFollow.TargetPlayer();

        isDoingDeathEffect = true;
    }

    // Use this for initialization
    void Awake()
    {
        gameCamera = this;
        targetOrthoSize = camera.orthographicSize;
    }

    // Update is called once per frame
    void Update()
    {
        if(!isDoingDeathEffect)
        {
            return;
        }

        camera.orthographicSize = Mathf.MoveTowards(camera.orthographicSize, targetOrthoSize, zoomSpeed * Time.deltaTime);

        if(isShaking)
        {
            // PerlinNoise yields roughly 0 to 1, so subtracting 0.5 centres the offset on zero; at
            // a shakeDistX of 0.1 each frame moves the camera at most about 0.05. Offsets are
            // added to the position, so they build up from frame to frame.
            transform.position += transform.right * (Mathf.PerlinNoise(Time.time * shakeSpeedX, 0) - 0.5f) * shakeDistX;
            transform.position += transform.up * (Mathf.PerlinNoise(Time.time * shakeSpeedY, 1) - 0.5f) * shakeDistY;

            // Decaying at 0.05 per second, 0.1 reaches zero after 2 seconds; from then on shaking
            // adds nothing.
            shakeDistX = Mathf.MoveTowards(shakeDistX, 0, Time.deltaTime * shakeDistDecay);
            shakeDistY = Mathf.MoveTowards(shakeDistY, 0, Time.deltaTime * shakeDistDecay);
        }
    }
}
