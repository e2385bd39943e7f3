// The start's part of the Unity project: the three race scenes (run, swim, fly), the racing and rendered dragon
// prefabs, and the race cameras' animation events.
using MalbersAnimations;
using MalbersAnimations.Utilities;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The metres from each lane's start to its goal.</summary>
    public const float RaceLength = 100f;

    /// <summary>
    /// Registers three prefab variants per dragon type (land racer, water racer, rendered) plus the
    /// two camera animation events and the three race scenes, whose IDs 0, 1 and 2 (run, swim, fly)
    /// reach RaceScene as minigameID.
    /// </summary>
    static void RegisterRaceScenes()
    {
        for (int t = 0; t < 3; t++)
        {
            // Each lambda needs its own copy of the loop index. A lambda that captured t itself
            // would share one variable and read it as 3 after the loop, which is past the end of
            // DragonTypes.
            int type = t;
            Engine.RegisterPrefab("Prefabs/Dragons/Minigames/" + DragonTypes[t], go => RacingDragon(go, type, false));
            Engine.RegisterPrefab("Prefabs/Dragons/Minigames/Water/" + DragonTypes[t], go => RacingDragon(go, type, true));
            // The rendered dragon does not depend on its type, so the method group is passed
            // directly.
            Engine.RegisterPrefab("Prefabs/Dragons/MinigamesRendered/" + DragonTypes[t], RenderedDragon);
        }
        // the race camera's intro clip ends once the dragons stand at the start; the second camera's clip shows the goal
        Engine.RegisterAnimationEvent("RaceIntroCamera", "MinigameCamera.SetCameraPosition", 4f);
        Engine.RegisterAnimationEvent("RaceGoalCamera", "MinigameCamera.SetDragonRacePlaces", 2f);
        Engine.RegisterScene("RunBeginnerMinigame", () => RaceScene(0));
        Engine.RegisterScene("SwimBeginnerMinigame", () => RaceScene(1));
        Engine.RegisterScene("FlyBeginnerMinigame", () => RaceScene(2));
    }

    static void RaceScene(int minigameID)
    {
        // Only ID 2 flies, and freezeJump is its opposite, so the run and swim races freeze
        // jumping and the fly race does not.
        bool fly = minigameID == 2;
        float height = fly ? 4f : 0f;   // the fly race is flown 4 m up, where its coins are

        RaceMinigame race = Add<RaceMinigame>("RaceMinigame");
        race.minigameID = minigameID;
        race.flyMinigame = fly;
        race.freezeJump = !fly;
        race.timeLeftSecondsAmount = 60;
        race.firstCoinsPrize = 100;
        race.firstCrystalsPrize = 3;
        race.secondCoinsPrize = 60;
        race.secondCrystalPrize = 2;
        race.thirdCoinsPrize = 30;
        race.thirdCrystalPrize = 1;
        race.globalRecordCoinsPrize = 200;
        race.globalRecordCrystalsPrize = 5;
        race.coinsRangePercentage = 70;
        // The prefabs registered in RegisterRaceScenes are loaded by path, so for the swim race
        // (ID 1) type 1 resolves to "Prefabs/Dragons/Minigames/Water/Sea". The array is indexed
        // here, not created, so it must already hold at least three slots.
        for (int t = 0; t < 3; t++)   // the swim race's dragons start in the water
            race.minigameDragonsPrefab[t] = (GameObject)Resources.Load("Prefabs/Dragons/Minigames/" + (minigameID == 1 ? "Water/" : "") + DragonTypes[t]);
        // Sources and maximum volumes are parallel one-element arrays, paired by index.
        race.backgroundAudioSource = new[] { Add<AudioSource>("BackgroundMusic") };
        race.backgroundAudioMaxVolume = new[] { 60f };
        race.sfxAudioSource = new[] { Add<AudioSource>("RaceSounds") };
        race.sfxAudioMaxVolume = new[] { 100f };
        Add<MiniGameDatabaseManager>("MiniGameDatabaseManager");
        Add<SetMinigameDragonsColors>("SetMinigameDragonsColors");

        // six lanes 3 m apart, each with its start, its goal and its path of 11 coins
        Transform coinPath = Obj("CoinPath").transform;
        for (int lane = 0; lane < 6; lane++)
        {
            // This centres the six lanes on x = 0, 3 m apart: lane 0 gives (0 - 2.5) * 3 = -7.5
            // and lane 5 gives 7.5.
            float x = (lane - 2.5f) * 3f;
            Obj("DragonInstantiatePlace" + (lane + 1)).transform.position = new Vector3(x, height, 0f);
            Obj("DragonGoal_" + (lane + 1)).transform.position = new Vector3(x, height, RaceLength);
            // Path names count lanes from 0, while the start and goal names above count from 1.
            Transform path = Obj("Path (" + lane + ")", coinPath).transform;
            for (int c = 0; c < 11; c++)
            {
                BoxCollider coin = Add<BoxCollider>("Coin (" + c + ")", path);
                coin.isTrigger = true;
                coin.center = new Vector3(0f, 1f, 0f);
                // Coins run from z = 10 (c = 0) to z = 10 + 10 * 8 = 90, so all eleven lie before
                // the goal at RaceLength = 100.
                coin.transform.position = new Vector3(x, height, 10f + c * 8f);
                coin.gameObject.AddComponent<MinigameCoin>();
            }
        }

        Camera main = Add<Camera>("Main Camera");
        // The main camera sits 4 m above the race height and 8 m behind the start line at z = 0.
        main.transform.position = new Vector3(0f, height + 4f, -8f);
        main.gameObject.AddComponent<MinigameCamera>().isMainCamera = true;
        main.gameObject.AddComponent<Animator>().defaultState = "RaceIntroCamera";
        Camera second = Add<Camera>("SecondCamera");
        // The second camera looks back from beyond the goal, at z = 110 for the 100 m race.
        second.transform.position = new Vector3(0f, height + 6f, RaceLength + 10f);
        second.gameObject.AddComponent<MinigameCamera>();
        second.gameObject.AddComponent<Animator>().defaultState = "RaceGoalCamera";
        // The final camera stands 3 m up and 8 m back from the podium at x = -100, away from the
        // track and from the rendered-dragon spawn at x = 200.
        Add<Camera>("FinalCamera").transform.position = new Vector3(-100f, 3f, -8f);
        Obj("RenderedDragonSpawnPlace").transform.position = new Vector3(200f, 0f, 0f);
        Transform podium = Obj("DragonWinersPlaces").transform;
        podium.position = new Vector3(-100f, 0f, 0f);
        // First place stands highest and in the centre (2 m). Second (1 m) is to the left and
        // third (0.5 m) to the right.
        Obj("FirstPlaceInstantiatePlace", podium).transform.localPosition = new Vector3(0f, 2f, 0f);
        Obj("SecondPlaceInstantiatePlace", podium).transform.localPosition = new Vector3(-3f, 1f, 0f);
        Obj("ThirdPlaceInstantiatePlace", podium).transform.localPosition = new Vector3(3f, 0.5f, 0f);

        Transform ui = Obj("RaceCanvas").transform;
        Add<Text>("GameStageDisplay", ui);
        Obj("GoalImageGO", ui);
        Transform hud = Obj("MainUIPanel", ui).transform;
        foreach (string name in new[] { "YourRecordOnGame", "GlobalRecord", "TimeLeft", "CoinsCollectedByPlayerAmount", "PlayerDragonPositionPlace", "PlayerStaminaPoints" })
            Add<Text>(name, hud);
        Add<Slider>("PlayerDragonStaminaSlider", hud);
        Wire(race, "ClickPauseButton", parent: hud);
        race.specialBoostPanel = Obj("SpecialBoostPanel", hud);
        race.specialBoostTimer = Add<Text>("SpecialBoostTimer", race.specialBoostPanel.transform);
        race.specialBoostIcon = Add<Image>("SpecialBoostIcon", race.specialBoostPanel.transform);
        race.specialBoostTitle = Add<Text>("SpecialBoostTitle", race.specialBoostPanel.transform);
        race.mobileControllerPanel = Obj("MobileController", ui);

        Transform pause = Obj("PausePanel", ui).transform;
        Wire(race, "ClosePausePanel", parent: pause);
        Wire(race, "ClickSettingsButton", parent: pause);
        // The third argument false creates the settings panel inactive, the same active flag that
        // DragonModel passes through to Obj.
        race.settingsPanel = Obj("SettingsPanel", pause, false);
        race.backgroundAudioSlider = Slider("BackgroundAudioSlider", race.settingsPanel.transform, 100);
        // The lambda discards the new value v, so each handler is called with no argument.
        race.backgroundAudioSlider.onValueChanged.AddListener(v => race.BackgroundAudioSliderChangeValue());
        race.sfxAudioSlider = Slider("SfxAudioSlider", race.settingsPanel.transform, 100);
        race.sfxAudioSlider.onValueChanged.AddListener(v => race.SfxAudioSliderChangeValue());
        Wire(race, "ClickCloseSettingsButton", parent: race.settingsPanel.transform);

        // the results: found by name first, then hidden by the race
        Transform finish = Obj("FinishRacePanel", ui).transform;
        Add<Text>("RacePositionWon", finish);
        Obj("PersonalRecordPanel", finish);
        Obj("GlobalRecordPanel", finish);
        Transform reward = Obj("RewardPanel", finish).transform;
        Add<Text>("CoinsAmount", reward);
        Add<Image>("CristalImage", reward);
        Add<Text>("CristalRewardAmount", reward);
        Wire(race, "ClickFinishRaceButton", button: Add<Button>("ContinueButton", finish));
        // One result row is built per lane, six in all, with suffixes _1 to _6.
        for (int n = 1; n <= 6; n++)
        {
            Transform row = Obj("ResultRow_" + n, finish).transform;
            Add<RawImage>("DragonRenderedImage_" + n, row);
            Add<Text>("DragonName_" + n, row);
            Add<Text>("DragonRaceTime_" + n, row);
            Add<Text>("CoinsCollected_" + n, row);
            Add<Text>("CrystalsCollected_" + n, Obj("DragonCrystalRewardPanel_" + n, row).transform);
        }
    }

    /// <summary>A racing dragon: the Malbers animal and its input, its race info, growth and effects, a body that
    /// takes the coins it reaches, its model and eyes, and the canvas over it (stamina, place, name).</summary>
    static void RacingDragon(GameObject go, int type, bool inWater)
    {
        // Swimming is turned on only for the prefabs registered under Water/, which only the swim
        // race loads.
        go.AddComponent<Animal>().swim = inWater;
        go.AddComponent<MalbersInput>();
        go.AddComponent<MinigameDragonInfo>();
        DragonModel(go, go.AddComponent<DragonGrowth>());
        go.AddComponent<EffectManager>();
        // The box spans y from 0 to 2 because it is 2 m tall and centred 1 m up, matching the
        // coins' colliders, which are also raised 1 m. Unity raises trigger events only when one
        // of the two colliders has a Rigidbody, which the next step adds.
        BoxCollider body = go.AddComponent<BoxCollider>();
        body.center = new Vector3(0f, 1f, 0f);
        body.size = new Vector3(1f, 2f, 2f);
        go.AddComponent<Rigidbody>();
        Transform canvas = Obj("DragonCanvas", go.transform).transform;
        Add<Slider>("StaminaSlider", canvas);
        Add<Text>("DragonRacePlace", canvas);
        Add<Text>("DragonName", canvas);
        // Type 2 is DragonTypes[2], "Mouse". As in PlayerDragon, only the Mouse dragon gets the
        // extra CorrectionAnim level between its root and CG.
        Obj("BoostEffectParent", Obj("CG", type == 2 ? Obj("CorrectionAnim", go.transform).transform : go.transform).transform);
    }

    /// <summary>A dragon for the results' pictures: its model and eyes, and the camera that renders it.</summary>
    static void RenderedDragon(GameObject go)
    {
        // The rendered dragon gets only growth, model and eyes, with no animal, input or collider.
        DragonModel(go, go.AddComponent<DragonGrowth>());
        Add<Camera>("RenderedCameraPlace", go.transform);
    }

    /// <summary>
    /// This two-argument overload sets only the mesh and the eyes, and parents the eyes under the
    /// mesh. The public DragonModel instead builds the full joint hierarchy through Growth.
    /// </summary>
    static void DragonModel(GameObject go, DragonGrowth growth)
    {
        growth.dragonMesh = Add<SkinnedMeshRenderer>("DragonModel", go.transform).gameObject;
        growth.dragonEyes = Add<MeshRenderer>("DragonEyes", growth.dragonMesh.transform).gameObject;
    }
}
