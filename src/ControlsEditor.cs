/*
 * Lets the player move and resize an on-screen controls image. Position, scale and side live in
 * static fields, so every instance and any other reader share one value. Awake records the
 * starting position and base scale and picks a default scale from the screen's physical width.
 * Unity runs Awake before OnEnable, so OnEnable can apply the saved PlayerPrefs values over those
 * defaults using baseScale. OnDisable writes the values back. The resize handlers step the scale
 * and shift the position so the image's centre stays put; OnDrag follows the pointer and records
 * which half of the screen it is on.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlsEditor : MonoBehaviour {

    public static float posX, posY;
    public float largeScreenWidthInInches = 7.0f;
    public float largeScreenScaleFactor = 0.85f;
    public static float scale;

    /// <summary>
    /// Every scale is applied to this captured size rather than the current one, so repeated steps
    /// add up linearly instead of compounding.
    /// </summary>
    Vector3 baseScale;

	// Use this for initialization
	void Awake () {
        Image image = GetComponent<Image>();
        posX = image.rectTransform.anchoredPosition.x;
        posY = image.rectTransform.anchoredPosition.y;
        baseScale = transform.localScale;

        // Example: 2048 px at 264 dpi is about 7.76 inches, above the default 7, so the scale
        // starts at 0.85.
        float screenWidthInInches = Screen.width/Screen.dpi;
        RectTransform rt=GetComponent<RectTransform>();
        if(screenWidthInInches>largeScreenWidthInInches &&rt!=null)
        {
            scale=largeScreenScaleFactor;
        }
        else
        {
            scale=1.0f;
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnBigger()
    {
        Image image = GetComponent<Image>();
        Vector3[] corners = new Vector3[4];
        image.rectTransform.GetWorldCorners(corners);
        // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so corners 0 and 2
        // give the width and corners 0 and 1 give the height.
        float oldWidth = Mathf.Abs(corners[0].x - corners[2].x);
        float oldHeight = Mathf.Abs(corners[0].y - corners[1].y);

        // Grows in steps of 0.1 up to 1.5; from 1.45 the next step lands on 1.5.
        scale = Mathf.Min(scale + 0.1f, 1.5f);
        transform.localScale = new Vector3(baseScale.x * scale, baseScale.y * scale, baseScale.z * scale);

        image.rectTransform.GetWorldCorners(corners);
        float newWidth = Mathf.Abs(corners[0].x - corners[2].x);
        float newHeight = Mathf.Abs(corners[0].y - corners[1].y);

        // Shifting by half the size change keeps the centre fixed; growing from 100 to 110 wide
        // moves posX by -5.
        posX += (oldWidth - newWidth) / 2.0f;
        posY += (oldHeight - newHeight) / 2.0f;
        transform.position = new Vector3(posX, posY, 0.0f);
    }

    public void OnSmaller()
    {
        Image image = GetComponent<Image>();
        Vector3[] corners = new Vector3[4];
        image.rectTransform.GetWorldCorners(corners);
        float oldWidth = Mathf.Abs(corners[0].x - corners[2].x);
        float oldHeight = Mathf.Abs(corners[0].y - corners[1].y);

        // Shrinks in steps of 0.1 down to 0.5; with a smaller size the half-difference added below
        // is positive, so the position moves the other way.
        scale = Mathf.Max(scale - 0.1f, 0.5f);
        transform.localScale = new Vector3(baseScale.x * scale, baseScale.y * scale, baseScale.z * scale);

        image.rectTransform.GetWorldCorners(corners);
        float newWidth = Mathf.Abs(corners[0].x - corners[2].x);
        float newHeight = Mathf.Abs(corners[0].y - corners[1].y);

        posX += (oldWidth - newWidth) / 2.0f;
        posY += (oldHeight - newHeight) / 2.0f;
        transform.position = new Vector3(posX, posY, 0.0f);
    }

    public void OnDrag()
    {
        Image image = GetComponent<Image>();
        Vector3[] corners = new Vector3[4];
        image.rectTransform.GetWorldCorners(corners);
        float w = Mathf.Abs(corners[0].x - corners[2].x);
        float h = Mathf.Abs(corners[0].y - corners[1].y);

        // The pointer is clamped to the screen, then offset by half the image size. Example: on a
        // 1000-wide screen a pointer at 1200 clamps to 1000, and with w of 100 posX becomes 950.
        posX = Mathf.Max(0.0f, Mathf.Min(Screen.width, Input.mousePosition.x)) - w / 2.0f;
        posY = Mathf.Max(0.0f, Mathf.Min(Screen.height, Input.mousePosition.y)) - h / 2.0f;
        
        transform.position = new Vector3(posX, posY, 0.0f);
		// 1 when the pointer is in the left half of the screen, else 0; it is an int so
		// PlayerPrefs can store it.
		isOnLeft=Input.mousePosition.x/Screen.width<0.5?1:0;
    }

	public static int isOnLeft=1;

    void OnEnable()
    {
        // Each key is read only if it exists, so a missing key leaves the value set in Awake or by
        // an earlier instance.
        if(PlayerPrefs.HasKey("controlsPosWidth"))
            posX = PlayerPrefs.GetFloat("controlsPosWidth");

        if(PlayerPrefs.HasKey("controlsPosHeight"))
            posY = PlayerPrefs.GetFloat("controlsPosHeight");

        if(PlayerPrefs.HasKey("controlsScale"))
            scale=PlayerPrefs.GetFloat("controlsScale");
        
        if(PlayerPrefs.HasKey("isOnLeft"))
            isOnLeft=PlayerPrefs.GetInt("isOnLeft");

        transform.position = new Vector3(posX, posY, 0.0f);
        transform.localScale = new Vector3(baseScale.x * scale, baseScale.y * scale, baseScale.z * scale);
    }

    void OnDisable()
    {
        PlayerPrefs.SetFloat("controlsPosWidth", posX);
        PlayerPrefs.SetFloat("controlsPosHeight", posY);
        PlayerPrefs.SetFloat("controlsScale", scale);
		PlayerPrefs.SetInt("isOnLeft", isOnLeft);
    }
}
