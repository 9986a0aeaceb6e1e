/*
 * Drives the settings screen: a sliding extras panel, detail pages opened from it, a VR display
 * toggle, a feedback form and outbound links. Two EasyTween components carry the motion, one on
 * CanvasInner for the settings panel and one on Menu for the detail layer, and OnCustomResize
 * re-derives their slide distances from the current widths. Each open or close also writes
 * SceneManager2D.CurrentBackAction so the back control undoes the innermost open layer. Detail
 * pages are reset, shown through OpenMenuDetailPage, and hidden again by OnMenuOpenFinish and
 * OnMenuDetailCloseFinish; most actions also report a screen or link name to analytics.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsManager : MonoBehaviour {

    /// <summary>
    /// Looked up on the same GameObject in Start; every open and close writes its
    /// CurrentBackAction.
    /// </summary>
    private SceneManager2D SceneManager2D;

    public GameObject CanvasInner;
    public GameObject ExtrasMenu;
    public GameObject Menu;
    public GameObject VRToggleButton;

    public GameObject Legal;
    public GameObject Partners;
    public GameObject About;
    public GameObject Feedback;
    public GameObject Credits;

    public GameObject FeedbackEmail;
    public GameObject FeedbackMessage;
    public GameObject FeedbackBug;

    public AudioSource AudioSource;
    public AudioClip ToggleVROn;
    public AudioClip ToggleVROff;

    private RectTransform CanvasInnerTransform;
	private RectTransform SettingMenuTransform;
	private RectTransform MenuTransform;
	
	private EasyTween CanvasInnerEasyTween;
	private EasyTween MenuEasyTween;

    /// <summary>
    /// Scratch buffers reused by every layout call: GetLocalCorners fills all four entries, and
    /// vector2 is rewritten component by component before each assignment.
    /// </summary>
    private Vector3[] corners = new Vector3[4];
    private Vector2 vector2 = Vector2.zero;



    // Use this for initialization
    private void Start () 
    {
		// Start must run before the other methods here; until then the cached transforms and
		// tweens are null, which only OnCustomResize checks for.
		SceneManager2D = GetComponent<SceneManager2D>();

        CanvasInnerTransform = CanvasInner.GetComponent <RectTransform>();
		SettingMenuTransform = ExtrasMenu.GetComponent<RectTransform>();
		MenuTransform = Menu.GetComponent<RectTransform>();
		
		CanvasInnerEasyTween = CanvasInner.GetComponent<EasyTween>();
		MenuEasyTween = Menu.GetComponent<EasyTween>();

        OnCustomResize();
    }
	
	/// <summary>
	/// Recomputes slide distances for the current size and snaps both panels to the position
	/// matching their open state, so a resize never leaves a panel at a stale offset.
	/// </summary>
	public void OnCustomResize()
	{
		if(CanvasInnerTransform == null)
		{
			return;
		}

        CanvasInnerTransform.GetLocalCorners(corners);
        // Local corners run bottom-left, top-left, top-right, bottom-right, so x of index 2 minus
        // x of index 0 is the width; a 1080-wide canvas centred on its pivot gives 540 - (-540) =
        // 1080.
        float CanvasScreenWidth = corners[2].x - corners[0].x;

        // Both horizontal offsets of the extras menu become minus the width, moving its left and
        // right edges one canvas width left of its anchors while the vertical offsets are written
        // back unchanged; with width 1080 both x offsets become -1080.
        vector2.x = -CanvasScreenWidth;
        vector2.y = SettingMenuTransform.offsetMax.y;
        SettingMenuTransform.offsetMax = vector2;

        vector2.x = -CanvasScreenWidth;
        vector2.y = SettingMenuTransform.offsetMin.y;
        SettingMenuTransform.offsetMin = vector2;

		// The easytween auto calc needs to be recalled.
		CanvasInnerEasyTween.animationParts.PositionPropetiesAnim.SetPosEnd(new Vector3(CanvasScreenWidth,0.0f,0.0f), CanvasInnerTransform);

        // Open puts CanvasInner at x = width, the tween end point just set, and closed puts it at
        // x = 0; y is kept.
        if(CanvasInnerEasyTween.IsObjectOpened())
        {
            vector2.x = CanvasScreenWidth;
            vector2.y = CanvasInnerTransform.anchoredPosition.y;
            CanvasInnerTransform.anchoredPosition = vector2;
        }
        else
        {
            vector2.x = 0;
            vector2.y = CanvasInnerTransform.anchoredPosition.y;
            CanvasInnerTransform.anchoredPosition = vector2;
        }

        // Same measurement and snap for the detail layer, using the Menu's own width.
        MenuTransform.GetLocalCorners(corners);
        float MenuScreenWidth = corners[2].x - corners[0].x;

		// The easytween auto calc needs to be recalled.
		MenuEasyTween.animationParts.PositionPropetiesAnim.SetPosEnd(new Vector3(MenuScreenWidth,0.0f,0.0f), MenuTransform);

        if(MenuEasyTween.IsObjectOpened())
        {
            vector2.x = MenuScreenWidth;
            vector2.y = MenuTransform.anchoredPosition.y;
            MenuTransform.anchoredPosition = vector2;
        }
        else
        {
            vector2.x = 0;
            vector2.y = MenuTransform.anchoredPosition.y;
            MenuTransform.anchoredPosition = vector2;
        }
	}



    /// <summary>
    /// Logs the screen being entered: closing reports the main menu, opening reports the settings
    /// menu.
    /// </summary>
    public void ToggleSettingsMenu()
    {
        if(CanvasInnerEasyTween.IsObjectOpened())
        {
            CloseSettingsMenu();
			CustomUnityAnalytics.LogSceneEnter("MainMenu2D");
        }
        else
        {
            OpenSettingsMenu();
			CustomUnityAnalytics.LogSceneEnter("SettingsMenu");
        }
    }
    /// <summary>
    /// Makes the same toggling tween call as CloseSettingsMenu; the two differ only in the back
    /// action recorded, which here makes back close settings.
    /// </summary>
    public void OpenSettingsMenu()
    {
		SceneManager2D.CurrentBackAction = SceneManager2D.CurrentBackActions.CloseSettingsMenu;
		CanvasInnerEasyTween.OpenCloseObjectAnimation();
    }
    public void CloseSettingsMenu()
    {
		SceneManager2D.CurrentBackAction = SceneManager2D.CurrentBackActions.None;
		CanvasInnerEasyTween.OpenCloseObjectAnimation();
    }
    


    /// <summary>
    /// The detail layer sits on top of settings, so back now closes it; CloseMenuDetailPage
    /// restores the settings-level back action because settings stay open underneath.
    /// </summary>
    public void OpenMenuDetailPage()
    {
		SceneManager2D.CurrentBackAction = SceneManager2D.CurrentBackActions.CloseSettingsSubMenu;
		MenuEasyTween.OpenCloseObjectAnimation();
    }
    public void CloseMenuDetailPage()
    {
		SceneManager2D.CurrentBackAction = SceneManager2D.CurrentBackActions.CloseSettingsMenu;
		MenuEasyTween.OpenCloseObjectAnimation();
    }

    enum SubMenuScreen {Legal, Partners, About, Feedback, Credits, None }

    /// <summary>
    /// Hides all five detail pages so the next Goto call activates only the one requested.
    /// </summary>
    public void OnMenuOpenFinish ()
    {
        Legal.SetActive(false);
        Partners.SetActive(false);
        About.SetActive(false);
        Feedback.SetActive(false);
        Credits.SetActive(false);
    }

    public void OnMenuCloseFinish ()
    {
    }
    

    public void OnMenuDetailOpenFinish ()
    {
    }

    public void OnMenuDetailCloseFinish ()
    {
        Legal.SetActive(false);
        Partners.SetActive(false);
        About.SetActive(false);
        Feedback.SetActive(false);
        Credits.SetActive(false);
    }

	public void UpdateVRStatusText()
	{
        // Needs a child named Status holding a Text; shows ON only in the 3D display mode.
        VRToggleButton.transform.FindChild("Status").GetComponent<Text>().text = (MainController.VRDisplayMode == MainController.VRDisplayModes.Display3D) ? "ON" : "OFF";
	}

    public void ToggleVRDisplay()
    {
        // Anything other than 3D becomes 3D.
        if(MainController.VRDisplayMode == MainController.VRDisplayModes.Display3D)
        {
            MainController.VRDisplayMode = MainController.VRDisplayModes.Display2D;
        }
        else
        {
            MainController.VRDisplayMode = MainController.VRDisplayModes.Display3D;
        }

		UpdateVRDisplayButton(ButtonKnobMananger.ButtonSpeed.Fast);
    }

    public void GotoHomeLink()
    {
		CloseSettingsMenu();
    }

    public void GotoAboutLink()
    {
		CustomUnityAnalytics.LogSceneEnter("About");

		// If this page's own tween is still open from an earlier visit, one toggle returns it to
		// closed before the page is shown again.
		if(About.GetComponent<EasyTween>().IsObjectOpened())
		{
			About.GetComponent<EasyTween>().OpenCloseObjectAnimation();
		}

        // Zeroes the y position of ScrollMask/Inner, keeping x, so the page opens scrolled to the
        // top; every detail page expects this child path.
        RectTransform ScrollTransform = About.transform.FindChild("ScrollMask").FindChild("Inner").GetComponent<RectTransform>();
		vector2.x = ScrollTransform.anchoredPosition.x;
		vector2.y = 0;
		ScrollTransform.anchoredPosition = vector2;

        // The page is activated after the detail layer starts opening and stays active until one
        // of the finish methods hides it.
        OpenMenuDetailPage();
		About.SetActive(true); 
    }

    public void GotoCreditsLink()
    {
        CustomUnityAnalytics.LogSceneEnter("Credits");

        if (Credits.GetComponent<EasyTween>().IsObjectOpened())
        {
            Credits.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        }

        RectTransform ScrollTransform = Credits.transform.FindChild("ScrollMask").FindChild("Inner").GetComponent<RectTransform>();
        vector2.x = ScrollTransform.anchoredPosition.x;
        vector2.y = 0;
        ScrollTransform.anchoredPosition = vector2;

        OpenMenuDetailPage();
        Credits.SetActive(true);
    }

    public void GotoFeedbackLink()
    {
        CustomUnityAnalytics.LogSceneEnter("Feedback");
        // The feedback page always starts from a fresh form with only the saved email filled in.
        ResetFeedbackForm();

        if (Feedback.GetComponent<EasyTween>().IsObjectOpened())
        {
            Feedback.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        }

        RectTransform ScrollTransform = Feedback.transform.FindChild("ScrollMask").FindChild("Inner").GetComponent<RectTransform>();
        vector2.x = ScrollTransform.anchoredPosition.x;
        vector2.y = 0;
        ScrollTransform.anchoredPosition = vector2;

        OpenMenuDetailPage();
        Feedback.SetActive(true);
    }

    void ResetFeedbackForm()
    {
		// Uses the last submitted email from PlayerPrefs, or empty when none was saved.
		FeedbackEmail.GetComponent<InputField>().text = PlayerPrefs.GetString("UserEmail", string.Empty);
        FeedbackMessage.GetComponent<InputField>().text = "";
        FeedbackBug.GetComponent<Toggle>().isOn = false;
    }

    public void GotoLegalLink()
    {
        CustomUnityAnalytics.LogSceneEnter("TermsOfUse");

		if(Legal.GetComponent<EasyTween>().IsObjectOpened())
		{
			Legal.GetComponent<EasyTween>().OpenCloseObjectAnimation();
		}

        RectTransform ScrollTransform = Legal.transform.FindChild("ScrollMask").FindChild("Inner").GetComponent<RectTransform>();
		vector2.x = ScrollTransform.anchoredPosition.x;
		vector2.y = 0;
		ScrollTransform.anchoredPosition = vector2;

        OpenMenuDetailPage();
		Legal.SetActive(true);
    }

    public void GotoPartnersLink()
    {
        CustomUnityAnalytics.LogSceneEnter("Partners");

		if(Partners.GetComponent<EasyTween>().IsObjectOpened())
		{
			Partners.GetComponent<EasyTween>().OpenCloseObjectAnimation();
		}
        
        RectTransform ScrollTransform = Partners.transform.FindChild("ScrollMask").FindChild("Inner").GetComponent<RectTransform>();
		vector2.x = ScrollTransform.anchoredPosition.x;
		vector2.y = 0;
		ScrollTransform.anchoredPosition = vector2;

        OpenMenuDetailPage();
        Partners.SetActive(true);
    }

    /// <summary>
    /// Clears the feedback form whichever page is showing, then closes the detail layer.
    /// </summary>
    public void BackToMenu()
    {
		ResetFeedbackForm();
		CloseMenuDetailPage();
    }

	public void UpdateVRDisplayButton(ButtonKnobMananger.ButtonSpeed speed)
	{
		UpdateVRStatusText();
        // Expects Button/ButtonScroll under the VR toggle to hold a ButtonKnobMananger, which
        // moves the switch at the given speed.
        VRToggleButton.transform.FindChild("Button").FindChild("ButtonScroll").GetComponent<ButtonKnobMananger>().UpdateButtonState(speed);
	}

	public void FeedbackCancel()
	{
		ResetFeedbackForm();
		BackToMenu();
	}

	public void FeedbackSubmit()
	{
        // Reads the form before anything is reset; saving the email afterwards lets the next
        // ResetFeedbackForm fill it in again.
        CustomAppboyFeedback.SubmitFeedback(FeedbackEmail.GetComponent<InputField>().text, FeedbackMessage.GetComponent<InputField>().text, FeedbackBug.GetComponent<Toggle>().isOn);
        PlayerPrefs.SetString("UserEmail", FeedbackEmail.GetComponent<InputField>().text);

        ResetFeedbackForm();
		BackToMenu();
	}

    /// <summary>
    /// All link methods follow one pattern: log a link name to analytics, then hand the address to
    /// Application.OpenURL.
    /// </summary>
    public void GotoSupportLink()
    {
        CustomUnityAnalytics.LogLink("ContactUs");
        Application.OpenURL("http://www.airline.example/mobile-travel/airlines/contacts/global/en#international");
    }

    public void GotoBookLink()
    {
        CustomUnityAnalytics.LogLink("Book");
        Application.OpenURL("http://www.airline.example/travel/airlines/book/global/en");
    }

    public void PartnerLinkFenviMex()
    {
        CustomUnityAnalytics.LogLink("FenviMex");
        Application.OpenURL("http://studio.example");
    }

    public void PartnerLinkHamilton()
    {
        CustomUnityAnalytics.LogLink("Hamilton");
        Application.OpenURL("http://www.hamiltonisland.com.au/");
    }
    public void PartnerLinkTourNT()
    {
        CustomUnityAnalytics.LogLink("TourNT");
        Application.OpenURL("http://www.tourismnt.com.au/");
    }
    public void PartnerLinkDestinNSW()
    {
        CustomUnityAnalytics.LogLink("DestinationNSW");
        Application.OpenURL("http://www.destinationnsw.com.au/");
    }
    public void PartnerLinkSamsung()
    {
        CustomUnityAnalytics.LogLink("Samsung");
        Application.OpenURL("http://www.samsung.com/au/home/");
    }

    public void AboutLinkDravovexVR()
    {
        CustomUnityAnalytics.LogLink("DravovexVR");
        Application.OpenURL("http://www.airline.example/vr");
    }
    public void AboutLinkGoogleCardboard()
    {
        CustomUnityAnalytics.LogLink("GoogleCardboard");
        Application.OpenURL("http://www.google.com/get/cardboard");
    }
}
