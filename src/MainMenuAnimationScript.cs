/*
 * Cycles four menu images as a slideshow: every six seconds playAnimation hides all four, shows
 * the one currentImg points at, then advances currentImg.
 */
using UnityEngine;

public class MainMenuAnimationScript : MonoBehaviour {

	public GameObject img1;
	public GameObject img2;
	public GameObject img3;
	public GameObject img4;

	private int currentImg;
	
	void Start ()
	{
		Time.timeScale=1;

		currentImg = 1;

		// A zero delay shows the first image at once, and the string must match the method name
		// for InvokeRepeating to find it.
		InvokeRepeating ("playAnimation", 0, 6.0f);
	}

	void playAnimation()
	{
		HideAll ();

		if (currentImg == 1) 
		{
			img1.SetActive (true);
		} 
		else if (currentImg == 2) 
		{
			img2.SetActive (true);

		} 
		else if (currentImg == 3) 
		{
			img3.SetActive (true);

		} 
		else if (currentImg == 4) 
		{
			img4.SetActive (true);

		}

		currentImg++;

		// Wraps after the fourth image: 4 becomes 5, then resets to 1.
		if (currentImg > 4)
			currentImg = 1;
	}

	void HideAll()
	{
		img1.SetActive (false);
		img2.SetActive (false);
		img3.SetActive (false);
		img4.SetActive (false);
	}

}
