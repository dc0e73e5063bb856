// The rules and error paths that the jobs rest on, related cases grouped.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class RuleTests : GameTest
{
    [Theory]
    [InlineData(60, 3)]
    [InlineData(61, 2)]
    [InlineData(121, 1)]
    public void StarsGoByTheTimeAtTheEnd(float seconds, int stars)
    {
        Start("Levels/Level1");
        Get<Timer>("LevelManager").timeRemaining = seconds;
        Play("send Player levelEnded");
        Assert.Equal("{\"levelsCompleted\":[" + stars + ",0,0,0,0]}", Save);
    }

    [Fact]
    public void ALockedLevelDoesNotAnswerUntilTheOneBeforeHasStars()
    {
        Start("Levels/MainMenu", "click Level2", "- 4");
        Assert.Contains("Level2 is not interactable", Output);
        Assert.Equal("Levels/MainMenu", SceneManager.GetActiveScene().path);
        WriteSave("{\"levelsCompleted\":[1,0,0,0,0]}");
        Start("Levels/MainMenu", "click Level2", "- 4");
        Assert.Equal("Levels/Level2", SceneManager.GetActiveScene().path);
    }

    [Fact]
    public void PauseAndWinMusicSlidersStayInStep()
    {
        Start("Levels/Level1", "- 60", "Escape", "slide PauseMusic 0.3", "click Resume", "send Player levelEnded");
        Assert.Equal(0.3f, Get<Slider>("WinMusic").value);
        Play("slide WinMusic 0.8");
        Assert.Equal(0.8f, PlayerPrefs.GetFloat("musicVolume"));
    }

    [Fact]
    public void OverlappingStarSoundsKeepTheEffectsLowUntilTheLastEnds()
    {
        Start("Levels/Level1", "send Player levelEnded", "- 149");
        var effects = Find("SFX").GetComponent<AudioSource>();
        Assert.Equal(new[] { "audio SFX: star (volume 0.2)", "audio SFX: star (volume 0.2)", "audio SFX: star (volume 0.2)" }, Lines("audio SFX: star"));
        Assert.Equal(0.2f, effects.volume);
        Play("-");
        Assert.Equal(1, effects.volume);
    }

    [Fact]
    public void EscapeDoesNothingAfterTheWin()
    {
        Start("Levels/Level1", "- 60", "send Player levelEnded", "Escape");
        Assert.Null(Find("PauseMenu"));
        Assert.NotNull(Find("WinMenu"));
    }
}
