using UnityEngine;

/// <summary>
/// Empty behaviour with no Start or Update work.
/// </summary>
public class ToDelete43 : MonoBehaviour
{
	void Start()
	{
	
	}

	void Update()
	{
	
	}
}
