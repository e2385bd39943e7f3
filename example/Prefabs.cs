// The start's part of the Unity project: the prefabs that the main scene loads (the player's dragons, the dragon
// eggs, the food and crystal props, the fruit trees) and the dragon models that other scenes' dragons can share.
using MalbersAnimations;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    public static readonly string[] DragonTypes = { "Tiger", "Sea", "Mouse" };
    static readonly string[] EggColours = { "Black", "Blue", "Green", "Grey", "Orange", "Pink", "Purple", "Red", "White", "Yellow" };
    static readonly string[] Foods = { "Apple", "Apricot", "Banana", "Blueberry", "Mango", "Orange", "Strawberry", "Watermelon", "Chicken Leg",
        "Bread", "Cupcake", "Gingerbread Cookie", "Apple Pie", "Pretzel", "Steak", "Turkey", "Ausshroom", "Beschroom", "Enshroom", "Gluckshroom",
        "Heilenshroom", "Starkshroom", "Pill" };
    static readonly string[] Crystals = { "Fly Crystal", "Medium Fly Crystal", "Big Fly Crystal", "Power Crystal", "Medium Power Crystal",
        "Big Power Crystal", "Run Crystal", "Medium Run Crystal", "Big Run Crystal", "Swim Crystal", "Medium Swim Crystal", "Big Swim Crystal" };
    static readonly string[] Fruits = { "Apple", "Apricot", "Banana", "Blueberry", "Mango", "Orange", "Strawberry" };

    static void RegisterMainScenePrefabs()
    {
        foreach (string type in DragonTypes) Engine.RegisterPrefab("Prefabs/Dragons/" + type, go => PlayerDragon(go, type));
        foreach (string colour in EggColours) Engine.RegisterPrefab("Prefabs/Dragon Eggs/" + colour + " Egg", go => go.AddComponent<DragonEgg>());
        // thrown at the dragon, gone a while after the dragon eats it (InventoryItems enables the timer)
        foreach (string food in Foods) Engine.RegisterPrefab("Prefabs/Props/Food/" + food, Prop);
        foreach (string crystal in Crystals) Engine.RegisterPrefab("Prefabs/Props/Crystal/" + crystal, Prop);
        // a grown tree with places for its fruits (20, the most a tree bears) and the sapling planted from the inventory
        foreach (string fruit in Fruits)
        {
            Engine.RegisterPrefab("Prefabs/Trees, Plants/" + fruit + " Tree", go => { go.AddComponent<TreeInfo>(); Objs("Fruit", 20, go.transform, false); });
            Engine.RegisterPrefab("Prefabs/Trees, Plants/" + fruit + " Tree Branch", go => go.AddComponent<TreeInfo>());
        }
    }

    static void Prop(GameObject go)
    {
        go.AddComponent<ThrowObject>().firingAngle = 45f;
        DestroyFoodTimer timer = go.AddComponent<DestroyFoodTimer>();
        timer.timetToDissapear = 3f;
        timer.enabled = false;
    }

    /// <summary>The player's dragon of a type (Tiger, Sea, Mouse), tagged "Player": the animal and its input, the
    /// growth joints, the mesh and eyes, the places the scripts find under it and the thought bubble over it.</summary>
    public static void PlayerDragon(GameObject go, string type)
    {
        go.tag = "Player";
        go.AddComponent<Animal>();
        go.AddComponent<MalbersInput>();
        GameObject mesh = Obj("PlayerDragonSkinnedMesh", go.transform);
        mesh.AddComponent<SkinnedMeshRenderer>();
        Growth(go, mesh, "DragonEyes");
        Obj("FoodInstantiatePlace", go.transform);
        Obj("CrystalPivotPoint", go.transform);
        Obj("LaserPivot", go.transform);
        Obj("BoostEffectParent", Obj("CG", type == "Mouse" ? Obj("CorrectionAnim", go.transform).transform : go.transform).transform);
        Add<Image>("ThoughtsImage", Obj("DragonMoodCanvas", go.transform).transform);
    }

    /// <summary>A dragon model of a type with its growth joints (sized by level) and a mesh named as its users find it.</summary>
    public static GameObject DragonModel(string name, string meshName, Transform parent, bool active = true)
    {
        GameObject go = Obj(name, parent, active);
        GameObject mesh = Obj(meshName, go.transform);
        mesh.AddComponent<SkinnedMeshRenderer>();
        Growth(go, mesh, "Eyes");
        return go;
    }

    /// <summary>DragonGrowth with its joints (wings, ears, head, neck, legs, tail, body) and their sizes at level 0 and 50.</summary>
    public static DragonGrowth Growth(GameObject dragon, GameObject mesh, string eyesName)
    {
        DragonGrowth g = dragon.AddComponent<DragonGrowth>();
        Transform body = (g.mainBodyScaler = Obj("Body", dragon.transform)).transform;
        g.neckJoints = Objs("Neck", 2, body);
        Transform head = (g.headScaler = Obj("Head", g.neckJoints[1].transform)).transform;
        g.earsJoints = Objs("Ear", 2, head);
        (g.dragonEyes = Obj(eyesName, head)).AddComponent<MeshRenderer>();
        g.dragonMesh = mesh;
        g.leftWingsJoints = Objs("LeftWing", 3, body);
        g.rightWingsJoints = Objs("RightWing", 3, body);
        g.leftLegsJoints = Objs("LeftLeg", 2, body);
        g.rightLegsJoints = Objs("RightLeg", 2, body);
        g.tailJoints = Objs("Tail", 3, body);
        Sizes(3, 0.6f, 1.4f, out g.wingsMinSizeValues, out g.wingsMaxSizeValues, out g.wingsSizeDifOnLevels, out g.wingsActualSize);
        Sizes(2, 0.7f, 1.2f, out g.neckMinSizeValues, out g.neckMaxSizeValues, out g.neckSizeDifOnLevels, out g.neckActualSize);
        Sizes(2, 0.7f, 1.3f, out g.legsMinSizeValues, out g.legsMaxSizeValues, out g.legsSizeDifOnLevels, out g.legsActualSize);
        Sizes(3, 0.6f, 1.3f, out g.tailMinSizeValues, out g.tailMaxSizeValues, out g.tailSizeDifOnLevels, out g.tailActualSize);
        g.earsMinSizeValue = 0.8f; g.earsMaxSizeValue = 1.2f;
        g.headMinSizeValue = 0.9f; g.headMaxSizeValue = 1.3f;
        g.mainMinBodySizeValue = 0.5f; g.mainMaxBodySizeValue = 1.5f;
        return g;
    }

    static void Sizes(int joints, float min, float max, out float[] mins, out float[] maxs, out float[] difs, out float[] actual)
    {
        mins = new float[joints]; maxs = new float[joints]; difs = new float[joints]; actual = new float[joints];
        for (int i = 0; i < joints; i++) { mins[i] = min; maxs[i] = max; }
    }
}
