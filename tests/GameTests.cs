using System;
using System.IO;
using System.Linq;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The tests share the engine's static state and the working folder.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    const string Save = "_SaveTime.txt";

    // Starts the game on its own copy of the data files, with the given lines set, and goes to the scene.
    static void Open(string scene, params (string file, int line, string value)[] edits)
    {
        Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
        foreach (string file in Directory.GetFiles(AppContext.BaseDirectory, "_*.txt")) { File.Copy(file, Path.GetFileName(file)); }
        foreach (var (file, line, value) in edits)
        {
            string[] lines = File.ReadAllLines(file);
            lines[line - 1] = value;
            File.WriteAllLines(file, lines);
        }
        Game.Start();
        if (scene != "MainMenu") { Game.Run("click GoToScene " + scene); }
    }

    static string Line(int line) => File.ReadAllLines(Save)[line - 1];
    static string SceneName => SceneManager.GetActiveScene().name;
    static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    static string Text(string name) => Get<TextMeshProUGUI>(name).text;
    static Color ColorOf(string name) => Get<Image>(name).color;
    static string Selected => EventSystem.current.currentSelectedGameObject.name;

    [Fact]
    public void MainMenuGoesToSceneAndQuits()
    {
        Open("MainMenu");
        Game.Run("click GoToScene WorldSelect");
        Assert.Equal("WorldSelect", SceneName);
        Game.Run("key Escape");
        Game.Run("click QuitApp");
        Assert.True(Game.quit);
    }

    [Fact]
    public void BackgroundsScrollAndChangeSprite()
    {
        Open("MainMenu");
        Game.Run("wait 0.6");
        Rect uv = Get<RawImage>("Background").uvRect;
        Assert.Equal(0.062f, uv.position.x, 3);
        Assert.Equal(0.031f, uv.position.y, 3);
        Assert.Equal("Planet 2", Get<Image>("Planet").sprite.name);
    }

    [Fact]
    public void WorldSelectShowsUnlockedWorldsWithScoreColours()
    {
        Open("WorldSelect", (Save, 27, "20"), (Save, 28, "40"),
            (Save, 56, "1"), (Save, 57, "20"), (Save, 58, "100"),
            (Save, 86, "1"), (Save, 87, "20"), (Save, 88, "200"),
            (Save, 116, "1"), (Save, 117, "20"), (Save, 118, "250"), (Save, 326, "1"));
        Assert.Equal(new Color(0f, 1f, 0f, 1f), ColorOf("1"));
        Assert.Equal(new Color(0.6f, 0f, 0f, 1f), ColorOf("2"));
        Assert.Equal(new Color(0.6f, 0.6f, 0.7f, 1f), ColorOf("3"));
        Assert.Equal(new Color(1f, 0.9f, 0f, 1f), ColorOf("4"));
        Assert.Equal(new Color(1f, 1f, 1f, 1f), ColorOf("11"));
        Assert.Null(GameObject.Find("6"));
        Assert.Null(GameObject.Find("12"));
        Assert.NotNull(GameObject.Find("changeChapter"));
    }

    [Fact]
    public void WorldSelectSavesTheWorldThatThePreviousOneUnlocks()
    {
        Open("WorldSelect", (Save, 297, "20"));
        Assert.NotNull(GameObject.Find("11"));
        Assert.Equal("1", Line(326));
        Assert.Null(GameObject.Find("changeChapter"));
        Game.Run("key Escape");
        Game.Run("click GoToScene WorldSelect");
        Assert.NotNull(GameObject.Find("changeChapter"));
    }

    [Theory]
    [InlineData("5", "3", 1f, 1f, 1f, "Levels cleared : 5/20", "World score : 3")]
    [InlineData("20", "40", 0f, 1f, 0f, "Levels cleared : 20/25", "World score : 40/50")]
    [InlineData("20", "100", 0.6f, 0f, 0f, "Levels cleared : 20/25", "World score : 100/125")]
    [InlineData("20", "200", 0.6f, 0.6f, 0.7f, "Levels cleared : 20/25", "World score : 200/250")]
    [InlineData("20", "250", 1f, 0.9f, 0f, "Levels cleared : 20/25", "World score : 250/250")]
    public void WorldSelectShowsTheSelectedWorld(string levels, string score, float r, float g, float b, string completed, string scoreText)
    {
        Open("WorldSelect", (Save, 27, levels), (Save, 28, score));
        Assert.Equal("World 1", Text("titleText"));
        Assert.Equal("Thumbnail 1", Get<Image>("worldThumbnail").sprite.name);
        Assert.Equal(new Color(r, g, b, 0.3f), ColorOf("worldBG"));
        Assert.Equal(new Color(r, g, b, 0.8f), ColorOf("infosBG"));
        Assert.Equal(completed, Text("completedText"));
        Assert.Equal(scoreText, Text("scoreText"));
    }

    [Fact]
    public void WorldSelectKeysJumpBetweenPlanets()
    {
        Open("WorldSelect", (Save, 326, "1"), (Save, 626, "1"));
        Game.Run("key Q");
        Assert.Equal("11", Selected);
        Assert.Equal("World 11", Text("titleText"));
        Game.Run("button Run");
        Assert.Equal("21", Selected);
        Game.Run("key D");
        Assert.Equal("11", Selected);
        Game.Run("button Return");
        Assert.Equal("1", Selected);
        Game.Run("key Escape");
        Assert.Equal("MainMenu", SceneName);
        Game.Run("click GoToScene WorldSelect");
        Game.Run("click GoToWorld World1");
        Assert.Equal("World1", SceneName);
    }

    [Fact]
    public void LevelSelectColoursLevelsAndSavesTheWorld()
    {
        Open("World2", (Save, 32, "70"), (Save, 33, "50"), (Save, 34, "35"), (Save, 35, "10"), ("_TimeToBeat.txt", 36, ""));
        Assert.Equal(new Color(1f, 0.9f, 1f, 1f), ColorOf("1"));
        Assert.Equal(new Color(0f, 0.7f, 0f, 1f), ColorOf("2"));
        Assert.Equal(new Color(0.4f, 0f, 0f, 1f), ColorOf("3"));
        Assert.Equal(new Color(0.6f, 0.6f, 0.7f, 1f), ColorOf("4"));
        Assert.Equal(new Color(0.9f, 0.8f, 0f, 1f), ColorOf("5"));
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 0.5f), ColorOf("6"));
        Assert.Equal("World 2", Text("titleText"));
        Assert.Equal("Levels : 4/20", Text("levelCompletedText"));
        Assert.Equal("Score : 18/50", Text("scoreText"));
        Assert.Equal(new[] { "1", "4", "18" }, new[] { Line(56), Line(57), Line(58) });
    }

    [Theory]
    [InlineData("50", "Score : 40/50")]
    [InlineData("35", "Score : 100/125")]
    [InlineData("10", "Score : 200/250")]
    public void LevelSelectScoreAimsAtTheNextLimitOnceEnoughLevelsAreCleared(string record, string scoreText)
    {
        Open("World2", Enumerable.Range(31, 20).Select(line => (Save, line, record)).ToArray());
        Assert.Equal("Levels : 20/25", Text("levelCompletedText"));
        Assert.Equal(scoreText, Text("scoreText"));
    }

    [Theory]
    [InlineData("", 0.8f, 0.8f, 0.8f, "Level 1", false)]
    [InlineData("70", 0f, 0.7f, 0f, "Level 2", false)]
    [InlineData("50", 0.4f, 0f, 0f, "Level 3", false)]
    [InlineData("35", 0.6f, 0.6f, 0.7f, "Level 4", true)]
    [InlineData("10", 0.9f, 0.8f, 0f, "Level 5", true)]
    [InlineData("10", 0.6f, 0.6f, 0.7f, "Level 4", true, "")]
    public void LevelSelectShowsTheSelectedLevel(string record, float r, float g, float b, string sprite, bool ultimateShown, string ultimate = "30")
    {
        Open("World2", (Save, 33, record), ("_TimeToBeatUltimate.txt", 33, ultimate));
        Game.Run("select 3");
        Assert.Equal(new[] { "2-3", record, "60", "40", ultimate }, new[] { "nameLevel", "pbLevel", "ttbLevel", "ttbeLevel", "ttbuLevel" }.Select(Text));
        Assert.Equal(new Color(r, g, b, 1f), ColorOf("bgLevel"));
        Assert.Equal(sprite, Get<Image>("bgLevel").sprite.name);
        Assert.Equal(ultimateShown ? new Color(0.9f, 0.6f, 0f, 1f) : new Color(0f, 0f, 0f, 0f), ColorOf("ttbuBG"));
        Assert.Equal(ultimateShown ? 1f : 0f, Get<TextMeshProUGUI>("ttbuLevel").color.a);
    }

    [Fact]
    public void LevelSelectGoesBackOrToALevel()
    {
        Open("World1");
        Game.Run("key Escape");
        Assert.Equal("WorldSelect", SceneName);
        Game.Run("click GoToWorld World1");
        Game.Run("click GoToLevel World1-Level3");
        Assert.Equal("World1-Level3", SceneName);
    }

    [Fact]
    public void TimerCountsTheLevelsTime()
    {
        Open("World1-Level1");
        Game.Run("wait 1");
        Assert.Equal("1.02", Text("Overlay"));
    }

    [Fact]
    public void FinishIgnoresOthersThenKeepsTheBetterRecord()
    {
        Open("World1-Level2", (Save, 2, "0.50"));
        Game.Run("touch Finish Box");
        Assert.Null(GameObject.Find("endMenu"));
        Game.Run("wait 1");
        Game.Run("touch Finish");
        Assert.NotNull(GameObject.Find("endMenu"));
        Assert.Null(GameObject.Find("Overlay"));
        Assert.Equal("1.04", Text("timeText"));
        Assert.Equal(new Color(0.9f, 0.8f, 0f, 1f), ColorOf("timeBG"));
        Assert.Equal(RigidbodyConstraints2D.FreezeAll, Get<Rigidbody2D>("Box").constraints);
        Assert.Equal("0.50", Line(2));
        Game.Run("key Escape");
        Assert.Equal("World1", SceneName);
    }

    [Fact]
    public void FinishSavesABetterTimeThenGoesOnOrRetries()
    {
        Open("World1-Level1", (Save, 1, "5.00"));
        Game.Run("touch Finish");
        Assert.Equal("0.02", Line(1));
        Game.Run("button Jump");
        Assert.Equal("World1-Level2", SceneName);
        Game.Run("touch Finish");
        Assert.Equal("0.02", Line(2));
        Game.Run("key Return");
        Assert.Equal("World1-Level2", SceneName);
        Assert.Null(GameObject.Find("endMenu"));
    }

    [Theory]
    [InlineData(70f, 0f, 0.7f, 0f)]
    [InlineData(50f, 0.4f, 0f, 0f)]
    [InlineData(35f, 0.6f, 0.6f, 0.7f)]
    [InlineData(10f, 0.6f, 0.6f, 0.7f, "")]
    public void FinishColoursTheTimeByTier(float elapsed, float r, float g, float b, string ultimate = "30")
    {
        Open("World1-Level1", ("_TimeToBeatUltimate.txt", 1, ultimate));
        Get<TimerUI>("Overlay").elapsedTime = elapsed;
        Game.Run("touch Finish");
        Assert.Equal(new Color(r, g, b, 1f), ColorOf("timeBG"));
    }

    [Theory]
    [InlineData("", "999.99")]
    [InlineData("5.00", "5.00")]
    public void SecretExitGoesOnAfterItsCooldown(string record, string saved)
    {
        Open("World1-Level1", (Save, 1, record));
        Game.Run("touch Secret");
        Game.Run("wait 0.9");
        Assert.Equal("World1-Level1", SceneName);
        Game.Run("wait 0.2");
        Assert.Equal("World1-Level2", SceneName);
        Assert.Equal(saved, Line(1));
    }

    [Fact]
    public void SpikesFreezeThenRestartTheLevel()
    {
        Open("World1-Level1");
        Scene level = SceneManager.GetActiveScene();
        Game.Run("touch Spikes Box");
        Assert.Equal(RigidbodyConstraints2D.None, Get<Rigidbody2D>("Player").constraints);
        Game.Run("touch Spikes");
        Assert.Equal(RigidbodyConstraints2D.FreezeAll, Get<Rigidbody2D>("Box").constraints);
        Game.Run("wait 0.9");
        Assert.Same(level, SceneManager.GetActiveScene());
        Game.Run("wait 0.2");
        Assert.NotSame(level, SceneManager.GetActiveScene());
        Assert.Equal("World1-Level1", SceneName);
        Assert.Equal(RigidbodyConstraints2D.None, Get<Rigidbody2D>("Player").constraints);
    }

    [Fact]
    public void CameraFollowsThePlayerWithItsHeightLocked()
    {
        Open("World1-Level1");
        Game.Run("move 5 3");
        Assert.Equal(new Vector3(5f, 2f, 0f), Get<CinemachineVirtualCameraBase>("Camera").State.RawPosition);
        Assert.Equal(1, Get<CinemachineConfiner2D>("Camera").cacheInvalidations);
    }
}
