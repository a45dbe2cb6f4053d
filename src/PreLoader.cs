/*
 * Shows a full-screen banner for bannerTime seconds, then loads scene 1.
 */
using UnityEngine;

public class PreLoader : MonoBehaviour 
{
	private float timer;
	public GUITexture banner;
	public float bannerTime = 2.0f;
	
	void Awake()
	{
		// Stretches the banner one pixel past each screen edge.
		banner.pixelInset = new Rect(-1,-1,Screen.width+2,Screen.height+2);
		timer = 0.0f;
	}

	void Update () 
	{
		timer += Time.deltaTime;

		if(timer > bannerTime)
		{
			Application.LoadLevel(1);
		}
	}
}
