/*
 * Keeps a scenario object active only while the main camera is near this controller on x. Start
 * activates the scenario at once when startAwake is set, when the controller begins left of the
 * camera's x plus screenWidth/1.5, or when ignoreCamera is set; otherwise the scenario is hidden.
 * While ignoreCamera is off, FixedUpdate activates the scenario within 1.25 screen widths of the
 * camera and deactivates it beyond that. The isRunning flag means each transition starts or stops
 * the FishSituations child only once.
 */
using UnityEngine;

public class FishSituationController : MonoBehaviour
{
	[SerializeField]
	private bool startAwake;

	[SerializeField]
	private GameObject scenario;

	[SerializeField]
	private bool ignoreCamera;

	private bool isRunning;

	private float position_x;

	private float screenWidth;

	private void Start()
	{
		// The x position is cached here once, so moving the controller later does not change the
		// distance check.
		this.position_x = base.transform.position.x;
		this.screenWidth = ScreenInfo.screenWidth;
		// Widens the activation distance by 25%; for example, a screen width of 20 gives 25.
		this.screenWidth += this.screenWidth * 0.25f;
		if (base.transform.position.x < UnityEngine.Camera.main.transform.position.x + ScreenInfo.screenWidth / 1.5f)
		{
			this.startAwake = true;
		}
		if (!this.startAwake)
		{
			this.scenario.SetActive(false);
		}
		else
		{
			this.ActivateSzenario();
		}
		if (this.ignoreCamera)
		{
			this.ActivateSzenario();
		}
	}

	private void FixedUpdate()
	{
		if (!this.ignoreCamera)
		{
			float num = Mathf.Abs(UnityEngine.Camera.main.transform.position.x - this.position_x);
			if (num < this.screenWidth)
			{
				this.ActivateSzenario();
			}
			else
			{
				this.DeactivateSzenario();
			}
		}
	}

	private void ActivateSzenario()
	{
		if (!this.isRunning)
		{
			this.scenario.SetActive(true);
			// The FishSituations lookup comes after SetActive(true), because
			// GetComponentInChildren skips inactive objects by default. DeactivateSzenario looks
			// it up before hiding the scenario for the same reason.
			FishSituations componentInChildren = this.scenario.GetComponentInChildren<FishSituations>();
			if (componentInChildren != null)
			{
				componentInChildren.StartScenario();
				componentInChildren.ActivateFish();
			}
			this.isRunning = true;
		}
	}

	private void DeactivateSzenario()
	{
		if (this.isRunning)
		{
			FishSituations componentInChildren = this.scenario.GetComponentInChildren<FishSituations>();
			if (componentInChildren != null)
			{
				componentInChildren.DeactivateFish();
			}
			this.scenario.SetActive(false);
			this.isRunning = false;
		}
	}
}
