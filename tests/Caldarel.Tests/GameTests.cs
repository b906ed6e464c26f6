using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game keeps static singletons, and PlayerPrefs' file is named by the environment.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the scene that Program builds, by its commands, with a PlayerPrefs file of its own.
public class GameTests : IDisposable
{
    private readonly string _prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");

    public GameTests()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS", _prefs);
        Program.Build();
    }

    public void Dispose() => File.Delete(_prefs);

    private static string Play(params string[] commands) => commands.Select(Program.Run).ToArray().Last();

    // Lets the game run, then flies up into the ceiling or an obstacle.
    private static string PlayAndCrash(string start, string wait) => Play(start, wait, "flip", "wait 2");

    private static int Count(string screen, string text) => screen.Split(text).Length - 1;

    [Fact]
    public void MainMenuShowsTheSavedHighScoreDefaultSkinAndMenuMusic()
    {
        string screen = Play("wait 0");
        Assert.Contains("Sound playing MenuMusic at 0.50\nCanvas\n  MainMenu\n    HighScore: 00\n    Skin [Default]\n    Next", screen);
        Assert.Contains("Effects = 0.50", Play("click Settings"));
    }

    [Fact]
    public void StartingAGameShowsThePlayerTheFirstObstacleAndTheScore()
    {
        string screen = Play("click Start");
        Assert.Contains("Sound playing GameMusic", screen);
        Assert.Contains("First at (9.94, 0.00)\nCanvas\n  Score: 00\nPlayer [Default] at (-4.00, 0.00)", screen);
    }

    [Fact]
    public void EachFlipTurnsThePlayerBetweenClimbingAndDiving()
    {
        Play("click Start");
        Assert.Contains("Player [Default] at (-4.00, 0.06) tilted 25", Play("flip"));
        Assert.Contains("Player [Default] at (-4.00, 0.00) tilted -25", Play("flip"));
    }

    [Fact]
    public void ScoreCountsAPointASecondFromTheStartLineInTwoDigits()
    {
        Assert.Contains("Score: 00", Play("click Start", "wait 4"));
        Assert.Contains("Score: 02", Play("wait 2.5"));
        GameManager.Instance.AddScore(7);
        Assert.Contains("Score: 09", Play("wait 0"));
        GameManager.Instance.AddScore(1);
        Assert.Contains("Score: 10", Play("wait 0"));
    }

    [Fact]
    public void ObstaclesSpawnTheNextAtTheSpawnerAndAreDeletedOffScreen()
    {
        string screen = Play("click Start", "wait 7.5");
        Assert.DoesNotContain("First", screen);
        Assert.Equal(2, Count(screen, "Easy"));
    }

    [Fact]
    public void ObstacleDifficultyFollowsTheScore()
    {
        Play("click Start");
        string SpawnedFrom(int score)
        {
            GameManager.Instance.AddScore(score - GameManager.Instance.GetScore());
            return string.Concat(Enumerable.Range(0, 12).Select(_ => Play("wait 3")));
        }
        string easy = SpawnedFrom(0), medium = SpawnedFrom(61), hard = SpawnedFrom(121);
        Assert.DoesNotContain("Medium", easy);
        Assert.DoesNotContain("Hard", easy + medium);
        Assert.Contains("Medium", medium);
        Assert.Contains("Hard", hard);
    }

    [Fact]
    public void BackgroundLayersMoveAtTheirSpeedsAndAreRespawnedAndDeleted()
    {
        string screen = Play("click Start", "wait 1");
        Assert.Contains("Front at (-10.53, 100.00)", screen);
        Assert.Contains("Mid at (-10.02, 100.00)", screen);
        Assert.Contains("Back at (-9.51, 100.00)", screen);
        Assert.Equal(2, Count(Play("wait 12"), "Front at"));
        Assert.Equal(2, Count(Play("wait 12"), "Front at"));
    }

    [Fact]
    public void CrashEndsTheGameAndSavesOnlyABeatenHighScore()
    {
        string screen = PlayAndCrash("click Start", "wait 5.5");
        Assert.Contains("SoundEffects playing Crash at 0.50\nCanvas\n  GameOver\n    FinalScore: 02\n    Best: 02\n    NewHighScore", screen);
        Assert.EndsWith("NewHighScore: New high score!\n", screen);
        Assert.Equal(2, PlayerPrefs.GetInt("HighScore"));
        Assert.Contains("Menu (button)", Play("wait 2"));
        screen = PlayAndCrash("click Restart", "wait 0");
        Assert.Contains("Best: 02", screen);
        Assert.DoesNotContain("NewHighScore", screen);
        Assert.Equal(2, PlayerPrefs.GetInt("HighScore"));
    }

    [Fact]
    public void RestartStartsANewGameOnlyOnceThePlayerIsGone()
    {
        Play("click Start");
        GameManager.Instance.RestartGame();
        Assert.Equal(1, Count(Play("wait 0"), "Player ["));
        Play("flip", "wait 4");
        string screen = Play("click Restart");
        Assert.Contains("Player [Default]", screen);
        Assert.DoesNotContain("GameOver", screen);
    }

    [Fact]
    public void MenuShowsTheNewHighScoreWithMenuMusic()
    {
        PlayAndCrash("click Start", "wait 5.5");
        string screen = Play("wait 2", "click Menu");
        Assert.Contains("HighScore: 02", screen);
        Assert.Contains("Sound playing MenuMusic", screen);
        Assert.DoesNotContain("GameOver", screen);
    }

    [Fact]
    public void SkinsWrapAroundAndOnlyAnUnlockedOneIsSelected()
    {
        PlayerPrefs.SetInt("Red", 0);
        Program.Build();
        Assert.Contains("Skin [Gold]\n    SkinLock\n      Requirement: 30", Play("click Prev"));
        Assert.Contains("Skin [Default]\n    Next", Play("click Next"));
        Assert.Contains("Skin [Red]\n    Next", Play("click Next"));
        Assert.Contains("Skin [Gold]\n    SkinLock", Play("click Next"));
        Assert.Contains("Player [Red]", Play("click Start"));
    }

    [Fact]
    public void AGameUnlocksTheShownSkinOnlyWhenItReachesTheRequirement()
    {
        Play("click Next");
        PlayAndCrash("click Start", "wait 0");
        Assert.Contains("Skin [Red]\n    SkinLock", Play("wait 2", "click Menu"));
        PlayAndCrash("click Start", "wait 10");
        Assert.Contains("Skin [Red]\n    Next", Play("wait 2", "click Menu"));
        Assert.Contains("Player [Red]", Play("click Start"));
    }

    [Fact]
    public void ClearingTheHighScoreAsksFirstAndOnlyConfirmingClears()
    {
        PlayerPrefs.SetInt("HighScore", 7);
        PlayerPrefs.SetInt("Red", 0);
        Program.Build();
        Assert.Contains("HighScore: 07", Play("click ClearScore"));
        Assert.DoesNotContain("ClearScorePopup", Play("click No"));
        Assert.Equal(7, PlayerPrefs.GetInt("HighScore"));
        string screen = Play("click ClearScore", "click Yes");
        Assert.Contains("HighScore: 00", screen);
        Assert.DoesNotContain("ClearScorePopup", screen);
        Assert.Equal(-1, PlayerPrefs.GetInt("HighScore", -1));
        Assert.Contains("Requirement: 5", Play("click Next"));
    }

    [Fact]
    public void VolumeSlidersSetTheSourcesAndAreSaved()
    {
        string screen = Play("click Settings", "slide Music 0.2", "slide Effects 0.8");
        Assert.Contains("Sound playing MenuMusic at 0.20", screen);
        Assert.Contains("SoundEffects playing Click at 0.80", screen);
        Program.Build();
        screen = Play("click Settings");
        Assert.Contains("Music = 0.20", screen);
        Assert.Contains("Effects = 0.80", screen);
    }

    [Fact]
    public void ButtonsPlayTheClickSound()
    {
        Assert.DoesNotContain("SoundEffects", Play("wait 0"));
        Assert.Contains("SoundEffects playing Click", Play("click Next"));
    }

    [Fact]
    public void QuitEndsTheGame()
    {
        Assert.Equal("the game has ended\n", Play("click Quit"));
        Assert.True(Program.Ended);
    }
}
