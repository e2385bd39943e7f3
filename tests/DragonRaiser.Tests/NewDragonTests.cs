/*
 * Plays the new-player flow from sign-up through egg choice and dragon naming, then checks what
 * the fake server stored and what a later login restores. A second test runs the attribute
 * generator over many random seeds. The first test works through the Game harness: Do sends a
 * scene command and returns the shown value as a string, and Wait advances game time so scene
 * loads and server replies complete. The second test builds the catalogue and generator components
 * directly and reads the static DataStorage fields they fill.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class NewDragonTests
{
    [Fact]
    public void TheChosenEggBecomesADragonSavedForTheNextLogin()
    {
        using var game = new Game();
        game.ToSplashScreen();
        game.SignUp("ember", "secret", "ember@example.com");
        game.LogIn("ember", "secret");
        // One second lets the login reply arrive and the egg scene load before the scene is
        // checked.
        game.Wait(1);
        Assert.Equal("EggScene", Engine.activeScene);
        game.Do("EggSelector.ClickOnContinueToEggSelectionPanel");
        // Three steps back from the starting egg reach the egg named Red Egg, which is saved below
        // as egg index 7.
        for (int i = 0; i < 3; i++) game.Do("EggSelector.ClickChangeEggIndex -1");
        Assert.Equal("Red Egg", game.Do("EggSelector.eggImage"));
        game.Do("EggSelector.ClickConfirmEggSelected");
        // Confirming the egg loads MainScene_1 after a delay, hence the three-second wait.
        game.Wait(3);
        Assert.Equal("MainScene_1", Engine.activeScene);

        game.Do("MainSceneTutorial.ClickContinueOnEggPanel");
        game.Wait(1);
        Assert.Equal("True", game.Do("MainSceneUI.dragonNamePanel"));
        // The name check rejects this name, so the panel must stay open and show its error instead
        // of saving it.
        game.Do("MainSceneUI.dragonNameInput = shit");
        game.Do("MainSceneUI.ClickContinueDragonNamePanel");
        game.Wait(0.5f);
        Assert.Equal("True", game.Do("MainSceneUI.dragonNameErrorDescription"));
        game.Do("MainSceneUI.dragonNameInput = Ember");
        game.Do("MainSceneUI.ClickContinueDragonNamePanel");
        game.Wait(0.5f);
        Assert.Equal("False", game.Do("MainSceneUI.dragonNamePanel"));
        Assert.Equal("True", game.Do("MainSceneUI.mainUIPanel"));

        // The server account holds what the client posted, and each field is compared with the
        // static DataStorage value the client generated, so client and server must agree.
        Dragon saved = game.server.accounts[0].dragon;
        Assert.Equal(("Ember", 1), (saved.name, saved.stage));
        Assert.Equal(7, saved.eggIndex);
        Assert.Equal(DataStorage.dragonType, saved.type);
        Assert.Equal(DataStorage.runLevel, saved.runLevel);
        Assert.Equal(new[] { DataStorage.firstMatColor, DataStorage.secondMatColor, DataStorage.thirdMatColor, DataStorage.fourthMatColor }, saved.colors);
        Assert.Equal(DataStorage.dragonAvailableDuelMovesSTR, saved.duelMoves);
        Assert.All(DataStorage.selectedDragonMaterial, m => Assert.NotNull(m));

        // These are kept before Restart so the values reloaded afterwards can be compared with
        // those generated in this run.
        int type = DataStorage.dragonType, run = DataStorage.runLevel;
        string body = DataStorage.firstMatColor;
        game.Restart();
        // Two minutes pass so the next login is not refused as an active session.
        game.server.Advance(TimeSpan.FromMinutes(2));
        game.LogInAndLoad("ember");
        Assert.Equal("MainScene_1", Engine.activeScene);
        Assert.Equal(("Ember", 7, type, run, body), (DataStorage.dragonName, DataStorage.eggSelectedIndex, DataStorage.dragonType, DataStorage.runLevel, DataStorage.firstMatColor));
    }

    [Fact]
    public void TheTopSkillGetsTheBonusAndGivesTheNatureAndType()
    {
        // Clears earlier state, since this test uses the DataStorage statics without a Game.
        Game.ResetStatics();
        new GameObject("Catalogs").AddComponent<DataStorage>();
        // One frame lets the catalogue component run its start code before the generators read
        // from it.
        Engine.Frame();
        for (int seed = 0; seed < 200; seed++)
        {
            // Seeding Unity's random generator makes each of the 200 runs repeatable, and the seed
            // is named in the failure message.
            UnityEngine.Random.InitState(seed);
            GameObject go = new GameObject("Generator");
            GenerateDragonAttributes generator = go.AddComponent<GenerateDragonAttributes>();
            generator.dragonColorGenerator = go.AddComponent<GenerateDragonColors>();
            generator.GenerateAttributes();

            int[] levels = { DataStorage.flyLevel, DataStorage.powerLevel, DataStorage.runLevel, DataStorage.swimLevel };
            int top = System.Array.IndexOf(levels, levels.Max());
            Assert.Single(levels, levels.Max());
            // These rules must hold for every seed: a single highest skill, the four levels
            // summing to at most 13, the top level at most 5 and every other level at most 4.
            Assert.True(levels.Sum() <= 13 && levels.Max() <= 5 && levels.Where((l, i) => i != top).All(l => l <= 4), "seed " + seed);
            // A top skill of fly or power gives nature 0, and run or swim gives nature 1; for
            // example, a top index of 2 (run) expects nature 1 and dragon type 2.
            int[] nature = { 0, 0, 1, 1 };
            Assert.Equal(nature[top], DataStorage.nature);
            // Type is checked only when fly is not the top skill.
            if (top > 0) Assert.Equal(new[] { 0, 0, 2, 1 }[top], DataStorage.dragonType);
            // Nature 0 gives 20 health and nature 1 gives 10.
            Assert.Equal(DataStorage.nature == 0 ? 20 : 10, DataStorage.dragonHealth);
        }
    }
}
