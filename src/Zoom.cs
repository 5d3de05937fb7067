/*
 * A single shared instance zooms the main camera in for a while and snaps it back after a delay,
 * using the default size read once in Awake.
 */
using UnityEngine;
using DG.Tweening;

public class Zoom : MonoBehaviour
{
	public static Zoom instance;
	private float defaultSize;
	private float targetSize;
	
	void Awake()
	{
		if( instance == null )
			instance = this;
		else if( instance != this )
			Destroy( gameObject );
			
		defaultSize = Camera.main.orthographicSize;
	}
	
	public void ZoomTo( float zoomScale, float duration, float resetDelay )
	{
		// With a default size of 10 and a zoomScale of 2, the size becomes 5 and the camera
		// object's scale becomes 0.5.
		targetSize = defaultSize / zoomScale;
		Camera.main.DOOrthoSize( targetSize, duration );
		Camera.main.gameObject.transform.DOScale( new Vector3( 1 / zoomScale, 1 / zoomScale, 1 ),  duration );
		// A zero-distance move serves only as a timer that calls Reset after resetDelay.
		iTween.MoveBy( gameObject, iTween.Hash( "x", 0, "time", resetDelay, "oncomplete", "Reset") );
	}
	
	public void Reset()
	{
		Camera.main.DOOrthoSize( defaultSize, 0.02f );
		Camera.main.gameObject.transform.DOScale( new Vector3( 1, 1, 1 ),  0.02f );
	}
}
