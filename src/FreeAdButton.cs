/*
 * Runs a periodic light sweep across a button. After an idle count, the highlight is placed at the
 * background's x and then slides right by one fortieth of the background's x scale per frame. It
 * fades in over the first quarter and out over the last quarter, using both x scale and alpha.
 * When the sweep passes the full width it hides, and it restarts only once the hover callbacks
 * report the pointer is no longer over the button.
 */
using UnityEngine;

public class FreeAdButton : MonoBehaviourEx {


	public UISprite backgroundSprite;
	public UISprite textHighlightSprite;
	public GameObject textHighlight;
	
	private Vector3 tempVec3;
	private Color tempColor;
	
	private bool isHover;
	private const int ANIMATION_FRAME = 40;
	private const int ANIMATION_INTERVAL = 100;
	private bool isAnimationStart;
	private int timer;
	private float speed;
	private float length;
	
	private void Awake()
	{
		tempVec3 = new Vector3();
		tempColor = new Color();
		tempColor = Color.white;
		isHover = false;
		isAnimationStart = false;
		// Starting at 50 makes the first sweep wait about half as long as later ones, which
		// restart from 0.
		timer = 50;
		length = 0;
	}
	
	private void Start()
	{
		textHighlight.SetActive(false);
	}
	
	private void Update()
	{	
		if(timer <= ANIMATION_INTERVAL){
			
			timer++;
			return;
		}
		if(!isAnimationStart){
			
			isAnimationStart = true;
			textHighlight.SetActive(true);
			tempVec3 = Vector3.zero;
			
			tempVec3.x = backgroundSprite.transform.localPosition.x;
			textHighlight.transform.localPosition = tempVec3;
			tempVec3 = Vector3.one;
			tempVec3.x = 0;
			textHighlight.transform.localScale = tempVec3;
			textHighlightSprite.color = Color.white;
			
			// A background x scale of 200 gives speed 5, so a sweep lasts about 40 frames.
			speed = backgroundSprite.transform.localScale.x / ANIMATION_FRAME;
		
			return;
		}

		tempVec3 = textHighlight.transform.localPosition;
		tempVec3.x += speed;
		textHighlight.transform.localPosition = tempVec3;
		
		length += speed;
		
		
		float fadeWidth = backgroundSprite.transform.localScale.x * 0.25f;
		float startTimeX = fadeWidth;
		float endTimeX = backgroundSprite.transform.localScale.x - fadeWidth;
		
		tempVec3 = Vector3.one;
		
		textHighlight.transform.localScale = tempVec3;
		
		
		if(length > backgroundSprite.transform.localScale.x){
			if(NGUITools.GetActive(textHighlight)){
				textHighlight.SetActive(false);
			}
			if(!isHover){
				timer = 0;
				length = 0;
				isAnimationStart = false;
			}
			return;
		}
		
		if(length < startTimeX){
			
			
			// Ramps from 0 to 1 across the fade band: with width 200, fadeWidth is 50 and length
			// 25 gives 0.5. The mirrored branch below gives 0.5 at length 175.
			float opacity = 1 / fadeWidth * length;
			
			
			tempVec3 = textHighlight.transform.localScale;
			tempVec3.x = opacity;
			textHighlight.transform.localScale = tempVec3;
			
			tempColor = Color.white;
			tempColor.a = opacity;
			textHighlightSprite.color = tempColor;
		}else if(length > endTimeX){
			
			float opacity = 1 / fadeWidth * (backgroundSprite.transform.localScale.x - length);
			
			
			tempVec3 = textHighlight.transform.localScale;
			tempVec3.x = opacity;
			textHighlight.transform.localScale = tempVec3;
			
			tempColor = Color.white;
			tempColor.a = opacity;
			textHighlightSprite.color = tempColor;
		}else{
			textHighlightSprite.color = Color.white;
		}
	}
	
	private void onFreeAdButtonHover()
	{
		isHover = true;
	}
	
	private void onFreeAdButtonHoverOut()
	{
		isHover = false;
	}
}
