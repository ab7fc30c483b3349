/*
 * Drives the player ship from keyboard axes while this control object is active, and hides the
 * fire button for as long as it stays active.
 */
using UnityEngine;

public class KeyboardMan : MonoBehaviour
{
    //refering player and attribtues - accel speed etc.
    [HideInInspector]
	public PlMan plMan;
    Rigidbody2D phys;

    public CanvasGroup fireButtonCG;
    
    void Start ()
    {
		
	}
	
	/// <summary>
	/// Does nothing until OnEnable has found a ship. Vertical is clamped to 0..1, so the ship
	/// cannot reverse, and torque is applied opposite to Horizontal.
	/// </summary>
	void Update ()
    {
        if (!plMan) return;
        //axes for turn and speed
        float x = Input.GetAxis("Horizontal");
        float y = Mathf.Clamp01(Input.GetAxis("Vertical"));

        //forces updated
        phys.AddForce(plMan.transform.up * y * plMan.accelSpeed * Time.deltaTime, ForceMode2D.Impulse);
        phys.AddTorque(-x * plMan.turnSpeed * Time.deltaTime, ForceMode2D.Impulse);

        //udpate particle amount
        plMan.thrustAmount = y;
    }

    private void OnDisable()
    {
        fireButtonCG.alpha = 1;
        fireButtonCG.interactable = true;
    }

    /// <summary>
    /// LvMan's ControlScheme setter deactivates and reactivates the scheme objects, so this runs
    /// again after each spawn and picks up the new ship and its Rigidbody2D.
    /// </summary>
    private void OnEnable()
    {
        fireButtonCG.alpha = 0;
        fireButtonCG.interactable = false;

        if (GetComponentInParent<LvMan>().plMan)
        {
            plMan = GetComponentInParent<LvMan>().plMan;
            phys = plMan.gameObject.GetComponent<Rigidbody2D>();
        }
    }
}
