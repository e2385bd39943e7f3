// The start's part of the Unity project: the duel scene (the arena and the panels that MinigameDuelScript finds by
// name, children before the panels that it hides, and their buttons) and the three duel dragons (the mushrooms thrown
// to the player's dragon are the food props of Prefabs.cs). The move and weather particles are blank placeholders.
using MalbersAnimations;
using MalbersAnimations.Utilities;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Two registrations happen here: a prefab builder for each duel dragon type, then the
    /// DuelMinigame scene builder, which the engine calls with the lambda below.
    /// </summary>
    static void RegisterDuelScene()
    {
        // Each entry of DragonTypes gets its own prefab path. The lambda captures that iteration's
        // type, so each builder keeps its own flag, which is true only for "Mouse".
        foreach (string type in DragonTypes)
            Engine.RegisterPrefab("Prefabs/Dragons/Duels/" + type, go => DuelDragon(go, type == "Mouse"));

        Engine.RegisterScene("DuelMinigame", () =>
        {
            // The duel script is made first so that every Wire below can bind its buttons to it.
            MinigameDuelScript duel = Add<MinigameDuelScript>("MinigameDuelScript");

            Transform arena = Obj("Arena").transform;
            // ItemTarget is a child of PlayerInstantiatePlace, so its local (0, 1, 0) puts it one
            // unit above the player's spot: (0, 1, -4) in the arena's space.
            At("ItemTarget", At("PlayerInstantiatePlace", arena, 0, 0, -4), 0, 1, 0);
            // The opponent's spot is at z = 4 and turned 180 degrees about y, while the player's
            // is at z = -4 unturned, so the two dragons face each other across the arena's centre.
            At("OpponentInstantiatePlace", arena, 0, 0, 4).rotation = Quaternion.Euler(new Vector3(0, 180, 0));
            At("MissingOnPlayer", arena, 3, 0, -4);
            At("MissingOnOpponent", arena, 3, 0, 4);
            // The rain storm and the acid rain share one point, 8 units above the arena's centre.
            At("RainStormInstantiatePlace", arena, 0, 8, 0);
            At("AcidRainInstantiatePlace", arena, 0, 8, 0);
            At("InstantiateItemPlace", arena, 0, 1, -9);
            Add<Text>("PlayerTimer", Obj("PlayerTimerPanel", arena).transform);
            Add<Text>("OpponentTimer", Obj("OpponentTimerPanel", arena).transform);

            Transform canvas = Obj("Canvas").transform;
            Add<Text>("GameStageDisplay", canvas);
            Obj("BlackBackgroundPanel", canvas);
            Add<Text>("DuelInstructions", Obj("DuelInstructionsPanel", canvas).transform);
            Transform ambient = Obj("AmbientEffectPanel", canvas).transform;
            Add<Image>("AmbientEffectImage", ambient);
            Add<Text>("EffectText", ambient);
            Transform boost = Obj("SpecialBoostPanel", canvas).transform;
            Add<Image>("SpecialBoostIcon", boost);
            Add<Text>("SpecialBoostTitle", boost);
            Add<Text>("SpecialBoostTimer", boost);

            Transform main = Obj("MainDuelPanel", canvas).transform;
            // Both sides are built with the same layout. Only the name and level texts and the bar
            // panels carry the side's prefix; each bar's slider is named HealthSlider or
            // StaminaSlider on both sides and is told apart only by its panel. Both bars have a
            // maximum of 100.
            foreach (string side in new[] { "Player", "Opponent" })
            {
                Add<Text>(side + "DragonNameDisplay", main);
                Add<Text>(side + "DragonLevelDisplay", main);
                Add<Text>(side + "HealthText", Slider("HealthSlider", Obj(side + "HealthBarPanel", main).transform, 100).transform);
                Add<Text>(side + "StaminaText", Slider("StaminaSlider", Obj(side + "StaminaBarPanel", main).transform, 100).transform);
            }
            Transform actions = Obj("ActionPanel", main).transform;
            // Two buttons sit directly on ActionPanel, beside the moves and items panels, and call
            // ChangeActionPanel with 1 and 2.
            Wire(duel, "ChangeActionPanel", 1, actions);
            Wire(duel, "ChangeActionPanel", 2, actions);
            Transform moves = Obj("DuelMovesPanel", actions).transform;
            // Twenty move buttons are made. Their names count from 1 while the wired index counts
            // from 0: for i = 0 the button is "DuelMovementItem (1)" and calls
            // ClickOnDuelMoveItem(0).
            for (int i = 0; i < 20; i++)
            {
                Button item = Add<Button>("DuelMovementItem (" + (i + 1) + ")", moves);
                Wire(duel, "ClickOnDuelMoveItem", i, button: item);
                Transform header = Obj("HeaderPanel", item.transform).transform;
                Add<Image>("ElementImage", header);
                Add<Text>("DuelMoveName", header);
                foreach (string text in new[] { "AproxDamage", "StaminaAmount", "AccuracyAmount" }) Add<Text>(text, item.transform);
                Obj("NotEnoughStaminaPanel", item.transform);
                Add<Text>("LevelLockedSTR", Obj("LockedLevelPanel", item.transform).transform);
                Add<Image>("AccuracyBonusIcon", item.transform);
                Add<Image>("DamageBonusIcon", item.transform);
            }
            Transform items = Obj("DuelItemsPanel", actions).transform;
            // Three item slots, DuelItem_1 to DuelItem_3, each with a button named "Button" that
            // calls UseDuelItem with 0, 1 and 2.
            for (int i = 0; i < 3; i++)
            {
                Transform item = Obj("DuelItem_" + (i + 1), items).transform;
                Add<Text>("ItemAmount", item);
                Wire(duel, "UseDuelItem", i, button: Add<Button>("Button", item));
            }

            Transform finish = Obj("DuelFinishPanel", canvas).transform;
            foreach (string text in new[] { "WonPanelStatusText", "WonPanelCause", "WonPanelTurnsOnDuel", "RewardCoinsAmount", "RewardCrystalAmount" })
                Add<Text>(text, finish);
            Add<Image>("RewardCrystalImage", finish);
            // Both summary panels get the same three texts, named with "Player" even inside the
            // opponent's panel, so a text is only unique within its own panel.
            foreach (string side in new[] { "PlayerFinishDuelInfoPanel", "OpponentFinishDuelInfoPanel" })
            {
                Transform info = Obj(side, finish).transform;
                foreach (string text in new[] { "PlayerName", "PlayerDamageInflicted", "PlayerStaminaUsed" }) Add<Text>(text, info);
            }
            Obj("PlayerWonBlueArrow", finish);
            Obj("OpponentWonBlueArrow", finish);
            Wire(duel, "ClickOnFinishedPanelContinueButton", parent: finish);
        });
    }

    /// <summary>A duel dragon: its controller and effects, its fire point, mesh and eyes, and where boosts show.</summary>
    static void DuelDragon(GameObject go, bool mouse)
    {
        go.AddComponent<Animal>();
        go.AddComponent<EffectManager>();
        // dragonFirePoint holds the FirePoint child GameObject, made directly on the prefab's
        // root.
        go.AddComponent<MinigameDragonInfo>().dragonFirePoint = Obj("FirePoint", go.transform);
        DragonGrowth growth = go.AddComponent<DragonGrowth>();
        // The growth fields hold the GameObjects of the two renderers, not the renderer
        // components.
        growth.dragonMesh = Add<SkinnedMeshRenderer>("DragonModel", go.transform).gameObject;
        growth.dragonEyes = Add<MeshRenderer>("DragonEyes", go.transform).gameObject;
        // The boost effects hang under CG. For the Mouse dragon CG sits one level deeper, giving
        // go/CorrectionAnim/CG/BoostEffectParent instead of go/CG/BoostEffectParent.
        Obj("BoostEffectParent", Obj("CG", mouse ? Obj("CorrectionAnim", go.transform).transform : go.transform).transform);
    }

    /// <summary>
    /// Makes a named child and sets its position relative to the parent. It returns the transform,
    /// so calls can nest the way ItemTarget's does.
    /// </summary>
    static Transform At(string name, Transform parent, float x, float y, float z)
    {
        Transform t = Obj(name, parent).transform;
        t.localPosition = new Vector3(x, y, z);
        return t;
    }
}
