/*
 * On Awake, fetches the T_INFO_SUPPORT_EMAIL string from galrerel.Language and shows it on this
 * object's UILabel.
 */
using UnityEngine;

public class TestLocalization : MonoBehaviour 
{
	[SerializeField]
	private string text;
	
	private void Awake()
	{
		text = galrerel.Language.Get("T_INFO_SUPPORT_EMAIL");
		UILabel lb = GetComponent<UILabel>();
		lb.text = text;
	}
}
