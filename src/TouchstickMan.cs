/*
 * On-screen joystick that steers the player's ship. Drag events move the knob within a radius of
 * its start point. Each frame, the offset turns the ship toward the stick direction and pushes it
 * forward. Thrust shrinks as the angle between stick and ship nose grows, and grows with how far
 * the knob is pulled. Releasing or disabling snaps the knob back, which stops thrust.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchstickMan : MonoBehaviour,IPointerDownHandler, IPointerUpHandler, IDragHandler {

    [HideInInspector] public PlMan plMan;
    [HideInInspector] public GameObject hud;
    public float moveRange;
    Vector3 startPos;
    Rigidbody2D phys;

    void Start () {
        startPos = gameObject.transform.position;
        // moveRange is set as a percent of the parent's height and converted to pixels here, so 20
        // on a 500-high parent gives 100.
        moveRange = transform.parent.GetComponent<RectTransform>().rect.height * moveRange / 100;
    }

    float magnitude;
    bool rotating;

    void Update () {
        if(!plMan) return;
        float thrustAmount = 0;
        if(rotating){            
            Vector3 arrow = transform.position - startPos;
            Vector3 planeThrust = plMan.transform.up;

            Vector3 cross = Vector3.Cross(arrow,planeThrust);
            float dir = Mathf.Sign(cross.z);
            float angle = Vector2.Angle(arrow,planeThrust);
            // This is the signed angle in degrees between stick and ship nose. It sets the torque
            // and reduces thrust: a stick 90 degrees off with the knob at full range gives thrust
            // 0.5.
            angle *= -dir;

            phys.AddTorque(angle * (plMan.turnSpeed/100));
            thrustAmount = (180-Mathf.Abs(angle))/180 * magnitude;
        }

        phys.AddForce(plMan.transform.up * thrustAmount * plMan.accelSpeed * Time.deltaTime,ForceMode2D.Impulse);
        plMan.thrustAmount = thrustAmount;
    }

    void Move(PointerEventData data){Move(data.position.x,data.position.y);}
    public void Move(float x, float y) {
        Vector3 newPos = new Vector3(x,y);
        magnitude = Mathf.Clamp01((newPos - startPos).magnitude / moveRange);
        transform.position = startPos + Vector3.ClampMagnitude(newPos - startPos, moveRange);
    }

    public void OnDrag(PointerEventData data){
        rotating = true;
        Move(data);
    }

    public void OnPointerUp(PointerEventData data){
        rotating = false;
        Move(startPos.x,startPos.y);
    }
    void OnDisable(){OnPointerUp(null);}

    void OnEnable(){
        if(GetComponentInParent<LvMan>().plMan){
            plMan = GetComponentInParent<LvMan>().plMan;
            phys = plMan.gameObject.GetComponent<Rigidbody2D>();
        }

    }

    public void OnPointerDown(PointerEventData data){}
}
