/*
 * xUnit tests that drive the game through scripted input strings ("hold", "press" and "wait"
 * commands) passed to Run from the Play base class. Each test loads a scene with Engine.Load or
 * StartGame, advances it by script, and then asserts on found objects, static game state and the
 * shared Engine.errors list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The dry world, quitting and muting, the neon door of Level 21, and the sky over a long game.</summary>
public class WorldTests : Play
{
    /// <summary>
    /// Predicate for SailTo that becomes true once the loaded level is the Level 21 clone.
    /// </summary>
    static bool AtTheEnd() { return GameCont.currentLevel == "Level 21(Clone)"; }

    [Fact]
    public void TheDryWorldBringsNewLevelsOnTheRightJumpsAndHoldsTheLeftEdge()
    {
        Engine.Load("GameDry");
        Run("wait 1");
        Transform man = GameObject.Find("Guy").transform, layer = GameObject.Find("LevelLayer").transform;
        // up on the rock and off its edge: falling, Space does not lift him
        Assert.Equal("Dry Level 1(Clone)", layer.GetChild(0).name);
        // He climbs the rock and runs off its edge; he must still be above -3.4 at that point.
        Run("hold D 3.2", "press Space", "hold D 0.5", "wait 1");
        Assert.True(man.position.y > -3.4f);
        Run("hold D 0.5");
        float y = man.position.y;
        // In mid-fall a Space press must not raise him, so his y must keep dropping below the
        // saved value.
        Run("press Space", "wait 0.1");
        Assert.True(man.position.y < y);
        HashSet<string> seen = new HashSet<string>();
        HashSet<Transform> levels = new HashSet<Transform>();
        // Eighty rounds of jump and run, each keeping x within ±9. The layer's first child is
        // collected each round, so ten or more distinct ones show that levels were swapped in.
        for (int i = 0; i < 80; i++)
        {
            Run("press Space", "hold D 1");
            Assert.InRange(man.position.x, -9f, 9f);
            foreach (Transform t in layer) seen.Add(t.name);
            levels.Add(layer.GetChild(0));
        }
        Assert.True(levels.Count >= 10);
        Assert.Subset(seen, new HashSet<string> { "Grass(Clone)", "Stick(Clone)", "Bottle_Empty(Clone)", "Screen(Clone)" });

        // twice, the second time under the lowest screen DryGameCont puts up
        for (int i = 0; i < 2; i++)
        {
            // On the second pass a Screen is placed at his x at height -1.7. The jump must still
            // clear -3.4, and he must be below -3.8 two seconds later.
            if (i == 1) Object.Instantiate(Resources.Load("Screen") as GameObject).transform.position = new Vector2(man.position.x, -1.7f);
            Run("press Space", "wait 0.2");
            Assert.True(man.position.y > -3.4f);
            Run("wait 2");
            Assert.True(man.position.y < -3.8f);
        }
        // Thirty seconds of running left must stop at x -8.6, to two decimal places.
        Run("hold A 30");
        Assert.Equal(-8.6f, man.position.x, 2);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void EscapeThenReturnQuitsEscapeTwiceCancelsAndMCyclesTheMutes()
    {
        StartGame();
        AudioSource wings = Find<AudioSource>("Wings");
        // Each M press moves one step: first the music is muted, then the wings are disabled too,
        // and then both are restored.
        Run("press M");
        Assert.Equal(0, Music.pubMusic.volume);
        Assert.True(wings.enabled);
        Run("press M");
        Assert.False(wings.enabled);
        Run("press M");
        Assert.Equal(1, Music.pubMusic.volume);
        Assert.True(wings.enabled);

        Run("press Escape", "wait 0.1");
        Assert.True(Find<Text>("QuitText").enabled);
        // Escape twice cancels the prompt, and a Return that comes six seconds after Escape must
        // not quit either.
        Run("press Escape", "press Return", "press Escape", "wait 6", "press Return");
        Assert.False(Engine.quit);
        Run("press Escape", "press Return");
        Assert.True(Engine.quit);

        // The flag is reset so that the same sequence can be checked again in the dry scene.
        Engine.quit = false;
        Engine.Load("GameDry");
        Run("press Escape", "press Escape", "press Return", "press Escape", "wait 6", "press Return");
        Assert.False(Engine.quit);
        Run("press Escape", "press Return");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void TheNeonDoorFadesToWhiteThenTheMapStartsOverWithALongerWay()
    {
        StartGame();
        SailTo(AtTheEnd);
        while (GC.Man.transform.position.x < 3) Run("hold D 0.2");
        Run("press W", "wait 4.2");
        Assert.True(GC.LevelLayer.GetComponentInChildren<neonDoor>().whiteout.color.a > 0.95f);
        Run("wait 2");
        Assert.Equal("Level 11(Clone)", GameCont.currentLevel);
        PlayerController man = GC.Man.GetComponent<PlayerController>();
        // After the restart at Level 11 the player is inactive at first and becomes active within
        // three more seconds.
        Assert.False(man.isActive);
        Run("wait 3");
        Assert.True(man.isActive);
        // On the second run SailTo must return at least 75, which is the longer way.
        Assert.True(SailTo(AtTheEnd) >= 75);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void DayAndNightTurnBirdsFlyAndTheSkyRunsWithoutError()
    {
        StartGame();
        SailTo(() => GC.LevelLayer.GetComponentInChildren<Bird>() != null);
        // Once a bird exists, the wings must be playing after 30 seconds. After 430 more seconds
        // it is night with Stars present, and 150 seconds later it is day again with the Stars
        // gone.
        Run("wait 30");
        Assert.True(Find<AudioSource>("Wings").isPlaying);
        Run("wait 430");
        Assert.False(DayNight.day);
        Assert.NotNull(GameObject.Find("Stars"));
        Run("wait 150");
        Assert.True(DayNight.day);
        Assert.Null(GameObject.Find("Stars"));
        Assert.Empty(Engine.errors);
    }
}
