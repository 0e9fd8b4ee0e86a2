using UnityEngine;
using UnityEngine.UI;

public class ShowFps : MonoBehaviour
{
	public bool showFps=true;
	public float updateInterval = 0.5F;
	private float accum   = 0; // FPS accumulated over the interval
	private int frames  = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	public int FramesCount;
	public string fpsStr;
	public Text fpsText;
	void Start(){
		
		if(!showFps){
			gameObject.SetActive(false);
			return;
		}
		
		if(fpsText==null){
			enabled=false;
			gameObject.SetActive(false);
			return ;
		}
		
		if(fpsText!=null)
			fpsText.text=string.Empty;
		
		timeleft = updateInterval;
		// The FPS object survives scene loads, but only when it is actually displaying.
		DontDestroyOnLoad(transform.gameObject);
		
	}

	void  Update(){

		timeleft -= Time.deltaTime;
		// Averages the per-frame rates: frames of 0.02 s and 0.01 s give (50 + 100) / 2 = 75.
		accum += 1f / Time.unscaledDeltaTime;
		
		++frames;
		// Interval ended - update GUI text and start new interval
		if (timeleft <= 0.0) {
			// display two fractional digits (f2 format)
			fpsStr="FPS"+(accum/frames).ToString("f2"); 
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
		
		if(fpsText!=null)
			fpsText.text=fpsStr;
		
	}

}
