/*
 * Tests that tutorial progress comes back at the next login. This covers the saved step number and
 * the show-once flags for the minigames and stores tutorials. Tests click through tutorial panels
 * with Do and read panel activity and account fields.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests
{
    [Fact]
    public void TheWalkthroughsSavedStepComesBackAtTheNextLogin()
    {
        using var game = new Game();
        Account me = game.SeedAccount("ember");
        // Step 4 resumes the food walkthrough at its third panel.
        me.tutorialStep = 4;
        game.LogInAndLoad("ember");
        Assert.Equal("True", game.Do("MainSceneTutorial.foodTutorial_3"));
        game.Do("MainSceneTutorial.ClickSelectItemFromInventory");
        game.Do("MainSceneTutorial.ClickOnUseFoodItem");
        // Using the food throws exactly one Apple clone.
        Assert.Equal("Apple(Clone)", Engine.AllComponents(typeof(ThrowObject)).Single().name);
        game.Wait(5.1f);
        Assert.Equal(33, me.dragon.mood);   // eaten
        Assert.Equal("True", game.Do("MainSceneTutorial.foodTutorial_5"));
        game.Do("MainSceneTutorial.ClickFinishFoodTutorial");
        game.Wait(0.1f);
        // Finishing the food walkthrough saves step 7 on the account.
        Assert.Equal(7, me.tutorialStep);

        game.Restart();
        game.server.Advance(TimeSpan.FromMinutes(2));
        game.LogInAndLoad("ember");
        // After step 7 the next login opens the crystal walkthrough, and movement stays frozen
        // because the tutorial is unfinished.
        Assert.Equal("True", game.Do("MainSceneTutorial.crystalTutorial_1"));
        Assert.Equal("False", game.Do("MainSceneTutorial.foodTutorial_3"));
        Assert.True(DataStorage.freezeDragonMovement);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void TheLastStepSavesSeventeenAndUnfreezesTheDragon()
    {
        using var game = new Game();
        Account me = game.SeedAccount("ember");
        me.tutorialStep = 16;
        game.LogInAndLoad("ember");
        Assert.True(DataStorage.freezeDragonMovement);
        foreach (string click in new[] { "DisplayTreeTutorials_1", "DisplayTreeTutorials_2", "FinishMinigamesTutorial" })
            game.Do("MainSceneTutorial." + click);
        game.Wait(0.1f);
        // The three clicks from step 16 save step 17 and close the tutorial panel.
        Assert.Equal((17, "False"), (me.tutorialStep, game.Do("MainSceneTutorial.tutorialPanel")));
        Assert.False(DataStorage.freezeDragonMovement);
    }

    [Fact]
    public void TheMinigamesAndStoresTutorialsShowOnceAtTheFirstOpening()
    {
        using var game = new Game();
        Account me = game.SeedAccount("ember");
        game.LogInAndLoad("ember");
        // Each entry gives the opening action, the panel array field, the name used in its
        // continue button method, and its panel count: 5 for minigames, 6 for stores.
        var tutorials = new[] { ("MainSceneUI.ClickMinigamesPanelButton", "minigamesTutorialPanels", "Minigames", 5),
            ("StoresPanel.EnableStorePanel", "storesTutorialPanel", "Stores", 6) };
        foreach (var (open, panels, name, count) in tutorials)
        {
            game.Do(open);
            for (int i = 0; i < count; i++)
            {
                // Each panel must be active in turn before its continue click moves on.
                Assert.Contains("[" + i + "] True", game.Do("AdvancedTutorial." + panels));
                game.Do("AdvancedTutorial.ClickContinueOn" + name + "TutorialPanel");
            }
            // After the last continue, none of that tutorial's panels are active.
            Assert.DoesNotContain("True", game.Do("AdvancedTutorial." + panels));
        }
        game.Wait(0.1f);
        // Both show-once flags are saved on the account after a short wait.
        Assert.True(me.minigameTutorialShown && me.storesTutorialShown);

        game.Restart();
        game.server.Advance(TimeSpan.FromMinutes(2));
        game.LogInAndLoad("ember");
        foreach (var (open, panels, _, _) in tutorials)
        {
            game.Do(open);
            // The second login opens each feature without showing any tutorial panel.
            Assert.DoesNotContain("True", game.Do("AdvancedTutorial." + panels));
        }
    }
}
