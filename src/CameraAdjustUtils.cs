/*
 * Keeps a camera's viewport at a 16:9 aspect ratio on any screen by adding bars either above and
 * below or at the sides. Start waits frame by frame until BuildSettings.instance exists, then
 * calls Adjust once on the assigned camera. Adjust can also be called directly with any other
 * camera.
 */
using UnityEngine;
using System.Collections;

public class CameraAdjustUtils : MonoBehaviour 
{

	public Camera cameraObject;

	// Use this for initialization
	public IEnumerator Start () 
	{
		while (BuildSettings.instance==null) 
		{
			yield return null;
		}

		Adjust(cameraObject);
	}

	public void Adjust(Camera cam){

		if (cam==null) {

			LogManager.W ("The Camera Object is Null");

			return;
		}

		try{

			float standardRate = 16.0f/9.0f;

			float currentRate = (float)Screen.width/(float)Screen.height;

			// rate compares the screen's shape with 16:9, so a 4:3 screen gives 1.333 / 1.778 =
			// 0.75.
			float rate = currentRate / standardRate;
			
			// Narrower than 16:9: the camera keeps full width, its height shrinks to rate, and it
			// is centred vertically, so 0.75 leaves bars of 0.125 at the top and bottom.
			if(rate < 1.0f)
			{
				Rect rect = cam.rect;
				
				rect.width = 1.0f;
				
				rect.height = rate;
				
				rect.x = 0;
				
				rect.y = (1.0f - rate) / 2;
				
				cam.rect = rect;

				LogManager.D("Adjust Camera : "+this.gameObject.name+" , Camera Rect : "+cam.rect.ToString());

			}else{
				
				// Wider than 16:9: the width shrinks to 1/rate and is centred, so 21:9 gives rate
				// 1.3125, a width of about 0.762 and an x of about 0.119.
				float back = (1.0f / rate);
				
				Rect rect = cam.rect;
				
				rect.width = back;
				
				rect.height = 1.0f;
				
				rect.x = (1.0f - back) / 2;
				
				rect.y = 0;
				
				cam.rect = rect;

				LogManager.D("Adjust Camera : "+this.gameObject.name+" , Camera Rect : "+cam.rect.ToString());
			}

		}catch(System.Exception e){

			LogManager.E(this, e.ToString());
		}

	}
}
