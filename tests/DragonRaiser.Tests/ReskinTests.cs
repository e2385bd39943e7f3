/*
 * Uses a dragon re-skin item from the inventory, sets colours by category and an eye style, and
 * confirms, then checks that the server, the rendered dragon and a later login all hold the new
 * look. It also checks that a second re-skin, changed and then closed without confirming, leaves
 * the look unchanged.
 */
using System;
using UnityEngine;
using Xunit;

public class ReskinTests
{
    /// <summary>
    /// The item id of the Dragon Re-Skin, the same id the store test finds in the inventory after
    /// buying one.
    /// </summary>
    const int DragonReskin = 9;
    /// <summary>
    /// The rendered value of #3366CC: 0x33/255 = 0.2, 0x66/255 = 0.4 and 0xCC/255 = 0.8.
    /// </summary>
    static readonly Color Blue = new Color(0.2f, 0.4f, 0.8f);

    [Fact]
    public void TheConfirmedColoursAreSavedAndLoadedAgainAndClosingChangesNothing()
    {
        using var game = new Game();
        Account a = game.SeedAccountWithItem(DragonReskin, 2);
        game.LogInAndLoad("ember");
        game.UseItemFromSlot(0);
        Assert.Equal("True", game.Do("DragonReskin.dragonReskinPanel"));
        game.Do("DragonReskin.ChangeReskinCategory 0");
        game.Do("DragonReskin.ClickOnColorButton 3_7");
        game.Do("DragonReskin.ChangeReskinCategory 1");
        game.Do("ColorIndicator.PickColor #3366CC");
        game.Do("DragonReskin.ChangeReskinCategory 3");
        game.Do("ColorIndicator.PickColor #000000"); // the black button
        game.Do("DragonReskin.ChangeReskinCategory 4");
        game.Do("DragonReskin.ClickOnEyesColorButton 6");
        game.Do("DragonReskin.ConfirmDragonReskin");
        game.Wait(1);
        // The stored order is not the category order: category 0's texture comes first, category
        // 3's black second, a white never picked third, and category 1's blue last.
        Assert.Equal(new[] { "3_7", "#000000", "#FFFFFF", "#3366CC" }, a.dragon.colors);
        Assert.Equal(6, a.dragon.eyeIndex);
        // Material 1 takes the named texture and material 2 takes the blue.
        Assert.Equal(("3_7", Blue), (GraveyardTests.DragonSkin().materials[1].name, GraveyardTests.DragonSkin().materials[2].color));

        // another re-skin closed without confirming: the dragon keeps its colours
        game.UseItemFromSlot(0);
        game.Do("DragonReskin.ClickOnRandomButton");
        game.Do("DragonReskin.ChangeReskinCategory 1");
        game.Do("ColorIndicator.PickColor #FF0000");
        game.Do("DragonReskin.CloseDragonReskinPanel");
        // After closing, both the stored selection and the shown dragon still hold the confirmed
        // look.
        Assert.Equal(("3_7", Blue), (DataStorage.selectedDragonMaterial[1].name, DataStorage.selectedDragonMaterial[2].color));
        Assert.Equal(Blue, GraveyardTests.DragonSkin().materials[2].color);

        game.Restart();
        game.server.Advance(TimeSpan.FromMinutes(2));
        game.LogInAndLoad("ember");
        Assert.Equal(("3_7", Blue), (GraveyardTests.DragonSkin().materials[1].name, GraveyardTests.DragonSkin().materials[2].color));
        Assert.Equal("DragonEyes_6", GameObject.Find("DragonEyes").GetComponent<MeshRenderer>().material.name);
        Assert.Empty(Engine.errors);
    }
}
