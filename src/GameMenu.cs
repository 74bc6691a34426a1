/*
 * In-game pause menu that animates itself in with HOTween, waits for one of three buttons, then
 * animates out and acts on the chosen button. Start blocks game input and slides the buttons in;
 * OnButton records the choice, unhooks the listeners and starts the exit tweens; the background
 * tween's completion calls Close, which restores the time scale and then resumes, restarts or
 * returns to the menu.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class GameMenu : MonoBehaviour, IButtonListener
{
    public Button3D ResumeBtn;
    public Button3D RestartBtn;
    public Button3D MenuBtn;
    public Button3D SfxBtn;
    public Button3D MusicBtn;
    public Transform Background;
    Button3D[] buttons;
    Button3D activeButton;
    private Vector3 bgOrgScale;

    // Use this for initialization
    void Start()
    {
        Dependencies.Get<InputHandler>().InputEnabled = false;

        // setup
        bgOrgScale = Background.localScale;
        // anim bg
        Background.localScale = new Vector3(bgOrgScale.x, bgOrgScale.y, 0.01f);
        TweenParms parms = new TweenParms();
        parms.Prop("localScale", bgOrgScale);
        parms.Ease(EaseType.EaseOutCubic);
        parms.Delay(0);

        // The background grows from a nearly flat z of 0.01 back to its stored scale over 0.33 s.
        HOTween.To(Background, 0.33f, parms);

        buttons = new Button3D[3];
        buttons[0] = ResumeBtn;
        buttons[1] = RestartBtn;
        buttons[2] = MenuBtn;
        ResumeBtn.ButtonText = "Resume";
        RestartBtn.ButtonText = "Restart";
        MenuBtn.ButtonText = "Main Menu";

        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].AddListener(this);
            Transform tr = buttons[i].gameObject.transform;
            tr.localPosition += Vector3.right * 15;
            parms = new TweenParms();
            parms.Prop("localPosition", new Vector3(0, tr.localPosition.y, tr.localPosition.z));
            parms.Ease(EaseType.EaseOutCubic);
            // Staggered entry: each button is shifted 15 units right, then slides to x 0 with
            // delays of 0.2, 0.3 and 0.4 s.
            parms.Delay(0.2f + i * .1f);
            HOTween.To(tr, 0.33f, parms);
        }
    }
    
    // Update is called once per frame
    void Update()
    {        
    }

    public void OnButton(Button3D button)
    {
        activeButton = button;
        // close

        // buttons
        for (int i = 0; i < buttons.Length; i++)
        {
            // Removing the listener here makes later clicks on any menu button do nothing while
            // the exit plays.
            buttons[i].RemoveListener(this);
            Transform tr = buttons[i].gameObject.transform;
            TweenParms parms = new TweenParms();
            parms.Prop("localPosition", new Vector3(15, tr.localPosition.y, tr.localPosition.z));
            parms.Ease(EaseType.EaseInCubic);
            parms.Delay(i * .1f);
            HOTween.To(tr, 0.33f, parms);
        }

        // window
        TweenParms parms2 = new TweenParms();
        parms2.Prop("localScale", new Vector3(bgOrgScale.x,bgOrgScale.y, 0.0f));
        parms2.Ease(EaseType.EaseInCubic);
        parms2.Delay(0.3f);
        // Close runs only after the background finishes, at 0.3 + 0.33 = 0.63 s, later than the
        // last button slide, which ends at 0.2 + 0.33 s.
        parms2.OnComplete(Close);
        HOTween.To(Background, 0.33f, parms2);

        // one liners
        SfxBtn.gameObject.GetComponent<SlideInOut>().StartAnim(Anim.InOut.Out);
        MusicBtn.gameObject.GetComponent<SlideInOut>().StartAnim(Anim.InOut.Out);
    }

    public void Close()
    {
        // Undoes the pause set when the HUD opened this menu, whichever button was chosen.
        Time.timeScale = 1;
        if (activeButton == ResumeBtn)
        {            
            Destroy(this.gameObject);
            Dependencies.Get<InputHandler>().InputEnabled = true;
            Dependencies.Get<HUD>().MoveHUDItems(false);
        }
        else if (activeButton == RestartBtn)
        {
            Dependencies.Get<LevelConfig>().RestartLevel();
        }
        else if (activeButton == MenuBtn)
        {
            Dependencies.Get<LevelConfig>().LoadMenu();
        }        
    }
}
