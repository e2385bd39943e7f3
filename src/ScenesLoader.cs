using UnityEngine;

public class ScenesLoader : MonoBehaviour
{
    public static bool loadSplashScreen, loadEggScene, loadMainScene, loadRunBeginnerMinigame, loadSwimBeginnerMinigame, loadFlyBeginnerMinigame, loadDuelMinigame;
}
