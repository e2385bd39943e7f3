/*
 * Scales a dragon's body parts with its level. Each part's scale moves linearly from its min at
 * level 0 to its max at level 50. Start reads the level from DataStorage and calls
 * GetDragonLevelInfo, which works out and caches a per-level step for each part and then calls
 * SetDragonSize. SetDragonSize only reuses those cached steps, so it must not run before
 * GetDragonLevelInfo has filled them. With autoGrowth on, SetDragonSize also raises the level by
 * one each second, starting 2 seconds in, until level 50. Update handles two one-shot requests: a
 * minigame level override and a static reload flag.
 */
using UnityEngine;

public class DragonGrowth : MonoBehaviour
{
    /// <summary>
    /// Wing entry i scales left joint i and right joint i by the same factor, so both joint arrays
    /// need at least as many entries as wingsMinSizeValues.
    /// </summary>
    [Space(5), Header("Wings")]
    public GameObject[] leftWingsJoints;
    public GameObject[] rightWingsJoints;

    /// <summary>
    /// Ears are scaled only when this array has more than one entry, and then only entries 0 and 1
    /// are touched.
    /// </summary>
    [Space(5), Header("Ears")]
    public GameObject[] earsJoints = new GameObject[2];

    [Space(5), Header("Head")]
    public GameObject headScaler;

    [Space(5), Header("Neck")]
    public GameObject[] neckJoints = new GameObject[2];

    [Space(5), Header("Legs")]
    public GameObject[] leftLegsJoints;
    public GameObject[] rightLegsJoints;

    [Space(5), Header("Tail")]
    public GameObject[] tailJoints;


    [Space(5), Header("Main Body")]
    public GameObject mainBodyScaler;

    public GameObject dragonMesh;
    public GameObject dragonEyes;

    /// <summary>
    /// Copied into dragonLevel when setMinigameDragonInfo is raised. The flag is cleared in that
    /// same Update, so each raise applies the level once.
    /// </summary>
    public int minigameDragonLevel;
    public bool setMinigameDragonInfo;

    /// <summary>
    /// When true, every SetDragonSize call adds one to dragonLevel up to 50, including the call at
    /// the end of GetDragonLevelInfo.
    /// </summary>
    public bool autoGrowth = false;

    public int dragonLevel;

    public int dragonType;

    /// <summary>
    /// Each part's arrays line up by index. The loops run over the Min array's length and use the
    /// same i for Max, DifOnLevels, ActualSize and the joint arrays, so if any of them is shorter
    /// the loop throws IndexOutOfRangeException.
    /// </summary>
    public float[] wingsMinSizeValues;
    public float[] wingsMaxSizeValues;
    public float[] wingsSizeDifOnLevels;
    public float[] wingsActualSize;

    public float earsMinSizeValue;
    public float earsMaxSizeValue;
    public float earsSizeDifOnLevels;
    public float earsActualSize;

    public float headMinSizeValue;
    public float headMaxSizeValue;
    public float headsSizeDifOnLevels;
    public float headActualSize;

    public float[] neckMinSizeValues;
    public float[] neckMaxSizeValues;
    public float[] neckSizeDifOnLevels;
    public float[] neckActualSize;

    public float[] legsMinSizeValues;
    public float[] legsMaxSizeValues;
    public float[] legsSizeDifOnLevels;
    public float[] legsActualSize;

    public float[] tailMinSizeValues;
    public float[] tailMaxSizeValues;
    public float[] tailSizeDifOnLevels;
    public float[] tailActualSize;

    public float mainMinBodySizeValue;
    public float mainMaxBodySizeValue;
    public float mainBodySizeDifOnLevels;
    public float mainBodyActualSize;


    /// <summary>
    /// Static, so any script can ask for a reload of the level from DataStorage. Update clears it
    /// once the reload is done.
    /// </summary>
    public static bool getInfoSizeForNewLevel;

    void Start()
    {
        // Has to run before the repeating SetDragonSize, because it fills in the per-level step
        // values that SetDragonSize reads.
        GetDragonLevelInfo();

        if(autoGrowth)
            InvokeRepeating(nameof(SetDragonSize), 2, 1);
    }

    private void Update()
    {
        if(setMinigameDragonInfo)
        {
            setMinigameDragonInfo = false;
            dragonLevel = minigameDragonLevel;
            SetDragonSize();
        }

        if(getInfoSizeForNewLevel)
        {
            GetDragonLevelInfo();
            getInfoSizeForNewLevel = false;
        }
    }


    /// <summary>
    /// Works out each step as (max - min) / 50 so that level 50 lands exactly on max, then applies
    /// min + step * level. Example: min 0.5 and max 1.5 give a step of 0.02, and level 10 gives a
    /// scale of 0.7. Levels above 50 are not clamped here and scale past max.
    /// </summary>
    void GetDragonLevelInfo()
    {
        dragonLevel = DataStorage.dragonLevel;

        for (int i = 0; i < wingsMinSizeValues.Length; i++)
        {
            wingsSizeDifOnLevels[i] = (wingsMaxSizeValues[i] - wingsMinSizeValues[i]) / 50f;
            wingsActualSize[i] = wingsMinSizeValues[i] + wingsSizeDifOnLevels[i] * dragonLevel;
            leftWingsJoints[i].transform.localScale = new Vector3(wingsActualSize[i], wingsActualSize[i], wingsActualSize[i]);
            rightWingsJoints[i].transform.localScale = new Vector3(wingsActualSize[i], wingsActualSize[i], wingsActualSize[i]);
        }
        if(earsJoints.Length > 1)
        {
            earsSizeDifOnLevels = (earsMaxSizeValue - earsMinSizeValue) / 50f;
            earsActualSize = earsMinSizeValue + earsSizeDifOnLevels * dragonLevel;
            earsJoints[0].transform.localScale = new Vector3(earsActualSize, earsActualSize, earsActualSize);
            earsJoints[1].transform.localScale = new Vector3(earsActualSize, earsActualSize, earsActualSize);
        }

        headsSizeDifOnLevels = (headMaxSizeValue - headMinSizeValue) / 50f;
        headActualSize = headMinSizeValue + headsSizeDifOnLevels * dragonLevel;
        headScaler.transform.localScale = new Vector3(headActualSize, headActualSize, headActualSize);

        for (int i = 0; i < neckMinSizeValues.Length; i++)
        {
            neckSizeDifOnLevels[i] = (neckMaxSizeValues[i] - neckMinSizeValues[i]) / 50f;
            neckActualSize[i] = neckMinSizeValues[i] + neckSizeDifOnLevels[i] * dragonLevel;
            neckJoints[i].transform.localScale = new Vector3(neckActualSize[i], neckActualSize[i], neckActualSize[i]);
        }

        for (int i = 0; i < legsMinSizeValues.Length; i++)
        {
            legsSizeDifOnLevels[i] = (legsMaxSizeValues[i] - legsMinSizeValues[i]) / 50f;
            legsActualSize[i] = legsMinSizeValues[i] + legsSizeDifOnLevels[i] * dragonLevel;
            leftLegsJoints[i].transform.localScale = new Vector3(legsActualSize[i], legsActualSize[i], legsActualSize[i]);
            rightLegsJoints[i].transform.localScale = new Vector3(legsActualSize[i], legsActualSize[i], legsActualSize[i]);
        }

        for (int i = 0; i < tailMinSizeValues.Length; i++)
        {
            tailSizeDifOnLevels[i] = (tailMaxSizeValues[i] - tailMinSizeValues[i]) / 50f;
            tailActualSize[i] = tailMinSizeValues[i] + tailSizeDifOnLevels[i] * dragonLevel;
            tailJoints[i].transform.localScale = new Vector3(tailActualSize[i], tailActualSize[i], tailActualSize[i]);
        }

        mainBodySizeDifOnLevels = (mainMaxBodySizeValue - mainMinBodySizeValue) / 50f;
        mainBodyActualSize = mainMinBodySizeValue + mainBodySizeDifOnLevels * dragonLevel;
        mainBodyScaler.transform.localScale = new Vector3(mainBodyActualSize, mainBodyActualSize, mainBodyActualSize);

        // Applies the same scales again. With autoGrowth on it first raises the level, so the
        // scale left on screen is for the stored level plus one.
        SetDragonSize();
    }

    /// <summary>
    /// Reads the DifOnLevels values cached by GetDragonLevelInfo rather than working them out
    /// again, so min or max changes take effect only after the next reload.
    /// </summary>
    void SetDragonSize()
    {
        // Growth stops at 50, the level where every part reaches its max.
        if (autoGrowth && dragonLevel < 50)
            dragonLevel++;

        for (int i = 0; i < wingsMinSizeValues.Length; i++)
        {
            wingsActualSize[i] = wingsMinSizeValues[i] + wingsSizeDifOnLevels[i] * dragonLevel;
            leftWingsJoints[i].transform.localScale = new Vector3(wingsActualSize[i], wingsActualSize[i], wingsActualSize[i]);
            rightWingsJoints[i].transform.localScale = new Vector3(wingsActualSize[i], wingsActualSize[i], wingsActualSize[i]);
        }
        if (earsJoints.Length > 1)
        {
            earsActualSize = earsMinSizeValue + earsSizeDifOnLevels * dragonLevel;
            earsJoints[0].transform.localScale = new Vector3(earsActualSize, earsActualSize, earsActualSize);
            earsJoints[1].transform.localScale = new Vector3(earsActualSize, earsActualSize, earsActualSize);
        }

        headActualSize = headMinSizeValue + headsSizeDifOnLevels * dragonLevel;
        headScaler.transform.localScale = new Vector3(headActualSize, headActualSize, headActualSize);

        for (int i = 0; i < neckMinSizeValues.Length; i++)
        {
            neckActualSize[i] = neckMinSizeValues[i] + neckSizeDifOnLevels[i] * dragonLevel;
            neckJoints[i].transform.localScale = new Vector3(neckActualSize[i], neckActualSize[i], neckActualSize[i]);
        }

        for (int i = 0; i < legsMinSizeValues.Length; i++)
        {
            legsActualSize[i] = legsMinSizeValues[i] + legsSizeDifOnLevels[i] * dragonLevel;
            leftLegsJoints[i].transform.localScale = new Vector3(legsActualSize[i], legsActualSize[i], legsActualSize[i]);
            rightLegsJoints[i].transform.localScale = new Vector3(legsActualSize[i], legsActualSize[i], legsActualSize[i]);
        }

        for (int i = 0; i < tailMinSizeValues.Length; i++)
        {
            tailActualSize[i] = tailMinSizeValues[i] + tailSizeDifOnLevels[i] * dragonLevel;
            tailJoints[i].transform.localScale = new Vector3(tailActualSize[i], tailActualSize[i], tailActualSize[i]);
        }

        mainBodyActualSize = mainMinBodySizeValue + mainBodySizeDifOnLevels * dragonLevel;
        mainBodyScaler.transform.localScale = new Vector3(mainBodyActualSize, mainBodyActualSize, mainBodyActualSize);
    }
}
