/*
 * Plays one-shot actions on the spawned dragon's MalbersAnimations Animal component when other
 * code sets one of the static request flags. Each frame, Update first makes sure it holds the
 * Animal from InstantiateDragon.dragonInstantiated, then checks each flag in a fixed order. A
 * handler clears its flag before calling SetAction with its action number, so each request fires
 * once. Several flags set in the same frame all run within that one Update, in the order written.
 */
using UnityEngine;
using MalbersAnimations;

public class DragonAnimations : MonoBehaviour
{
    /// <summary>
    /// Fetched lazily in Update because the dragon is spawned by InstantiateDragon, possibly after
    /// this component starts.
    /// </summary>
    Animal dragonSelectedScript;

    public static bool startDragonEatAnimation;
    public static bool startDragonHappyAnimation;
    public static bool startDragonNoAnimation;
    public static bool startDragonPetAnimation;
    public static bool startDragonLevelUpAnimation;
    public static bool startDragonDigAnimation;

    void Update()
    {
        // Retries every frame while null. If dragonInstantiated itself is still null, the
        // GetComponent call has no object to run on.
        if (dragonSelectedScript == null)
        {
            dragonSelectedScript = InstantiateDragon.dragonInstantiated.GetComponent<Animal>();
        }
        if (startDragonEatAnimation)
        {
            StartDragonEatAnimation();
        }
        if (startDragonHappyAnimation)
        {
            StartDragonHappyAnimation();
        }
        if (startDragonNoAnimation)
        {
            StartDragonNoAnimation();
        }
        if (startDragonPetAnimation)
        {
            StartDragonPetAnimation();
        }
        if (startDragonLevelUpAnimation)
        {
            StartDragonLevelUpAnimation();
        }
        if (startDragonDigAnimation)
        {
            StartDragonDigAnimation();
        }
    }

    void StartDragonEatAnimation()
    {
        // The flag is cleared before SetAction so the request is consumed even though the action
        // call comes after it.
        startDragonEatAnimation = false;
        dragonSelectedScript.SetAction(2);
    }
    void StartDragonHappyAnimation()
    {
        startDragonHappyAnimation = false;
        dragonSelectedScript.SetAction(101);
    }
    void StartDragonNoAnimation()
    {
        startDragonNoAnimation = false;
        dragonSelectedScript.SetAction(108);
    }
    void StartDragonPetAnimation()
    {
        startDragonPetAnimation = false;
        dragonSelectedScript.SetAction(3);
    }
    void StartDragonLevelUpAnimation()
    {
        startDragonLevelUpAnimation = false;
        dragonSelectedScript.SetAction(4);
    }
    void StartDragonDigAnimation()
    {
        startDragonDigAnimation = false;
        dragonSelectedScript.SetAction(1);
    }
}
