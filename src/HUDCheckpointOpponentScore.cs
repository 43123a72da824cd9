/*
 * Shows the current league opponent's icon and level score on a panel that tweens in, and tweens
 * it back out ten seconds after a hide request. The isVisible flag stays set until that delay has
 * passed, so show calls made in the meantime do nothing. A tutorial arrow is shown alongside the
 * panel until its hint is finished.
 */
using UnityEngine;
using System.Collections;

public class HUDCheckpointOpponentScore : MonoBehaviour {

	[SerializeField] private UILabel name;
	[SerializeField] private UILabel score;
	[SerializeField] private UISprite opponentSprite;
	
	[SerializeField] private UIPlayTween tween;
	
	private GameObject childGo;
	private bool isVisible;
	
	void Awake() {
		childGo = transform.GetChild(0).gameObject;
	}
	
	public void ShowOpponentScore() {
		if(isVisible) {
			return;
		}
		
		LeagueManager leagueManager = Singleton<LeagueManager>.SharedInstance(); 
		childGo.SetActive(true);
		PlayerConfig opponentConfig = leagueManager.GetCurrentNPCOpponent( leagueManager.GetSelectedCup() ) ;
		score.text = leagueManager.GetOpLevelScoreCurrent().ToString();
		opponentSprite.spriteName = opponentConfig.GetPlayerIcon();
		
		tween.playDirection = AnimationOrTween.Direction.Forward;
		tween.Play(true);
		isVisible = true;
		
		// HintArrow
		if(!TutorialHint.GetIsFinished(TutorialHint.HintID.ARROW_OPPONENTSCORE)) {
			TutorialHintArrow tutHintArrow = CalriVel.GetChildByName(gameObject, "TutorialHintArrowOpScoreDisplay").GetComponent<TutorialHintArrow>();
			tutHintArrow.SetVisible(tutHintArrow.visibleDuration);
		}
	}
	
	public void HideOpponentScore() {
		StartCoroutine("CoroutineMoveOutScore");
	}
	
	private IEnumerator CoroutineMoveOutScore() {
		// The panel stays up for ten seconds after HideOpponentScore before the tween is reversed.
		yield return new WaitForSeconds(10);
		tween.playDirection = AnimationOrTween.Direction.Reverse;
		tween.Play(true);
		isVisible = false;
	}
}
