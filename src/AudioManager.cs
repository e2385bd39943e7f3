using UnityEngine;

//plays the game sounds asked for by the other scripts, at the sfx volume
public class AudioManager : MonoBehaviour
{
    public static bool skillUpEnableAudio, itemBoughtAudioEnableAudio, itemUsedFromInventoryEnableAudio, dragonLevelUpAudioEnableAudio, dragonEatingEnableAudio, dragonHeartBeatEnableAudio;

    public AudioSource sfxAudioSource;
    public AudioClip skillUpClip, itemBoughtClip, itemUsedFromInventoryClip, dragonLevelUpClip, dragonEatingClip;

    void Update()
    {
        PlayIfRaised(ref skillUpEnableAudio, skillUpClip);
        PlayIfRaised(ref itemBoughtAudioEnableAudio, itemBoughtClip);
        PlayIfRaised(ref itemUsedFromInventoryEnableAudio, itemUsedFromInventoryClip);
        PlayIfRaised(ref dragonLevelUpAudioEnableAudio, dragonLevelUpClip);
        PlayIfRaised(ref dragonEatingEnableAudio, dragonEatingClip);
    }

    //play the clip of a raised flag once and clear it
    void PlayIfRaised(ref bool flag, AudioClip clip)
    {
        if (flag)
        {
            flag = false;
            sfxAudioSource.PlayOneShot(clip, DataStorage.sfxAudioSlider / 100f);
        }
    }
}
