/*
 * Adds nothing to TutorialButton; the tutorial manager holds it as its skip button.
 */
using UnityEngine;

public class TutorialSkipButton : TutorialButton {
}
