using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class WelcomeTests : GameTest
{
    [Fact]
    public void EffectsSwitchedOffOnTheWelcomeBoardStayOffInAMission()
    {
        Host.Start("Scene/welcome");
        Host.Frame();
        Click("Settings");
        Find<Toggle>("Effect").isOn = true;
        Click("SettingsBack");
        Click("Start");
        Click("Mission1");
        Host.Frame();
        Assert.True(Find<Toggle>("Effect").isOn);
        Audios audios = Camera.main.GetComponent<Audios>();
        audios.playFail();
        audios.playBlockExplo();
        audios.playGetStars();
        Assert.Empty(Played());

        Find<Toggle>("Effect").isOn = false;
        audios.playFail();
        audios.playBlockExplo();
        audios.playGetStars();
        audios.playSuccess();
        Assert.Equal("fail", Played()[0]);
        Assert.Contains(Played()[1], new[] { "blockExplo1", "blockExplo2" });
        Assert.Equal(new[] { "getStars", "success" }, Played()[2..]);
    }
}
