/*
 * Eases a material's grayscale, contrast and brightness properties each frame. They move toward
 * the serialized targets while the material's _Active value is positive, and toward the neutral
 * values 0, 0 and 1 otherwise. ActivateShader and DeactivateShader only switch _Active; Update
 * handles the gradual change.
 */
using UnityEngine;
public class ShaderTest : MonoBehaviour
{
	[SerializeField]
	private Material renderMaterial;

	[SerializeField]
	private float value;
	[SerializeField]
	private float currentValue;

	[SerializeField]
	private float g = 0.161f;
	[SerializeField]
	private float c = 1.232f;
	[SerializeField]
	private float b = 0.75f;

	private float cg;
	private float cc;
	private float cb = 1.0f;
	private float shaderChangeSpeed = 2.0f;



	void Start()
	{
		// Starts inactive, so the eased values stay at neutral until ActivateShader is called.
		renderMaterial.SetFloat("_Active", 0.0f);
		currentValue = 0.0f;
	}

	void Update()
	{
		if (renderMaterial.GetFloat("_Active") > 0.0f)
		{
			// Lerp with a factor of deltaTime*2 closes a fixed share of the gap each frame; at 60
			// fps that is about 3.3%, giving an eased approach rather than a fixed duration.
			cg = Mathf.Lerp(cg, g, Time.deltaTime * shaderChangeSpeed);
			cc = Mathf.Lerp(cc, c, Time.deltaTime * shaderChangeSpeed);
			cb = Mathf.Lerp(cb, b, Time.deltaTime * shaderChangeSpeed);
		}
		else
		{
			cg = Mathf.Lerp(cg, 0.0f, Time.deltaTime * shaderChangeSpeed);
			cc = Mathf.Lerp(cc, 0.0f, Time.deltaTime * shaderChangeSpeed);
			cb = Mathf.Lerp(cb, 1.0f, Time.deltaTime * shaderChangeSpeed);
		}

		UpdateMaterialValue("_Grayscale", cg);
		UpdateMaterialValue("_Contrast", cc);
		UpdateMaterialValue("_Bright", cb);
	}

	void OnDestroy()
	{
		// Writes neutral values back into the material; UpdateMaterialValue skips this if the
		// component is disabled.
		UpdateMaterialValue("_Grayscale", 0.0f);
		UpdateMaterialValue("_Contrast", 0.0f);
		UpdateMaterialValue("_Bright", 1.0f);
		DeactivateShader();
	}

	public void ActivateShader()
	{
		UpdateMaterial(1.0f);
	}

	public void DeactivateShader()
	{
		UpdateMaterial(0.0f);
	}

	void UpdateMaterial(float _value)
	{
		// While the component is disabled, neither _Active nor the cached value changes.
		if (!enabled)
		{
			return;
		}
		renderMaterial.SetFloat("_Active", _value);
		value = _value;
	}

	void UpdateMaterialValue(string _name, float _value)
	{
		if (!enabled)
		{
			return;
		}
		renderMaterial.SetFloat(_name, _value);
	}
}
