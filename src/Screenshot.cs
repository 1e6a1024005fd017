/*
 * Renders the attached camera on demand into rt1 and rt2 in turn and reads one of them back as a
 * Texture2D. Start stores the instance in the static field that every static member goes through,
 * and switches the component and both cameras off, so Start must run before any static call. Take
 * enables the camera for one render, after which OnPostRender swaps its target and disables it
 * again. PatchWithScore makes the newer texture final, draws the UI camera onto it, and
 * lastCapture copies finalRT into capture.
 */
using UnityEngine;

public class Screenshot : MonoBehaviour
{
	static Screenshot This;
	
	public Material material;
	public Camera uiCamera;
	public RenderTexture rt1;
	public RenderTexture rt2;
	private Camera camera;
	private Texture2D capture;
	/// <summary>
	/// A time of -1 means that texture was never rendered; if either is unset, PatchWithScoreImpl
	/// keeps rt1 as the final texture.
	/// </summary>
	private float rt1Time = -1;
	private float rt2Time = -1;
	private bool waitForUi = false;
	private RenderTexture finalRT;
	
	// Use this for initialization
	void Start ()
	{
		This = this;
		
		camera = GetComponent<Camera>();
		camera.targetTexture = rt1;
		
		capture = new Texture2D(camera.targetTexture.width, camera.targetTexture.height, TextureFormat.RGB24,false);
		enabled = false;
		camera.enabled = false;
		uiCamera.enabled = false;
	}
	
	public static Texture2D lastCapture
	{
		get {
			RenderTexture previous = RenderTexture.active;
			RenderTexture.active = This.finalRT;
			This.capture.ReadPixels(new Rect(0,0,This.capture.width,This.capture.height), 0, 0);
			This.capture.Apply();
			
			RenderTexture.active = previous;
			return This.capture;
		}
	}
	
	public static void Take()
	{
		This.TakeImpl();
	}
	
	public void TakeImpl()
	{
		if (camera.targetTexture == rt1)
			rt1Time = Time.time;
		else
			rt2Time = Time.time;
		
		enabled = true;
		camera.enabled = true;
		
	}
	
	public static void PatchWithScore()
	{
		This.PatchWithScoreImpl();
	}
	
	public void PatchWithScoreImpl()
	{
		RenderTexture r1 = rt1, r2 = rt2;
			
		if (rt1Time >= 0 && rt2Time >= 0)
		{
			if (rt1Time>rt2Time)
			{
				r1 = rt1;
				r2 = rt2;
			}
			else
			{
				r1 = rt2;
				r2 = rt1;
			}
		}
		
		finalRT = r1;
		material.mainTexture = r1;
		camera.targetTexture = r2;
		uiCamera.targetTexture = r1;
		
		uiCamera.enabled = true;
		camera.enabled = true;
		waitForUi = true;
		
	}
	void OnPostRender()
	{
		if (waitForUi)
		{
			uiCamera.enabled = false;
			waitForUi = false;
		}
		else if ( camera.targetTexture == rt1)
			camera.targetTexture = rt2;
		else
			camera.targetTexture = rt1;
		
		// turn off the camera rendering
		camera.enabled = false;
		
	}
}
