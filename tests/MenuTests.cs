using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void NewGameStartsOnAnEmptySlot()
    {
        Click("Play/BtnFile2");
        Click("Play/BtnStart");
        Assert.Equal(new[] { "[NOW USING FILE 2]", "[GAME SAVED]", "[NEW GAME STARTED ON FILE 2]" }, Notes());
        Assert.Equal("100", Text("MenuConst/Credits"));
        Assert.Equal(0, Save.current.score);
        Assert.Equal(0, Save.current.hullLv + Save.current.energyLv + Save.current.cargoLv + Save.current.wepLv);
        Assert.False(Root.transform.Find("IntroMenu").gameObject.activeSelf);
        Assert.True(Root.transform.Find("HUD").gameObject.activeSelf);
        Assert.Equal(new Vector3(0, 25, 0), Ship.transform.position);
        Assert.True(File.Exists(SaveFile(2)));
    }
}
