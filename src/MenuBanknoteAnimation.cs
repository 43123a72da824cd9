/*
 * Animates banknote sprites found among the children, one per ShowAnimation call. Start collects
 * and hides the sprites. Each call takes the next sprite in a rotating index and runs a coroutine
 * that moves it from start to end while fading it in and out. Overlapping calls therefore use
 * different sprites until the index wraps.
 */
using UnityEngine;
using System.Collections;

public class MenuBanknoteAnimation : MonoBehaviour
{
    private UISprite[] banknotes;
    private int currentBanknote;

    void Start()
    {
        this.banknotes = gameObject.GetComponentsInChildren<UISprite>();
        foreach(UISprite banknote in this.banknotes) {
            banknote.alpha = 0;
        }
    }

    public void ShowAnimation(Vector3 startPos, Vector3 endPos, float duration) {
        // currentBanknote starts at 0, so with three sprites successive calls use indices 1, 2, 0,
        // 1, and so on.
        if(this.currentBanknote < this.banknotes.Length-1) {
            this.currentBanknote++;
        } else {
            this.currentBanknote = 0;
        }
        StartCoroutine(this.CoroutineShowAnimation(this.currentBanknote, startPos, endPos, duration));
    }

    private IEnumerator CoroutineShowAnimation(int index, Vector3 startPos, Vector3 endPos, float duration) {
        UISprite sprite = this.banknotes[index];
        // For a duration of 1 s, the fade-in is set for 0.35 s and the fade-out starts at 0.3 s
        // and lasts 0.35 s. The sprite is invisible by about 0.65 s while its position tween runs
        // the full second.
        float fadeInDuration = duration * 0.35f;
        float fadeOutDelay = duration * 0.3f;
        float fadeOutDuration = duration * 0.35f;

        sprite.alpha = 0;
        sprite.gameObject.transform.localPosition = startPos;
        TweenAlpha.Begin (sprite.gameObject, fadeInDuration, 1f);
        TweenPosition.Begin (sprite.gameObject, duration, endPos);

        yield return new WaitForSeconds(fadeOutDelay);
        TweenAlpha.Begin (sprite.gameObject, fadeOutDuration, 0f);
    }
}
