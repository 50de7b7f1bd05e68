/*
 * When its menu page switches on, this shows the selected star's tutorial image in either the
 * small or the large sprite, then calls the base page. Switching off hides both sprites.
 */
using UnityEngine;

public class MenuPageTutorialHandler : MenuPageHandler {

	public enum TutorialType {
		Small,
		Large
	}

	[System.Serializable]
	public class TutorialSprite {
		public string spriteName;
		public TutorialType type;
	}

	public UISprite smallTutorial;
	public UISprite largeTutorial;

	public override void SwitchOn() {

		TutorialSprite tutorial = ProgressManager.Instance.SelectedStar.tutorial;
		
		// A null or empty sprite name skips the switch, so neither tutorial sprite is touched.
		if(string.IsNullOrEmpty(tutorial.spriteName) == false) {

			switch(tutorial.type) {

				case TutorialType.Small:
					smallTutorial.spriteName = tutorial.spriteName;
					smallTutorial.gameObject.SetActive(true);
					break;
				case TutorialType.Large:
					largeTutorial.spriteName = tutorial.spriteName;
					largeTutorial.gameObject.SetActive(true);
					break;
			}
		}

		base.SwitchOn();
	}

	public override void SwitchOff() {
		base.SwitchOff();

		// Both sprites are hidden whatever the type, so the next SwitchOn starts with neither
		// visible.
		smallTutorial.gameObject.SetActive(false);
		largeTutorial.gameObject.SetActive(false);
	}

}
