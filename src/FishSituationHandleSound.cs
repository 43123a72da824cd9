/*
 * Plays a 3D sound through MasterAudio at this object's position on Start and fades that sound out
 * when the component is disabled.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class FishSituationHandleSound : MonoBehaviour
{

    [SerializeField]
    private AudioSource clip;

    private string groupName;
    private string clipName;
    private PlaySoundResult sfx;

    private void Start()
    {
        if (clip != null)
        {
            // The AudioSource's parent name serves as the sound group, and the AudioSource's own
            // name serves as the variation to play.
            groupName = clip.transform.parent.gameObject.name;
            clipName = clip.gameObject.name;

            if (groupName != string.Empty && clipName != string.Empty)
            {
                sfx = MasterAudio.PlaySound3DAtVector3(groupName, this.transform.position, 1f, null, 0f, clipName);
            }
            else
            {
                sfx = null;
            }
        }
    }

    void OnDisable()
    {
        if (clip != null && sfx != null)
        {
            sfx.ActingVariation.FadeOutNow();
        }
    }
}
