/*
 * Plays randomized character voice lines through MasterAudio. Start picks the MasterAudio root for
 * the current context, scans the children of the object CalriVel.GetChildByName returns for
 * soundGroup, and builds one VocalAudioData per VocalType by name substring. PlayVocalSound walks
 * each type's names in order and reshuffles them once all have played, avoiding an immediate
 * repeat. The overloads taking stopOtherSounds stop the group first. When that flag is true, the
 * play is marked prioritized, which blocks every later call until that sound reports it finished.
 */
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;

public class VocalAudioController : MonoBehaviour
{
    /// <summary>
    /// Each value is the index of its list in vocalSounds; _MAX has no list.
    /// </summary>
    public enum VocalType
    {
        VOCAL_SELECTION,
        VOCAL_JUMP,
        VOCAL_YEAH,
        VOCAL_SUPERPOWER,
        VOCAL_DAMAGE,
        VOCAL_CRY,
        VOCAL_WIN,
        VOCAL_FISHING,
        VOCAL_GOAL,
        _MAX
    }

    public string soundGroup = "GroupCharacterMetalerSFX";
    public List<VocalAudioData> vocalSounds = new List<VocalAudioData>();

    public VocalAudioData vocalDataSelection;
    public VocalAudioData vocalDataJumping;
    public VocalAudioData vocalDataYeah;
    public VocalAudioData vocalDataSuperPower;
    public VocalAudioData vocalDataDamage;
    public VocalAudioData vocalDataCrying;
    public VocalAudioData vocalDataWinning;
    public VocalAudioData vocalDataFishing;
    public VocalAudioData vocalDataGoal;

    private PlaySoundResult priorizedSound;
    private bool pauseOtherSounds = false;
    private bool isPriorizedActive = false;
    private bool usePitch = false;
    /// <summary>
    /// Holds the name played last before a reshuffle, which is compared against the new first
    /// entry.
    /// </summary>
    private string lastVocalIndexName;

    private GameObject masterAudioObject;
    private GameObject vocalGroupObject;


    private Transform myTransform;

    /// <summary>
    /// vocalID is the index of the next name to play. It reaches vocalNames.Count after the last
    /// name, which triggers a reshuffle on the next play.
    /// </summary>
    public class VocalAudioData
    {
        public VocalType vocalType;
        public List<string> vocalNames = new List<string>();
        public string vocalGroup;
        public int vocalID = 0;
    }

    void Start()
    {
        if (Singleton<LevelManager>.SharedInstance().isInLevel)
            masterAudioObject = GameObject.Find("LEVEL_MasterAudio");
        else
            masterAudioObject = GameObject.Find("MasterAudio");

        // The object returned here is the one whose children are scanned below.
        vocalGroupObject = CalriVel.GetChildByName(masterAudioObject, soundGroup);

        // Get all sounds in group
        Transform[] audioClips = vocalGroupObject.GetComponentsInChildren<Transform>();

        vocalDataSelection = new VocalAudioData();
        // The scanned transforms include the group object itself. Names are matched by substring,
        // so one clip can land in several lists.
        foreach (Transform audioClip in audioClips)
        {
            if (audioClip.name.Contains("VOCAL_Selection"))
            {
                vocalDataSelection.vocalNames.Add(audioClip.name);
            }
        }

        // Lists are appended in enum order, so a cast VocalType indexes vocalSounds correctly only
        // if the list was empty before Start.
        vocalSounds.Add(vocalDataSelection);

        vocalDataJumping = new VocalAudioData();
        foreach (Transform audioClip in audioClips)
        {
            if (audioClip.name.Contains("VOCAL_Jump"))
            {
                vocalDataJumping.vocalNames.Add(audioClip.name);
            }
        }

        vocalSounds.Add(vocalDataJumping);

        vocalDataYeah = new VocalAudioData();
        foreach (Transform audioClip in audioClips)
        {
            if (audioClip.name.Contains("VOCAL_Yeah"))
            {
                vocalDataYeah.vocalNames.Add(audioClip.name);
            }
        }

        vocalSounds.Add(vocalDataYeah);

        vocalDataSuperPower = new VocalAudioData();

        foreach (Transform audioClip in audioClips)
        {
            if (audioClip.name.Contains("VOCAL_Superpower"))
            {
                vocalDataSuperPower.vocalNames.Add(audioClip.name);
            }
        }

        vocalSounds.Add(vocalDataSuperPower);

        vocalDataDamage = new VocalAudioData();

        foreach (Transform audioClip in audioClips)
        {
            if (audioClip.name.Contains("VOCAL_Damage"))
            {
                vocalDataDamage.vocalNames.Add(audioClip.name);
            }
        }

        vocalSounds.Add(vocalDataDamage);

        vocalDataCrying  = new VocalAudioData();

        foreach (Transform audioClip in audioClips)
        {
            if (audioClip.name.Contains("VOCAL_Lost"))
            {
                vocalDataCrying.vocalNames.Add(audioClip.name);
            }
        }

        vocalSounds.Add(vocalDataCrying);

        vocalDataWinning = new VocalAudioData();

        foreach (Transform audioClip in audioClips)
        {
            if (audioClip.name.Contains("VOCAL_Win"))
            {
                vocalDataWinning.vocalNames.Add(audioClip.name);
            }
        }

        vocalSounds.Add(vocalDataWinning);

        vocalDataFishing = new VocalAudioData();

        foreach (Transform audioClip in audioClips)
        {
            if (audioClip.name.Contains("VOCAL_Fishing"))
            {
                vocalDataFishing.vocalNames.Add(audioClip.name);
            }
        }

        vocalSounds.Add(vocalDataFishing);

        vocalDataGoal = new VocalAudioData();

        foreach (Transform audioClip in audioClips)
        {
            if (audioClip.name.Contains("VOCAL_Goal"))
            {
                vocalDataGoal.vocalNames.Add(audioClip.name);
            }
        }

        vocalSounds.Add(vocalDataGoal);

        myTransform = this.transform;
    }

    /// <summary>
    /// Plays a priorized vocal sound
    /// Sets pauseOtherSounds = stopOtherSounds;
    /// </summary>
    /// <param name="vocalTypeToPlay"></param>
    /// <param name="stopOtherSounds"></param>
    /// <param name="delayTime"></param>
    public void PlayVocalSound(VocalType vocalTypeToPlay, bool stopOtherSounds, float delayTime = 0f)
    {
        // Nothing new plays while a prioritized sound is still running, and the group is not
        // stopped either.
        if (isPriorizedActive)
            return;

        if (stopOtherSounds)
        {
            MasterAudio.StopAllOfSound(soundGroup);
        }

        // The inner overload reads this flag instead of a parameter.
        pauseOtherSounds = stopOtherSounds;

        PlayVocalSound(vocalTypeToPlay, delayTime);
    }

    /// <summary>
    /// Plays a priorized vocal sound
    /// Sets pauseOtherSounds = stopOtherSounds;
    /// </summary>
    /// <param name="vocalTypeToPlay"></param>
    /// <param name="stopOtherSounds"></param>
    /// <param name="usePitching"></param>
    /// <param name="delayTime"></param>
    public void PlayVocalSound(VocalType vocalTypeToPlay, bool stopOtherSounds, bool usePitching, float delayTime = 0f)
    {
        if (isPriorizedActive)
            return;

        if (stopOtherSounds)
        {
            MasterAudio.StopAllOfSound(soundGroup);
        }

        pauseOtherSounds = stopOtherSounds;
        // Pitching applies to the next play only; the inner overload clears it after use.
        usePitch = usePitching;
        PlayVocalSound(vocalTypeToPlay, delayTime);
    }

    public void PlayVocalSound(VocalType vocalTypeToPlay, float delayTime = 0f)
    {
        // The cast enum value indexes the list built in Start, so Start must have run first.
        VocalAudioData vocalData = vocalSounds[(int)vocalTypeToPlay];

        if (vocalData.vocalNames.Count == 0)
            return;

        if (isPriorizedActive)
            return;

        // Example with names A, B, C: after C plays, vocalID is 3 and the last name is C. After
        // the shuffle, if C came first, play starts at index 1 so C is not heard twice in a row.
        if (vocalData.vocalID == vocalData.vocalNames.Count && vocalData.vocalNames.Count > 1)
        {
            lastVocalIndexName = vocalData.vocalNames[vocalData.vocalNames.Count - 1];

            ResortVocals(vocalData.vocalNames);

            //Prevent sounds playing twice
            if (vocalData.vocalNames[0] != lastVocalIndexName)
            {
                vocalData.vocalID = 0;
            }
            else
            {
                vocalData.vocalID = 1;
            }
        }

        float vocalPitch = 1f;
        if (usePitch)
        {
            vocalPitch = Random.Range(0.9f, 1.1f);
            usePitch = false;
        }

        if (pauseOtherSounds)
        {
            priorizedSound = MasterAudio.PlaySound3DAtVector3(soundGroup, myTransform.position, 1f, vocalPitch,
                delayTime, vocalData.vocalNames[vocalData.vocalID]);

            // Priority holds only when a variation actually started. Otherwise the flags reset at
            // once so later calls are not blocked.
            isPriorizedActive = priorizedSound != null && priorizedSound.ActingVariation != null;

            if (isPriorizedActive)
            {
                // When that variation finishes, the priority flags clear and other vocals may play
                // again.
                priorizedSound.ActingVariation.SoundFinished += () =>
                {
                    pauseOtherSounds = false;
                    priorizedSound = null;
                    isPriorizedActive = false;
                };
            }
            else
            {
                pauseOtherSounds = false;
                priorizedSound = null;
            }
        }
        else if (soundGroup != string.Empty && vocalData.vocalNames[vocalData.vocalID] != string.Empty)
        {
            // On the plain path, playback is fire-and-forget, and it is skipped when the group or
            // the chosen name is empty.
            MasterAudio.PlaySound3DAtVector3(soundGroup, myTransform.position, 1f, vocalPitch,
                delayTime, vocalData.vocalNames[vocalData.vocalID]);
        }

        // With a single name, vocalID stays 0 and that name is replayed each time.
        if (vocalData.vocalNames.Count > 1)
        {
            vocalData.vocalID++;
        }
    }

    private void ResortVocals(List<string> vocals)
    {
        // Fisher-Yates shuffle: index i swaps with a random index from i to Count-1, since the int
        // Random.Range excludes its maximum.
        for (int i = 0; i < vocals.Count; i++)
        {
            Swap(vocals, i, Random.Range(i, vocals.Count));
        }
    }

    private void Swap(List<string> arrayObjects, int index1, int index2)
    {
        string tempObject = arrayObjects[index1];
        arrayObjects[index1] = arrayObjects[index2];
        arrayObjects[index2] = tempObject;
    }

    public void StopVocalSounds()
    {
        // Stops every sound in the group, including a prioritized one.
        MasterAudio.StopAllOfSound(soundGroup);
    }
}
