using UnityEngine;
using UnityEngine.EventSystems;

public class JoystickMan : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    Rigidbody2D phys;

    //getting X and Y values of joystick - | ship thruster force and turn force |
    float axisX;
    float axisY;

    //range of thumb event in both axis
    public float moveRangeX;
    public float moveRangeY;

    //refering to the player
    [HideInInspector]
	public PlMan plMan;

    //refering to the hud
    [HideInInspector]
	public GameObject hud;

    //starting position of joystick anchor
    Vector3 startPos;
    
    //assigning inital vars
    void Start ()
    {
        // Screen position of the stick at rest; all offsets are measured from it.
        startPos = gameObject.transform.position;

        RectTransform back = transform.parent.GetComponent<RectTransform>();

        // moveRange starts as a percent of the parent rect and becomes pixels. It is converted
        // only once, so a second Start would shrink it again.
        moveRangeX = back.rect.width / 100 * moveRangeX;
        moveRangeY = back.rect.height / 100 * moveRangeY;
    }
    

    //affecting player conditionals based on inputted joystick values
    private void Update()
    {
        if (!plMan) return;
        // Applied every frame, so the last stick value keeps pushing until it is reset.
        phys.AddForce(plMan.transform.up * axisY * plMan.accelSpeed * Time.deltaTime, ForceMode2D.Impulse);

        phys.AddTorque(-axisX * plMan.turnSpeed * Time.deltaTime, ForceMode2D.Impulse);

        plMan.thrustAmount = axisY;
    }



    //when event starts/the joysstick gets moved
    void Move(PointerEventData data)
    {
        if (plMan)
        {
            //axis of movement of joystick - clamped within range
            float x = data.position.x - startPos.x;
            x = Mathf.Clamp(x, -moveRangeX, moveRangeX);

            float y = data.position.y - startPos.y;
            // The lower bound is 0, so dragging downward never gives reverse thrust.
            y = Mathf.Clamp(y, 0, moveRangeY);

            //setting joystick anchor's postiion
            transform.position = new Vector3(startPos.x + x, startPos.y + y, 0);

            //updating axis var
            axisX = x / moveRangeX;
            axisY = y / moveRangeY;
        }
    }
    
    //manually move the stick depending on blocked events or finger startup pos
    void Move(float x, float y)
    {
        if (plMan)
        {
            y = Mathf.Clamp01(y); //clamps to not the negatives - preventing the ship from going backwards

            //calc anchor's pos
            float calcX = x * moveRangeX;
            // Y uses moveRangeX, so the knob's height here can differ from the dragged position
            // when the ranges are unequal.
            float calcY = y * moveRangeX;

            transform.position = new Vector3(startPos.x + calcX, startPos.y + calcY, 0);

            axisX = x;
            axisY = y;
        }
    }
    

    //override - joystick touch is being dragged
    public void OnDrag(PointerEventData data)
    {
        Move(data);
    }

    //override - joystick touch is let go of
    public void OnPointerUp(PointerEventData data)
    {
        Move(0, 0); //recall
    }

    //when opening another control scheme
    private void OnDisable()
    {
        // Zeroes the axes so a hidden stick leaves no thrust behind; Move(0,0) ignores the null
        // data.
        OnPointerUp(null);
    }

    //when opening the scheme
    private void OnEnable()
    {
        // phys is assigned only when a player exists; Update waits for one.
        if (GetComponentInParent<LvMan>().plMan)
        {
            plMan = GetComponentInParent<LvMan>().plMan;
            phys = plMan.gameObject.GetComponent<Rigidbody2D>();
        }
    }

    //override - joystick event script is read by these overrides
    public void OnPointerDown(PointerEventData data)
    {
        
    }
}
