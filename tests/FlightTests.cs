/*
 * Exercises flight controls by setting Input axes and buttons and sending pointer events through
 * host.Pointer. After fixed waits it reads ship motion, the energy label, effects and notes. In
 * these tests, one click on the controls button is followed by joystick use, and two clicks leave
 * the fire button hidden.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FlightTests : GameTest
{
    [Fact]
    public void KeyboardThrustsTurnsAndDrainsEnergy()
    {
        StartGame();
        Click("Tabs/BtnTab0");
        Click("TabSettings/BtnControls");
        Click("TabSettings/BtnControls");
        Assert.Equal(0, Find<CanvasGroup>("MenuConst/BtnFire").alpha);
        float energy = float.Parse(Text("Energy/TextHolder/Text"));
        Input.SetAxis("Vertical", 1);
        Input.SetAxis("Horizontal", 1);
        Wait(1);
        Assert.True(Ship.transform.position.y > 30);
        Assert.True(Ship.transform.up.x > 0.1f);
        // One second of full thrust and turn costs about 50 energy, checked as 49 to 51 below the
        // starting label.
        Assert.InRange(float.Parse(Text("Energy/TextHolder/Text")), energy - 51, energy - 49);
        Assert.Equal(1.1f, Ship.GetComponent<AudioSource>().volume, 3);
        Assert.Equal(100, Ship.transform.Find("Thruster/Shower").GetComponent<ParticleSystem>().emission.rate.constant, 3);
        Vector3 camera = Part("Camera").position;
        Assert.Equal(Ship.transform.position.y, camera.y, 3);
        Assert.NotEqual(Vector2.zero, Find<MeshRenderer>("Camera/Background").material.mainTextureOffset);
    }

    [Fact]
    public void TouchstickTurnsTowardTheStickAndRecentres()
    {
        StartGame();
        // Dragging the stick 100 units right of its rest point (250, 250) should both turn the
        // ship right and thrust. Each pointer call is expected to return null.
        Assert.Null(host.Pointer("drag", "Touchstick/Stick", new Vector2(350, 250)));
        Wait(1);
        Assert.True(Ship.transform.up.x > 0.1f);
        Assert.True(Ship.thrustAmount > 0);
        Assert.True(Ship.GetComponent<Rigidbody2D>().velocity.magnitude > 1);
        Assert.Null(host.Pointer("release", "Touchstick/Stick"));
        Wait(Time.deltaTime);
        Assert.Equal(new Vector3(250, 250, 0), Part("Touchstick/Stick").position);
        Assert.Equal(0, Ship.thrustAmount);
    }

    [Fact]
    public void JoystickThrustsUpTurnsSidewaysAndNeverReverses()
    {
        StartGame();
        Click("Tabs/BtnTab0");
        Click("TabSettings/BtnControls");
        Wait(Time.deltaTime);
        host.Pointer("drag", "Joystick/Stick", new Vector2(250, 400));
        Wait(0.5f);
        Assert.Equal(1, Ship.thrustAmount);
        Assert.True(Ship.GetComponent<Rigidbody2D>().velocity.y > 1);
        // Pulling the stick below its rest point gives zero thrust, never reverse.
        host.Pointer("drag", "Joystick/Stick", new Vector2(250, 100));
        Wait(Time.deltaTime);
        Assert.Equal(0, Ship.thrustAmount);
        host.Pointer("drag", "Joystick/Stick", new Vector2(400, 250));
        Wait(0.5f);
        Assert.True(Ship.transform.up.x > 0.1f);
        host.Pointer("release", "Joystick/Stick");
        Wait(Time.deltaTime);
        Assert.Equal(0, Ship.thrustAmount);
        Assert.Equal(new Vector3(250, 250, 0), Part("Joystick/Stick").position);
    }

    [Fact]
    public void FireShootsFromTheGunsInTurnWhileHeld()
    {
        StartGame();
        Input.SetButton("Fire1", true);
        Wait(Time.deltaTime);
        BulletPhotonPulse[] bullets = Root.GetComponentsInChildren<BulletPhotonPulse>();
        Assert.Single(bullets);
        Assert.Equal(0.6f, bullets[0].transform.position.x, 3);
        // One frame of fire costs (sqrt(20) + 1) * 2, about 10.94. Comparing at precision 0, the
        // label must round to 989.
        Assert.Equal(1000 - (Mathf.Sqrt(20) + 1) * 2, float.Parse(Text("Energy/TextHolder/Text")), 0);
        Wait(0.5f);
        bullets = Root.GetComponentsInChildren<BulletPhotonPulse>();
        // After 0.5 seconds six bullets exist, and the first two come from opposite sides, x 0.6
        // then -0.6.
        Assert.Equal(6, bullets.Length);
        Assert.Equal(-0.6f, bullets[1].transform.position.x, 3);
        Input.SetButton("Fire1", false);
        Wait(0.5f);
        // With the button up, every bullet still present 0.5 seconds later is one of the earlier
        // six, so none was fired.
        Assert.All(Root.GetComponentsInChildren<BulletPhotonPulse>(), b => Assert.Contains(b, bullets));
    }

    [Fact]
    public void FireButtonNeedsTwentyShotsOfEnergy()
    {
        StartGame();
        // At 10.94 per shot, twenty shots need about 219 energy. So 200 falls short, and the press
        // is refused with a note.
        Ship.Energy = 200;
        Assert.Null(host.Pointer("press", "MenuConst/BtnFire"));
        Assert.Equal("[INSUFFICIENT ENERGY]", Notes()[^1]);
        Assert.Empty(Root.GetComponentsInChildren<BulletPhotonPulse>());
    }

    [Fact]
    public void GpsShowsTheBaseAndTheClosestCore()
    {
        StartGame();
        // The base readout shows 0125 at the start and BASE once the ship is placed at (0, 10).
        Assert.Equal("0125", Text("GPSBase/Text"));
        Place(new Vector2(0, 10));
        Wait(Time.deltaTime);
        Assert.Equal("BASE", Text("GPSBase/Text"));
        Place(Scene.CorePositions[2] + new Vector2(0, 40));
        Wait(5);
        Assert.Equal(Find<baseMan>("Core2/Station/Base").coreColour, Find<UnityEngine.UI.Image>("GPSClosest/Ring/Point").color);
    }

    [Fact]
    public void PastTheDistanceLimitTheShipIsWarnedThenDies()
    {
        StartGame();
        // At 2300 units up the warning and danger sound come within four seconds. At 2700 the HUD
        // is hidden after five seconds.
        Place(new Vector2(0, 2300));
        Wait(4);
        Assert.Equal("[TURN BACK NOW]", Notes()[^1]);
        Assert.Contains(Root.GetComponents<AudioSource>(), a => a.clip == Root.GetComponent<LvMan>().dangerSound);
        Place(new Vector2(0, 2700));
        Wait(5);
        Assert.False(Part("HUD").gameObject.activeSelf);
        Wait(7);
        // Assert.Single with a value requires the achievement to be reported exactly once, at 100,
        // and the saved credits then end at 50.
        Assert.Single(StandIn.Records, "Social.ReportProgress YOUR_ACHIEVEMENT_DEATHS_DOOR_ID 100");
        Assert.Equal(50, Saved().credits);
    }
}
