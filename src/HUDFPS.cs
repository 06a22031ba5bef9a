using UnityEngine;

public class HUDFPS : MonoBehaviour {
	
	// Attach this to an object to make a frames/second indicator.
	//
	// It calculates frames/second over each updateInterval,
	// so the display does not keep changing wildly.
	//
	// It is also fairly accurate at very low FPS counts (<10).
	// We do this not by simply counting frames per interval, but
	// by accumulating FPS for each frame. This way we end up with
	// correct overall FPS even if the interval renders something like
	// 5.5 frames.

	public  float updateInterval = 0.5f;
	
	private float accum   = 0; // FPS accumulated over the interval
	private int   frames  = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	public static string displayFPS;
	public static float FPS;

	void  Start (){
		timeleft = updateInterval;  
	}
	
	void  Update (){
		timeleft -= Time.deltaTime;
		// Adds this frame's rate scaled by timeScale, so a paused game (timeScale 0) accumulates
		// nothing. Example: at deltaTime 0.02 and timeScale 1 this adds 50.
		if(Time.deltaTime > 0)
			accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		// Interval ended - update display text and start new interval
		if( timeleft <= 0.0 )
		{
			// Average of the per-frame rates, e.g. 3 frames adding 150 give 50 FPS.
			FPS = accum / frames;

			displayFPS = System.String.Format("{0:F2} FPS",FPS);
			
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}

	void OnGUI() {
	}

}
