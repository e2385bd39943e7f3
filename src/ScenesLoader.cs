/*
 * Turns static flags into scene loads once per frame. Other scripts raise a flag, and Update
 * checks the flags in a fixed order; it clears each raised one and loads its scene by name, so
 * each name must match a scene in the build.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

//loads the scene asked for by the other scripts
public class ScenesLoader : MonoBehaviour
{
    public static bool loadSplashScreen, loadEggScene, loadMainScene, loadRunBeginnerMinigame, loadSwimBeginnerMinigame, loadFlyBeginnerMinigame, loadDuelMinigame;

    void Update()
    {
        LoadSceneIfRaised(ref loadSplashScreen, "SplashScreen");
        LoadSceneIfRaised(ref loadEggScene, "EggScene");
        LoadSceneIfRaised(ref loadMainScene, "MainScene_1");
        LoadSceneIfRaised(ref loadRunBeginnerMinigame, "RunBeginnerMinigame");
        LoadSceneIfRaised(ref loadSwimBeginnerMinigame, "SwimBeginnerMinigame");
        LoadSceneIfRaised(ref loadFlyBeginnerMinigame, "FlyBeginnerMinigame");
        LoadSceneIfRaised(ref loadDuelMinigame, "DuelMinigame");
    }

    //load the scene of a raised flag and clear it
    void LoadSceneIfRaised(ref bool flag, string sceneName)
    {
        if (flag)
        {
            // The flag is cleared before the load because static fields outlive the scene change;
            // a flag left raised would load the same scene again on the next frame.
            flag = false;
            Debug.Log("LOAD SCENE " + sceneName);
            SceneManager.LoadScene(sceneName);
        }
    }
}
