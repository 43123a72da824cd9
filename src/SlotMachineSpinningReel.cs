/*
 * Drives one reel of a slot machine. Awake picks a random start, InitReel builds icon sprites on a
 * ring around the reel's x axis, and Update eases the reel's rotation toward the angle of the icon
 * chosen by counter. StartReel leaves preview mode and lets counter grow with turnSpeed each
 * frame. StopReel halts it, optionally snaps counter to a given icon, and plays stop effects.
 * GetResult reports the icon index the reel points at, and icon 0 shows the controller's current
 * reward type.
 */
using System.Collections.Generic;
using UnityEngine;

public class SlotMachineSpinningReel : MonoBehaviour
{
    public int numberOfIcons;
    public GameObject[] icons;
    public UILabel label;
    [SerializeField]
    private SlotMachineController slotMachineController;
    [SerializeField, Range(0f, 60f)]
    private float targetTurnSpeed;
    [SerializeField]
    private UISprite deactiveLayer;
    [SerializeField]
    private float reelAngle;
    [SerializeField]
    private GameObject iconPrefab;
    [SerializeField]
    private UISprite[] iconSprites;
    [SerializeField]
    private ParticleSystem particlesStopReel1;
    [SerializeField]
    private ParticleSystem particlesStopReel2;
    [SerializeField]
    private SlotMachineShineFX shineFX;
    public float turnSpeed;

    /// <summary>
    /// Continuous reel position measured in icons. Its whole part, modulo the icon count, is the
    /// icon the reel turns toward.
    /// </summary>
    private float counter;
    private float spinTurnSpeed;
    private int displayedIcon;
    private int targetIcon;
    private bool spinReel;
    private int iconNumber = 1;
    private int spinningDirection;
    private bool isActive;
    private GameObject[] gameObjectIcons;
    private float targetDegree;
    private bool defaultText = true;
    private Vector3 startPosition;
    private bool preview = true;
    private Vector3 relativePosition;
    public bool showIcons = true;
    [SerializeField]
    private float camZFar;

    void Awake()
    {
        slotMachineController = this.GetComponentInParent<SlotMachineController>();
        startPosition = this.transform.position;
        spinTurnSpeed = targetTurnSpeed;
        // The int overload excludes the maximum, so with 6 icons counter starts at 1 to 4. 360 /
        // length is integer division: 8 icons give 45 degrees per step.
        counter = Random.Range(1, numberOfIcons - 1);
        targetDegree = -(360 / slotMachineController.reelIcons.Length) * counter;
        this.transform.rotation = Quaternion.AngleAxis(targetDegree, Vector3.right);
    }

    void Start()
    {
        // When a UICamera exists, its Camera's far clip plane replaces the serialized value.
        var cam = FindObjectOfType<UICamera>();
        if (cam)
        {
            camZFar = cam.GetComponent<Camera>().farClipPlane;
        }
    }

    void Update()
    {
        // Preview holds the reel still at speed 0.5 every frame, so it settles on its Awake angle,
        // until StartReel clears the flag.
        if (preview)
        {
            spinReel = false;
            turnSpeed = 0.5f;
        }

        if (spinReel)
        {
            turnSpeed = Mathf.Lerp(turnSpeed, targetTurnSpeed, Time.deltaTime * 4);
        }

        // Example: 5 icons and counter 7.4 give targetIcon 2 and targetDegree -72 * 2 = -144.
        targetIcon = Mathf.FloorToInt(counter % slotMachineController.reelIcons.Length);
        targetDegree = -(360 / slotMachineController.reelIcons.Length) * targetIcon;

        SpinReel();

        // The interpolation factor is deltaTime * turnSpeed. Quaternion.Lerp clamps it at 1, so a
        // high speed snaps to the target angle.
        this.transform.rotation = Quaternion.Lerp(transform.rotation,
                                                  Quaternion.AngleAxis(targetDegree, Vector3.right),
                                                  Time.deltaTime * turnSpeed);
    }

    public void InitReel()
    {

        gameObjectIcons = new GameObject[slotMachineController.reelIcons.Length];
        var radius = 19 * slotMachineController.reelIcons.Length;
        CreateIcons();

        transform.localScale = Vector3.one;

    }

    private void SpinReel()
    {
        if (spinReel)
        {
            counter += Time.deltaTime * turnSpeed;
            SetActiveReel(true);
        }
    }

    public void StartReel()
    {
        preview = false;
        defaultText = false;
        targetTurnSpeed = spinTurnSpeed;
        spinReel = true;
    }

    /// <summary>
    /// A target of -1 keeps the current counter, so the reel settles on the icon under
    /// floor(counter). turnSpeed is left at its last value, so the rotation still converges.
    /// </summary>
    public void StopReel(int target)
    {
        spinReel = false;
        if (target != -1)
        {
            counter = target;
        }
        // Update reads targetTurnSpeed only while spinReel is true, and StartReel restores it.
        targetTurnSpeed = 0;

        particlesStopReel1.Emit(15);
        particlesStopReel2.Emit(30);
        shineFX.visible = true;
    }

    public void SetActiveReel(bool activate)
    {
        deactiveLayer.enabled = !activate;
        isActive = activate;
    }

    public void ScaleIcons(bool scale)
    {
        // Uses the icon the reel currently targets, so InitReel must have run and the prefab needs
        // a TweenScale.
        gameObjectIcons[targetIcon].GetComponent<TweenScale>().enabled = scale;
    }

    public int GetResult()
    {
        return targetIcon;
    }


    /// <summary>
    /// Returns the index of the first matching reward type, or -1 when none match. The index is
    /// then used on reelIcons, so the two arrays are read as aligned.
    /// </summary>
    private int MatchRewardToIcon(SlotMachineController.RewardType sr)
    {
        for (int i = 0; i < slotMachineController.rewardTypes.Length; i++)
        {
            if (slotMachineController.rewardTypes[i] == sr)
            {
                return i;
            }
        }
        return -1;
    }

    private List<Sprite> iconList = new List<Sprite>();

    private void CreateIcons()
    {
        gameObjectIcons = new GameObject[slotMachineController.reelIcons.Length];
        var radius = 113.40001f;
        // The controller's current reward sprite goes first, so icon 0 always shows it. The other
        // sprites are added in order, skipping entries of that type.
        iconList.Add(slotMachineController.reelIcons[MatchRewardToIcon(slotMachineController.rewardType)]);

        for (int i = 0; i < slotMachineController.rewardTypes.Length; i++)
        {
            if (slotMachineController.rewardTypes[i] != slotMachineController.rewardType)
            {
                iconList.Add(slotMachineController.reelIcons[i]);
            }
        }

        for (int i = 0; i < slotMachineController.reelIcons.Length; i++)
        {
            gameObjectIcons[i] = Instantiate(iconPrefab, Vector3.zero, new Quaternion(0, 0, 0, 0)) as GameObject;

            var iconSprite = gameObjectIcons[i].GetComponent<UISprite>();
            if (i == 0)
            { // make sure the first reel is not to be hidden at the start
                iconSprite.spriteName = iconList[0].name;
                iconList.RemoveAt(0);
            }
            else
            {
                // Each pick removes its sprite from the list, so every remaining sprite is used
                // once in a random order.
                var rnd = Random.Range(0, iconList.Count);
                iconSprite.spriteName = iconList[rnd].name;
                iconList.RemoveAt(rnd);
            }
            iconSprite.width = iconSprite.GetAtlasSprite().width;
            iconSprite.height = iconSprite.GetAtlasSprite().height;
            iconSprite.MakePixelPerfect();
            gameObjectIcons[i].transform.parent = transform;
            gameObjectIcons[i].transform.localScale = Vector3.one;

            // Icon i sits at angle 2π·i/n on a circle of radius 113.4 in the y-z plane and is
            // rotated by the same angle about x. Example: with n = 4, icon 1 lands at (0, 113.4,
            // about 0). Rotating the reel by -(360/n)·k brings icon k to icon 0's place, which is
            // what targetDegree uses.
            var angle = Mathf.PI * 2 / slotMachineController.reelIcons.Length * i;
            gameObjectIcons[i].transform.localPosition = new Vector3(0,
                                                                     Mathf.Sin(angle) * radius,
                                                                     -Mathf.Cos(angle) * radius);
            gameObjectIcons[i].transform.localRotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, Vector3.right);

            gameObjectIcons[i].GetComponent<UISprite>().depth = 32;

        }

    }
}
