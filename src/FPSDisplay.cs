/*
 * Every 0.3 seconds it writes the rate of the current frame alone, not an average. For example, a
 * deltaTime of 0.02 gives 50.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
	private float updateInterval = .3f;
	private float counter;
	void Update ()
	{
		// Check if it's time we update our FPS display
		counter += Time.deltaTime;
		if (counter <= updateInterval)
			return;
		
		// Display the FPS rounded to a whole number
		guiText.text = (1 / Time.deltaTime).ToString("#");
		counter = 0;
	}
}
