/*
 * Each LateUpdate, fits this camera's viewport to the screen area between two transforms as seen
 * by sourceCamera, and disables the camera while topLeft is inactive.
 */
using UnityEngine;


[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[RequireComponent(typeof(Camera))]
public class UIViewport : MonoBehaviour {
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;
	

	Camera mCam;

	void Start () {
		mCam = GetComponent<Camera>();
		if (sourceCamera == null) sourceCamera = Camera.main;
	}
 
	void LateUpdate ()
    {
		if (topLeft != null && bottomRight != null)
        {
            if (topLeft.gameObject.activeInHierarchy)
            {
                Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
				Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

                // Viewport rects run 0–1 from the bottom-left, so bottomRight gives the bottom
                // edge: tl (100,400), br (300,200) on 800×600 gives x 0.125, y 0.333, width 0.25,
                // height 0.333.
                Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height,
                    (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);

				// The size shrinks with the rect's height, so fullSize holds when the rect spans
				// the whole screen height.
				float s = fullSize * rect.height;
			
			    if (rect != mCam.rect) mCam.rect = rect;
                if (mCam.orthographicSize != s) mCam.orthographicSize = s;
                mCam.enabled = true;
            }
            else
                mCam.enabled = false;
		}
	}
}
