/*
 * Assigns a language-specific sprite, looked up by id through the user profile's language sprite
 * handler. It targets either a SpriteRenderer or a UISprite, depending on isUnitySprite. OnEnable
 * reloads the sprite only when lastLocale differs from Locale.Default. SetVisibility stores a flag
 * and toggles the whole GameObject.
 */
using UnityEngine;
using galrerel;

public class SpriteLocalizationScript : MonoBehaviour {

	[SerializeField] private bool isUnitySprite = true;
	
	//only one of these will be stored:
	private SpriteRenderer	spriteRenderer;
	private UISprite		spriteUI;
	[SerializeField] private LanguageSpriteHandler.LanguageSpriteID id;
	
	private Locale 			lastLocale;
	private UITweener[] 	tweens;

	private bool			isVisible;
	private GameObject 		myGameObject;
	
	void Awake()
	{
		myGameObject = gameObject;
		if(isUnitySprite)
		{
			spriteRenderer 				= GetComponent<SpriteRenderer>();
			spriteRenderer.sprite 		= Singleton<UserProfile>.SharedInstance().languageSpriteHandler.GetSprite(id);
		}		
		else
		{
			spriteUI 					= GetComponent<UISprite>();
			Sprite sprite = Singleton<UserProfile>.SharedInstance().languageSpriteHandler.GetSprite(id);

			if(sprite != null)
			{
				// A UISprite is set by name, so only the looked-up sprite's name is used.
				spriteUI.spriteName = sprite.name;
			}
		}
		
		// Recording the locale here means OnEnable reloads only if lastLocale later differs from
		// Locale.Default.
		lastLocale					= Locale.Default;
	}
	
	void Start()
	{
		// Applies the stored flag. It stays false unless SetVisibility was called before Start,
		// and in that case the object deactivates itself.
		SetVisibility(isVisible);
	}
	
	void OnEnable()
	{
		if(lastLocale != Locale.Default)
		{
			if(isUnitySprite)
			{
				spriteRenderer.sprite	= Singleton<UserProfile>.SharedInstance().languageSpriteHandler.GetSprite(id);
			}
			else
			{
				spriteUI.spriteName	= Singleton<UserProfile>.SharedInstance().languageSpriteHandler.GetSprite(id).name;
			}
			lastLocale 			= Locale.Default;
		}
	}
	
	public void SetVisibility(bool visible)
	{
		isVisible = visible;
		
		if(myGameObject != null)
		{
			myGameObject.SetActive(isVisible);
		}
	}
	
	public bool GetVisibility()
	{
		return isVisible;
	}
	
}
