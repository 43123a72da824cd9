/*
 * Acts as one key on the name-entry popup. Awake hooks the Button child's click, and Init supplies
 * the popup and the character shown. A click passes the label's current text to the popup, so Init
 * must run before any click.
 */
using UnityEngine;

public class MenuCharacterInputItem : MonoBehaviour {

	UILabel labelCharacter;
    private ChangePlayernamePopup cpnp;

	void Awake()
	{
		GameObject lb = CalriVel.GetChildByName(gameObject, "Button");
		UIEventListener.Get(lb).onClick += this.OnClickCharacter;

		this.labelCharacter = CalriVel.GetChildByName(gameObject, "LabelCharacter").GetComponent<UILabel>();
	}
	public void Init(ChangePlayernamePopup cpnp, string character)
	{
        this.cpnp = cpnp;
        this.labelCharacter.text = character;
	}

    public void OnClickCharacter(GameObject go)
    {
        cpnp.OnClickConfirmSelection_Touch(this.labelCharacter.text);
	}
	
	public string GetCharacter() 
	{
		return this.labelCharacter.text;
	}
}
