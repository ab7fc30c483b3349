/*
 * Forwards drag and release events from a larger pad area to the joystick, so touches anywhere on
 * the pad move the knob.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchstickPadMan : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler {

    public TouchstickMan touchMan;

    public void OnDrag(PointerEventData data){
        touchMan.OnDrag(data);
    }

    public void OnPointerUp(PointerEventData data){
        touchMan.OnPointerUp(data);
    }

    public void OnPointerDown(PointerEventData data){}
}
