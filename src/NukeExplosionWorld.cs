/*
 * Plays the full-screen nuke explosion while game time is frozen. Start sets Time.timeScale to 0,
 * collects the child particle systems and mutes the SFX and Vocals buses. Update advances those
 * particles by hand using real time. Once timer seconds of real time have passed, it spawns
 * fallout, restores music and bus volumes from the player's saved settings and destroys itself.
 * OnDestroy then resumes time at scale 1, or keeps it at 0 if the level is paused.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class NukeExplosionWorld : MonoBehaviour {

    [SerializeField]
    private SpriteRenderer background;
    [SerializeField]
    private GameObject fallout;

    [SerializeField]
    private string explosionSoundGroup;
    [SerializeField]
    private string soundInGroup;

    [SerializeField]
    private float timer = 4;
    

    float dtTimer;
    float rtTimer;
    private ParticleSystem[] particles;
    private float lastTime;
    private float timeScale;

    float camSize;                      // init cam size
    Camera[] cameras;                   // main cam and gui cams
    GameObject cam;


    void Start()
    {
        
        cam = Camera.main.gameObject;
        cameras = cam.GetComponentsInChildren<Camera>();

        Time.timeScale = 0;
        particles = GetComponentsInChildren<ParticleSystem>();
        lastTime = Time.realtimeSinceStartup;
        timeScale = 1;
        
        // The buses are muted only when the explosion sound is set, while the restore in Update
        // runs either way.
        if (explosionSoundGroup != string.Empty && soundInGroup != string.Empty)
        {
            MasterAudio.PlaySound3DAtVector3(explosionSoundGroup, (Camera.main.transform.position), 1, null, 0, soundInGroup);
            MasterAudio.FadeBusToVolume("SFX", 0, 0, null);
            MasterAudio.FadeBusToVolume("Vocals", 0, 0, null);
        }
    }

    void Update()
    {
        // Real seconds since the previous Update, needed because Time.deltaTime is zero while the
        // time scale is 0.
        float deltaTime = Time.realtimeSinceStartup - lastTime;


        dtTimer += Time.deltaTime;
        rtTimer += deltaTime;

        for (int i = 0; i < particles.Length; i++)
        {
            // With restart false, each system and its children carry on from where they were, at
            // half real speed.
            particles[i].Simulate(deltaTime * 0.5f, true, false);
        }

        timer -= deltaTime;

        if (timer <= 0)
        {
            if (fallout != null)
            {
                GameObject fx = Instantiate(fallout) as GameObject;
            }

            PlayerSaveData d = Singleton<UserProfile>.SharedInstance().GetSaveData().playerSaveData;

            MasterAudio.FadeAllPlaylistsToVolume(d.musicVolume, 1f);

            MasterAudio.FadeBusToVolume("SFX", d.sfxVolume * 1, 0, null);
            MasterAudio.FadeBusToVolume("Vocals", d.sfxVolume * 1, 0, null);

            Destroy(gameObject);

        }

        lastTime = Time.realtimeSinceStartup;
    }

    void OnDestroy()
    {
        if (LevelController.instance.isPaused)
        {
            Time.timeScale = 0;

        }
        else
        {
            Time.timeScale = 1;
        }
    }
}
