/*
 * Lets the player edit their league name using letters A–Z and digits 0–9, up to 12 characters.
 * Input can come from the keyboard, from a scroll box of 36 character items, or from the delete
 * button. Every path goes through AddCharacter or RemoveLastCharacter, which call
 * OnPlayernameChanged to refresh the label and to start or stop the blinking-cursor coroutine.
 * Awake must run before Start because Start reads the save data and the scroll box that Awake
 * looks up. On OK, a non-empty name is written to the save data and saved.
 */
using System.Collections.Generic; // Used for list definition
using UnityEngine; // Used for all scripting related classes

public class ChangePlayernamePopup : PopupBase
{
    /// <summary>
    /// Prefab copied once per selectable character in Start; each copy must carry a
    /// MenuCharacterInputItem.
    /// </summary>
    public GameObject characterItemTemplate;

    private UILabel labelPlayername;
    /// <summary>
    /// Working copy of the name. It is filled from the save data in Start and written back only by
    /// OnClickOk.
    /// </summary>
    private string playername;

    private ScrollBox scrollBox;
    private List<Transform> itemList;

    /// <summary>
    /// True while the cursor coroutine is meant to run. It guards against starting a second copy
    /// and ends its loop.
    /// </summary>
    private bool blinkingCursor;

    /// <summary>
    /// Cached in Awake so Start and OnClickOk read and write the same player save data.
    /// </summary>
    private PlayerSaveData psd;

    public static ChangePlayernamePopup Create()
    {
        GameObject go = Resources.Load<GameObject>("Prefabs/Menu/Popups/POPUP_ChangePlayername");
        go = Instantiate(go) as GameObject;
        return go.GetComponent<ChangePlayernamePopup>();
    }

    private void Awake()
    {
        psd = UserProfile.SharedInstance().GetSaveData().playerSaveData;

        GameObject buttonOk = CalriVel.GetChildByName(gameObject, "ButtonOk");
        UIEventListener.Get(buttonOk).onClick += OnClickOk;

        GameObject buttonDelete = CalriVel.GetChildByName(gameObject, "ButtonDelete");
        UIEventListener.Get(buttonDelete).onClick += OnClickDelete;

        // this button event will only be triggered when using controller, but work on all devices
        GameObject buttonConfirmSelectionController = CalriVel.GetChildByName(gameObject, "ButtonConfirmSelection_ControllerOnly");
        UIEventListener.Get(buttonConfirmSelectionController).onClick += OnClickConfirmSelection_Controller;

        labelPlayername = CalriVel.GetChildByName(gameObject, "LabelPlayername").GetComponent<UILabel>();

        scrollBox = GetComponentInChildren<ScrollBox>();

        itemList = new List<Transform>();
    }

    // Use this for initialization
    private void Start()
    {
        // populate the available characters which could be chosen by the player
        char[] letters = { 'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'I', 'J', 'K', 'L', 'M', 'N', 'O', 'P', 'Q', 'R', 'S', 'T', 'U', 'V', 'W', 'X', 'Y', 'Z' };
        char[] numbers = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };

        // 36 items: indices 0–25 map to letters and 26–35 to digits, e.g. i = 30 gives numbers[4],
        // which is '4'.
        for (int i = 0; i < 36; ++i)
        {
            GameObject itemGO = Instantiate(characterItemTemplate, scrollBox.transform.position, scrollBox.transform.rotation) as GameObject;
            MenuCharacterInputItem charItem = itemGO.GetComponent<MenuCharacterInputItem>();

            string character = null;
            if (i < 26)
            {
                character = letters[i].ToString();
            }
            else
            {
                character = numbers[i - 26].ToString();
            }
            charItem.Init(this, character);
            itemList.Add(itemGO.transform);
        }

        scrollBox.InitWithItemListAndSelector(130f, itemList, 0, true, ScrollBox.ScrollAlignment.CENTER);
        scrollBox.InitItemDistanceInUnits();

        playername = psd.leaguePlayerConfig.playerName;
        // Shows the loaded name and starts the cursor if the name is shorter than 12 characters.
        OnPlayernameChanged();

        // activate this script to "override" the scrollboy behaviour, because
        // typing characters will be redirected to the playername-input
        scrollBox.handleKeyboardInput = false;
    }

    private void Update()
    {
        string inputString = Input.inputString;
        // Input.inputString holds the text typed during this frame; it is empty when nothing was
        // typed.
        if (inputString != string.Empty)
        {
            if (inputString == "\b") // Backspace
            {
                RemoveLastCharacter();
            }
            else if ("ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789".Contains(inputString.ToUpper()))
            {
                AddCharacter(inputString);
            }
        }
    }

    public void OnClickOk(GameObject go)
    {
        // An empty name is never saved; the popup stays open. This also covers OnBackEvent, which
        // routes here.
        if (playername == string.Empty)
        {
            return;
        }

        PopupManager.SharedInstance().FadeOutPopup(this, true);

        psd.leaguePlayerConfig.playerName = playername;
        UserProfile.SharedInstance().GetSaveData().Save();
    }

    public void OnClickDelete(GameObject go)
    {
        RemoveLastCharacter();
    }

    /// <summary>
    /// Controller path: reads the character from the item last selected in the scroll box.
    /// </summary>
    public void OnClickConfirmSelection_Controller(GameObject go)
    {
        MenuCharacterInputItem charItem = scrollBox.GetLastSelectedItem().GetComponentInChildren<MenuCharacterInputItem>();
        AddCharacter(charItem.GetCharacter());
    }

    /// <summary>
    /// Takes the character directly, unlike the controller path, which reads it from the selected
    /// scroll item.
    /// </summary>
    public void OnClickConfirmSelection_Touch(string character)
    {
        AddCharacter(character);
    }

    private void AddCharacter(string s)
    {
        // Appends only while the name is under 12 characters; at 12 the call does nothing.
        if (playername.Length < 12)
        {
            playername = playername + s;
            OnPlayernameChanged();
        }
    }

    private void RemoveLastCharacter()
    {
        if (playername.Length > 0)
        {
            playername = playername.Remove(playername.Length - 1);
            OnPlayernameChanged();
        }
    }

    /// <summary>
    /// Runs after every change. Below 12 characters it starts the cursor once. At 12 it stops the
    /// cursor, so the label keeps the plain name set just before.
    /// </summary>
    private void OnPlayernameChanged()
    {
        SetLabelPlayername(playername);

        if (playername.Length < 12)
        {
            if (!blinkingCursor)
            {
                blinkingCursor = true;
                // Started by name so that the StopCoroutine call with the same string can stop it;
                // Unity only stops a string-started coroutine that way.
                StartCoroutine("CoroutineUpdateBlinkingCursor");
            }
        }
        else
        {
            if (blinkingCursor)
            {
                blinkingCursor = false;
                StopCoroutine("CoroutineUpdateBlinkingCursor");
            }
        }
    }

    private void SetLabelPlayername(string s)
    {
        labelPlayername.text = s;
    }

    /// <summary>
    /// Alternates the label every 0.5 s between the name plus a space and the name plus '_'. Both
    /// strings have the same length, so the text does not shift. The second flag check skips
    /// drawing the underscore if the cursor was turned off during the wait.
    /// </summary>
    private System.Collections.IEnumerator CoroutineUpdateBlinkingCursor()
    {
        while (blinkingCursor)
        {
            SetLabelPlayername(playername + " ");
            yield return new WaitForSeconds(0.5f);

            if (blinkingCursor)
            {
                SetLabelPlayername(playername + "_");
            }
            yield return new WaitForSeconds(0.5f);
        }
    }

    public override void OnFadeInDone()
    {
        base.OnFadeInDone();
        // Recomputes item spacing again after the fade-in, in addition to the call in Start.
        scrollBox.InitItemDistanceInUnits();
    }

    public override void OnBackEvent()
    {
        base.OnBackEvent();
        OnClickOk(null);
    }
}
