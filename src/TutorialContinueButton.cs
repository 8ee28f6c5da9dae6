/*
 * Adds nothing to TutorialButton; the tutorial manager holds it as its continue button.
 */
using UnityEngine;

public class TutorialContinueButton : TutorialButton {
}
