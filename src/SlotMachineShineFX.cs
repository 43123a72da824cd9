/*
 * Spins a UI sprite around z at rotationSpeed degrees per second while visible, and hides it
 * otherwise.
 */
using UnityEngine;

public class SlotMachineShineFX : MonoBehaviour
{
	[SerializeField]
	private float rotationSpeed;

	[SerializeField]
	public bool visible = false;

	private float rotation = 0f;
	private UISprite sr;

	void Awake()
	{
		sr = GetComponent<UISprite>();
	}

	void Update()
	{
		sr.enabled = visible;

		if (visible)
		{
			rotation += Time.deltaTime * rotationSpeed;
			transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, rotation));
		}
		else
		{
			// Resetting while hidden makes the next visible spin start from zero rotation.
			rotation = 0;
		}
	}
}
