using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a save folder of its own, time running and sound on.</summary>
public abstract class GameTest
{
    protected readonly string saveFile;

    protected GameTest()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid());
        saveFile = Path.Combine(Application.persistentDataPath, "missionStar.gd");
        Time.timeScale = 1;
        Audios.openEffect = Audios.openMusic = true;
        Input.buttonDown = Input.buttonUp = false;
    }

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// <summary>Clicks a button that is shown, as a player would.</summary>
    protected static void Click(string name) => Find<Button>(name).onClick();

    /// <summary>The effects that sounded in the loaded scene.</summary>
    protected static string[] Played() => Camera.main.GetComponent<AudioSource>().played.Select(clip => clip.name).ToArray();
}

public class SaveTests : GameTest
{
    [Fact]
    public void ConfigReadsThePropertiesOnceAndKeepsThem()
    {
        Physics.gravity = new Vector3(0, -9.81f);
        Host.Start("Scene/chapter1/mission1");
        Host.Frame();
        Assert.Equal(0, Physics.gravity.magnitude);
        Config config = Find<Config>("Controller");
        Assert.NotNull(config.getConfig());
        Assert.Same(config.getConfig(), config.getConfig());
    }

    [Theory]
    [InlineData(null)]
    [InlineData("not a save")]
    public void AMissingOrUnreadableSaveGivesAFreshOneWrittenAtOnce(string content)
    {
        if (content != null) File.WriteAllText(saveFile, content);
        SaveAndLoad.Load();
        Assert.Empty(GlobalStorage.current.starNums);
        Assert.Equal("{\"starNums\":[]}", File.ReadAllText(saveFile));
    }

    [Fact]
    public void ASaveIsReadBack()
    {
        SaveAndLoad.Load();
        GlobalStorage.current.starNums.AddRange(new[] { 3, 1 });
        SaveAndLoad.Save();
        GlobalStorage.current = null;
        SaveAndLoad.Load();
        Assert.Equal(new[] { 3, 1 }, GlobalStorage.current.starNums);
    }
}
