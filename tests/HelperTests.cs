/*
 * Smoke-tests small UI and effect helpers through the GameTest calls Click, Wait and Find. The UI
 * test checks intro-menu parts, then starts a game to watch the HUD flicker. The effect test
 * toggles the thruster particles with the touch stick and checks that spawned effects remove
 * themselves.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HelperTests : GameTest
{
    [Fact]
    public void UiHelpersDoTheirPart()
    {
        Click("Play/BtnFile1");
        Assert.True(Find<AudioSource>("Play/BtnFile1").isPlaying);
        Assert.False(Part("ScreenHolder/Support").gameObject.activeSelf);
        Assert.Equal(24, Find<UnityEngine.UI.Text>("MenuConst/CargoMax").fontSize);
        Assert.True(Part("TabSettings/BtnEnd"));
        var hidden = new GameObject("Hidden");
        hidden.AddComponent<DisableOutsideEditor>();
        // Assert.False on a Unity object passes once it is destroyed, so one frame must be enough
        // for the component to remove its own object.
        Wait(Time.deltaTime);
        Assert.False(hidden);
        Click("Play/BtnStart");
        Save.AlteredAntimatter = true;
        Wait(Time.deltaTime);
        var flicker = Find<CanvasGroup>("HUD/AlteredAntimatter");
        float lowest = 1;
        // Sampling a thousand frames finds the deepest dip, which must fall between 0.7 and 0.95:
        // visible, but never a blackout.
        for (int i = 0; i < 1000; i++)
        {
            Wait(Time.deltaTime);
            lowest = System.Math.Min(lowest, flicker.alpha);
        }
        Assert.InRange(lowest, 0.7f, 0.95f);
        Wait(1);
        Assert.Equal(1, flicker.alpha);
    }

    [Fact]
    public void EffectHelpersDoTheirPart()
    {
        StartGame();
        ParticleSystemRenderer[] thruster = Ship.transform.Find("Thruster").GetComponentsInChildren<ParticleSystemRenderer>();
        Assert.Equal(2, thruster.Length);
        Assert.All(thruster, r => Assert.False(r.enabled));
        // Dragging the stick off centre thrusts and enables both renderers. Releasing it must
        // disable them again within one frame.
        host.Pointer("drag", "Touchstick/Stick", new Vector2(250, 400));
        Wait(0.1f);
        Assert.All(thruster, r => Assert.True(r.enabled));
        host.Pointer("release", "Touchstick/Stick");
        Wait(Time.deltaTime);
        Assert.All(thruster, r => Assert.False(r.enabled));
        var explosion = (GameObject)Object.Instantiate(Ship.hitExplosionPrefab);
        var effect = explosion.GetComponentInChildren<ParticleMan>();
        Wait(Time.deltaTime);
        effect.ParticleStop();
        Assert.False(effect.GetComponent<ParticleSystem>().isPlaying);
        effect.ParticlePlay();
        Assert.True(effect.GetComponent<ParticleSystem>().isPlaying);
        var tele = (GameObject)Object.Instantiate(Ship.teleEffect);
        // Within two seconds, DestroySelf and the explosion's own lifetime must both have removed
        // their objects.
        tele.GetComponent<Destroy>().DestroySelf();
        Wait(2);
        Assert.False(tele);
        Assert.False(explosion);
    }
}
