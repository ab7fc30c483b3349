/*
 * Makes a UI element flicker by occasionally dimming its CanvasGroup alpha and easing it back to
 * 1, adding a CanvasGroup if none exists.
 */
using UnityEngine;

public class FlickerImage : MonoBehaviour {

    CanvasGroup cg;

    float t, alphaEnd = 1, alphaNow = 1;
    bool blEnabled = true;

	// Use this for initialization
	void Start () {
        if (gameObject.GetComponent<CanvasGroup>()) {
            cg = gameObject.GetComponent<CanvasGroup>();
        } else {
            cg = gameObject.AddComponent<CanvasGroup>();
        }
	}

    public void SwitchEnabled(bool b) {
        blEnabled = b;
        cg.alpha = 1;
    }

    void Update() {
        if (blEnabled) {
            alphaNow = cg.alpha;
            if (alphaNow != alphaEnd) {
                t += Time.fixedDeltaTime;
                // Because t keeps growing, the lerp reaches alphaEnd exactly once t hits 1, which
                // lets the equality check pass.
                cg.alpha = Mathf.Lerp(alphaNow, alphaEnd, t);
                return;
            } else {
                t = 0;
                if (alphaEnd != 1) {
                    alphaEnd = 1;
                }
                // At rest, each frame has a 0.8 percent chance of starting a dip to between 0.7
                // and 0.9.
                if (Random.value < 0.008) {
                    alphaEnd = Random.Range(0.7f, 0.9f);
                }
            }
        }
    }
}
