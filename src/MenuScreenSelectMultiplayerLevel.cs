/*
 * Deactivates and destroys its own GameObject in Awake without calling base.Awake. Otherwise, the
 * forward handler copies the selected level and scenario from swapWidgetLevel into MPManager and
 * loads that level after locking input for half a second, and the back handler returns to the
 * multiplayer player screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using galrerel;

public class MenuScreenSelectMultiplayerLevel : MenuScreenBase
{
    private SwapWidgetLevel swapWidgetLevel;
    
	private bool internalTransitionFinished = true;	
	
	protected override void Awake()
	{
        // destroy this menu from the start, because we don't need it anymore
		gameObject.SetActive(false);
		GameObject.Destroy(gameObject);
	}
	
	protected override void Start()
	{
		base.Start();
	}
	
	/// <summary>
	/// Clears the input flag and blocks controller buttons for the same delay; the flag is set
	/// again once the delay has passed.
	/// </summary>
	private void BlockInputWithDelay( float delay )
	{
		internalTransitionFinished = false;
		StartCoroutine( CoroutineSetInternalTransitionFinished( delay ) );
		DFLControllerManager.SharedInstance().BlockControllerButtonsWithDuration( delay );
	}	
	
	private IEnumerator CoroutineSetInternalTransitionFinished( float delay )
	{
		yield return new WaitForSeconds( delay );
		internalTransitionFinished = true;
	}
	
	public override void OnEnterMenuScreen()
	{
		base.OnEnterMenuScreen();
	}
	
	public override void OnExitMenuScreen()
	{
		base.OnExitMenuScreen();
	}
	
	public void OnBroadcastMenuForwardClicked()
	{
		if ( !menuIsActive || !menuFadeInDone || !internalTransitionFinished )
			return;
		
		BlockInputWithDelay( 0.5f );
        MPManager instance = MPManager.SharedInstance();
        instance.selectedMPLevel = swapWidgetLevel.getSelectedLevel();
        instance.selectedMPScenario = swapWidgetLevel.GetSelectedScenario();
        LevelManager.SharedInstance().LoadMultiplayerLevel( instance.selectedMPLevel );
	}
	
	public void OnBroadcastMenuBackClicked()
	{
		if ( !menuIsActive || !menuFadeInDone || !internalTransitionFinished )
			return;
		
		menuManager.EnterMenuScreen( DFLMenuManager.MenuScreenID.SELECT_MULTIPLAYER_PLAYER );
	}
}
