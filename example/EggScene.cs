// The start's part of the Unity project: the egg scene (choose an egg, hatch a new dragon).
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// The animation event is registered outside the scene builder. It names a method of
    /// GenerateDragonAttributes, which the builder adds to the camera below.
    /// </summary>
    static void RegisterEggScene()
    {
        // the exit camera's clip rolls the new dragon when it ends
        Engine.RegisterAnimationEvent("EggSelectorExitCamera", "GenerateDragonAttributes.GenerateAttributes", 2f);

        Engine.RegisterScene("EggScene", () =>
        {
            GameObject camera = Obj("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            // This Animator becomes the selector's cameraExitAnim. The attribute and colour
            // generators are added to the same camera object, so the clip and
            // GenerateDragonAttributes share a GameObject.
            Animator exitCamera = camera.AddComponent<Animator>();
            camera.AddComponent<GenerateDragonAttributes>();
            camera.AddComponent<GenerateDragonColors>();

            EggSelector selector = Add<EggSelector>("EggSelector");
            selector.cameraExitAnim = exitCamera;
            selector.eggSelectorPanel = Obj("EggSelectorPanel", selector.transform);
            // The tutorial and egg choice panels are made with false, and the loading panel
            // likewise, so they start hidden until the selector shows them.
            selector.tutorialPanel = Obj("TutorialPanel", selector.eggSelectorPanel.transform, false);
            Wire(selector, "ClickOnContinueToEggSelectionPanel", parent: selector.tutorialPanel.transform);
            selector.selectEggPanel = Obj("SelectEggPanel", selector.eggSelectorPanel.transform, false);
            selector.eggImage = Add<Image>("EggImage", selector.selectEggPanel.transform);
            // Two arrow buttons pass -1 and +1 to step the egg index.
            Wire(selector, "ClickChangeEggIndex", -1, selector.selectEggPanel.transform);
            Wire(selector, "ClickChangeEggIndex", 1, selector.selectEggPanel.transform);
            Wire(selector, "ClickConfirmEggSelected", parent: selector.selectEggPanel.transform);
            selector.loadingPanel = Obj("LoadingPanel", selector.transform, false);

            // Ten eggs, Egg_0 to Egg_9, are made at the scene root. Each holds its own index and a
            // link back to the single selector.
            for (int i = 0; i < 10; i++)
            {
                EggClicker egg = Add<EggClicker>("Egg_" + i);
                egg.idSelected = i;
                egg.eggSelectorScript = selector;
            }
        });
    }
}
