using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static bool skillUpEnableAudio, itemBoughtAudioEnableAudio, itemUsedFromInventoryEnableAudio, dragonLevelUpAudioEnableAudio, dragonEatingEnableAudio, dragonHeartBeatEnableAudio;
}
