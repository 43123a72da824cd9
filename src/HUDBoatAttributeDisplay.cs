using UnityEngine;

/// <summary>
/// Shows its children while a boat skill is active (invincibility, enrage, auto repair).
/// </summary>
public class HUDBoatAttributeDisplay : MonoBehaviour
{
	public bool boatAttributeIsActive;

	/// <summary>
	/// Seconds the display stays on before it turns itself off; -1 keeps it on until
	/// boatAttributeIsActive is cleared.
	/// </summary>
	public float visualizeTimer = -1f;

	void Update()
	{
		if (boatAttributeIsActive && visualizeTimer > 0f)
		{
			visualizeTimer -= Time.deltaTime;
			if (visualizeTimer <= 0f)
			{
				visualizeTimer = -1f;
				boatAttributeIsActive = false;
			}
		}

		for (int i = 0; i < transform.childCount; i++)
		{
			GameObject child = transform.GetChild(i).gameObject;
			if (child.activeSelf != boatAttributeIsActive)
			{
				child.SetActive(boatAttributeIsActive);
			}
		}
	}
}
