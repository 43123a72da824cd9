/*
 * Tints a mesh through its renderer's material: Awake finds the MeshRenderer if none was assigned
 * and records the starting color, and UpdateAlpha changes only alpha while keeping the current
 * RGB.
 */
using UnityEngine;

public class MeshColorChange : MonoBehaviour {
	
	public Color defaultColor;
	public Color newColor;
	
	public MeshRenderer meshRenderer;
	
	void Awake () {
		
		if(meshRenderer == null)
		{
			meshRenderer = GetComponent<MeshRenderer>();
		}
		
		defaultColor = meshRenderer.material.color;
	}
	
	
	public void UpdateColor(Color _newColor){
		
		meshRenderer.material.color = _newColor;
	}
	
	public void UpdateAlpha(float _alpha){
		
		Color temp = meshRenderer.material.color;
		UpdateColor( new Color(temp.r,temp.g,temp.b, _alpha) );
	}

}
