/*
 * Heads-up display for a level: shows the running and best times, places its items against the
 * screen edges, and opens the pause menu, the level-complete panel and an optional flip button. It
 * registers itself with Dependencies in Awake so GameMenu and other code can reach it.
 * MoveHUDItems slides the menu button and both time panels off the top while a menu is shown and
 * back down afterwards.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class HUD : MonoBehaviour, IButtonListener
{
    public Camera HUDCamera;
    public Transform HUDContainer;
    public GameObject GameMenuPrefab;
    public GameObject LevelCompletePrefab;
    GameObject gameMenu;
    GameObject lvlComplete;
    public TextMesh TimeText;
    public TextMesh BestTimeText;
    public Button3D MenuButton;
    public GameObject ButtonPrefab;
    public Transform InputWheelLeft;
    public Transform InputWheelRight;
    Button3D flipButton;
    /// <summary>
    /// Resting local positions of the three items moved by MoveHUDItems, filled on its first call.
    /// </summary>
    List<Vector3> itemOrgPos = new List<Vector3>();
    void Awake()
    {
        Dependencies.Set<HUD>(this);
    }

    // Use this for initialization
	void Start () {
        LevelConfig config = Dependencies.Get<LevelConfig>();
        float best = Dependencies.Get<Persistent>().GetLevelTime(config.CurrentLevel.SceneName);
	    BestTimeText.text = StopWatch.FormatTime(best);

        MenuButton.AddListener(this);

        // find hud pos
        float aspect = (float)Screen.width / (float)Screen.height;
        // Screen corners projected at depth 0.4 from the HUD camera; their x values anchor the
        // time panels to the right edge and the input wheels to both edges.
        Vector3 bottomLeft = HUDCamera.ScreenToWorldPoint(new Vector3(0, 0, 0.4f));
        Vector3 bottomRight = HUDCamera.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0.4f));

        Vector3 pos = BestTimeText.transform.parent.localPosition;
        pos.x = bottomRight.x - 0.375f;
        BestTimeText.transform.parent.localPosition = pos;       
        pos = TimeText.transform.parent.localPosition;
        pos.x = bottomRight.x - 1.05f;
        TimeText.transform.parent.localPosition = pos;          
        
        // Narrow screens push the wheels 0.1 further out: 4:3 gives 1.33 and an offset of 0.1,
        // while 16:9 gives 1.78 and no offset.
        float scaleX = (aspect < 1.5) ? 0.1f : 0;
        pos = InputWheelLeft.transform.localPosition;
        pos.x = bottomLeft.x - scaleX;
        InputWheelLeft.transform.localPosition = pos;
        pos = InputWheelRight.transform.localPosition;
        pos.x = bottomRight.x + scaleX;
        InputWheelRight.transform.localPosition = pos;
        MoveHUDItems(false);
	}

    public void OnButton(Button3D button)
    {
        // A destroyed menu compares equal to null under Unity's object equality, so the menu can
        // open again after Resume.
        if (button == MenuButton && (gameMenu==null))
        {            
            OpenGameMenu();
        }
        if (button == flipButton && (gameMenu==null))
        {
            Dependencies.Get<Player>().FlipPlayer();
        }
        Debug.Log("HUD button clicked: " + button.name);
    }

    private void OpenGameMenu()
    {
        MoveHUDItems(true);
        // Pauses time-scaled gameplay; GameMenu.Close sets the scale back to 1.
        Time.timeScale = 0;
        gameMenu = (GameObject)Instantiate(GameMenuPrefab);
        gameMenu.transform.parent = HUDContainer;
        gameMenu.transform.localPosition = new Vector3(0, 0, 0.3f);
        gameMenu.transform.localRotation = Quaternion.Euler(0, 0, 0);
        gameMenu.transform.localScale = Vector3.one * 0.66f;
    }
    

    public void OpenLvlComplete()
    {
        MoveHUDItems(true);
        lvlComplete = (GameObject)Instantiate(LevelCompletePrefab);
        lvlComplete.transform.parent = HUDContainer;
        lvlComplete.transform.localPosition = new Vector3(0, 0, 0.3f);
        lvlComplete.transform.localRotation = Quaternion.Euler(0, 0, 0);
        lvlComplete.transform.localScale = Vector3.one * 0.66f;
    }

    public bool IsGameMenuOpen { get; private set; }

    public void MoveHUDItems(bool hide)
    {
        IsGameMenuOpen = hide;
        Transform[] toMove = new Transform[] { MenuButton.transform, TimeText.transform.parent, BestTimeText.transform.parent };
        for (int i = 0; i < toMove.Length; i++)
        {
            Transform tr = toMove[i];
            // set orgPos
            if (itemOrgPos.Count <= i)
            {
                // On the first call each resting position is stored and the item is lifted 0.75
                // up, so the call from Start with hide false slides the items down into place.
                itemOrgPos.Add(tr.localPosition);
                tr.localPosition += Vector3.up * 0.75f;
            }

            // Set end pos                       
            Vector3 endPos = itemOrgPos[i];
            if (hide)
            {
                endPos += Vector3.up * 0.75f;
            }

            // Create tween            
            TweenParms parms = new TweenParms();
            parms.Prop("localPosition", endPos);
            parms.Ease(hide ? EaseType.EaseInCubic : EaseType.EaseOutCubic);
            // Items leave or return one after another, 0.05 s apart.
            parms.Delay(i * 0.05f);
            HOTween.To(tr, 0.33f, parms);
        }
    }

    public void ShowFlipPlayer(bool show)
    {
        if (show && flipButton == null)
        {
            GameObject btn = (GameObject)Instantiate(ButtonPrefab);
            btn.transform.parent = HUDContainer;
            btn.transform.localPosition = new Vector3(0, 0, 0.3f);
            btn.transform.localRotation = Quaternion.Euler(0, 0, 0);
            btn.transform.localScale = Vector3.one * 0.4f;
            flipButton = btn.GetComponent<Button3D>();
            flipButton.ButtonText = "Flip";
            flipButton.AddListener(this);
        }
        else if (!show && flipButton != null)
        {
            // Unity's bool check is false for an already destroyed button, so Destroy is skipped
            // but the reference is still cleared.
            if (flipButton)
            {
                Destroy(flipButton.gameObject);
            }
            flipButton = null;
        }
    }

	// Update is called once per frame
	void Update () {
        // The text is only reassigned when the formatted time has changed.
        if (TimeText.text != Dependencies.Get<StopWatch>().TimeFormatted)
        {
            TimeText.text = Dependencies.Get<StopWatch>().TimeFormatted;
        }
        //  start pausemenu
        if (Input.GetKeyDown(KeyCode.Escape) && gameMenu==null && lvlComplete==null)
        {
            OpenGameMenu();
        }        
    }
}
