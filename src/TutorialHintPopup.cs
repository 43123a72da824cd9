/*
 * A TutorialHint subtype whose Start and Update methods are empty.
 */
using UnityEngine;

public class TutorialHintPopup : TutorialHint {

    void Start() {
    }
    
    void Update() {
    }
}
