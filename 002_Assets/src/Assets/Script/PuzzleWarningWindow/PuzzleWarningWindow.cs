/*
 * Hosts the puzzle warning dialogs. It finds the scene's ActivationOfTheEpisode at Start, and on
 * each OnGUI it has that component draw the regular warning, or the back-button warning when only
 * that one is set.
 */
using UnityEngine;

[System.Serializable]
public class PuzzleWarningWindow : ModalBehavior {
    ActivationOfTheEpisode activationOfEpisode;

	public override void Start () {
        activationOfEpisode = (ActivationOfTheEpisode)FindObjectOfType(typeof(ActivationOfTheEpisode));
	}

    public override void OnGUI() {
        base.OnGUI();

        if (activationOfEpisode.isWarningWindow)
            activationOfEpisode.drawWarningWnd();
        else if (activationOfEpisode.isBackBtnWarningWindow)
            activationOfEpisode.drawBackBtnWarningWnd();
    }
}
