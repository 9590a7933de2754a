using UnityEngine;

public class SceneFadeInOut : MonoBehaviour {
	
	public float fadeSpeed = 1.5f;			// Speed that the screen fades to and from black.

	private static bool fadeIn = false;
	private static bool fadeOut = false;
	
	
	private static GUITexture fadeTexture;					// Texture that will overlay the screen. This can be a black image or a loading graphic.

	void Awake(){
		fadeTexture = GetComponent<GUITexture>();
		fadeTexture.pixelInset = new Rect(0,0, Screen.width, Screen.height);
	}
	
	void Update () 
	{
		
		if(fadeIn)
		{
			FadingIn();
		}
		
		if(fadeOut){
			FadingOut();
		}
	}

	public static void FadeIn ()
	{
		fadeIn = true;
		fadeTexture.enabled = true;
		fadeTexture.color = Color.black;
	}

	public static void FadeOut(){
		fadeOut = true;
		fadeTexture.enabled = true;
		fadeTexture.color = Color.clear;
	}
	
	void FadeToClear ()
	{
		// Lerp the colour of the texture between itself and transparent.
		fadeTexture.color = Color.Lerp(fadeTexture.color, Color.clear, fadeSpeed * Time.deltaTime);
	}
	
	
	void FadeToBlack ()
	{
		// Lerp the colour of the texture between itself and black.
		fadeTexture.color = Color.Lerp(fadeTexture.color, Color.black, fadeSpeed * Time.deltaTime);
	}

	/// <summary>
	/// 淡入
	/// </summary>
	void FadingIn(){
		FadeToClear();
		
		// If the screen is almost clear...
		if(fadeTexture.color.a <= 0.05f)
		{
			// ... set the colour to clear and disable the GUITexture.
			fadeTexture.color = Color.clear;
			fadeTexture.enabled = false;
			
			// The scene is no longer starting.
			fadeIn = false;
		}
	}
	
	/// <summary>
	/// 淡出
	/// </summary>
	public void FadingOut(){
		FadeToBlack();
		
		// If the screen is almost black...
		if(fadeTexture.color.a >= 0.95f)
		{
			// ... set the colour to black and disable the GUITexture.
			fadeTexture.color = Color.black;
			fadeTexture.enabled = false;
			fadeOut = false;
		}
	}

}
