/*
 * Defines a component whose Start and Update contain no code, so attaching it adds no behaviour.
 */
using UnityEngine;

public class ParentFolderToDelete3 : MonoBehaviour
{
	void Start()
	{
	
	}

	void Update()
	{
	
	}
}
