/*
 * Shows one intro-menu screen at a time under screenHolder, titles it with the screen object's
 * name, and opens web pages on request.
 */
using UnityEngine;
using UnityEngine.UI;

public class IntroMenuMan : MonoBehaviour{
    public GameObject bg;
    public Text title;
	public GameObject screenHolder, startScreen, supportScreen;

    void Start() {
        SwitchScreen(startScreen);
    }

    public void HideChilderen(){
		int myCount = screenHolder.transform.childCount;
		for (int p = 0; p < myCount; p++) {
			screenHolder.transform.GetChild(p).gameObject.SetActive(false);	
		}
    }

	public void SwitchScreen(bool switchStart){
		// True shows the start screen and false shows the support screen.
		SwitchScreen(switchStart ? startScreen : supportScreen);
	}

    public void SwitchScreen(GameObject screen){
        HideChilderen();
        screen.SetActive(true);
        title.text = screen.name;
    }

    public void MenuState(bool state) {
        gameObject.SetActive(state);
    }

    public void btnOpenPage(string url){
        Application.OpenURL(url);
    }
}
