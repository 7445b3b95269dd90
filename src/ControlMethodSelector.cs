/*
 * Chooses among joystick, tap-to-move and Moga controller input and saves the choice in the
 * encrypted store. Start reads the saved method: with none saved it shows the choice prompt, and
 * otherwise it shows the matching tooltip and applies that method again. Each Select method saves
 * its key, enables one input and disables the others. Update keeps the game paused while the
 * prompt is open, and ClosePrompt resumes play and hides the prompt.
 */
using UnityEngine;

public class ControlMethodSelector : MonoBehaviour
{
    public const string JOYSTICK_METHOD = "joyStick";
    public const string CLICK_NAV_METHOD = "clickNav";
    public const string MOGA_METHOD = "moga";

    public GameObject joyStick;
    public ClickNavigation clickNavigation;
    public GameObject controlMethodPrompt;
    public ToolTip joyStickToolTip;
    public ToolTip touchToolTip;
    public SystemActionHandler systemActionHandler;

    private IDataStore dataStore;
    private string storedControlMethod = string.Empty;

    public MogaControl mogaControl;

    void Start()
    {
        dataStore = EncryptedDataStore.Instance();

        storedControlMethod = dataStore.GetPlayerOption<string>(PlayerData.ControlMethod.ToString(), storedControlMethod);

        // An empty string is the default passed to the store and means no method has been saved
        // yet.
        if (storedControlMethod == string.Empty)
        {
            controlMethodPrompt.SetActive(true);
        }
        else if (storedControlMethod == JOYSTICK_METHOD)
        {
            touchToolTip.gameObject.SetActive(false);
            joyStickToolTip.gameObject.SetActive(true);
            SelectJoyStick();
        }
        else if (storedControlMethod == CLICK_NAV_METHOD)
        {
            touchToolTip.gameObject.SetActive(true);
            joyStickToolTip.gameObject.SetActive(false);
            SelectClickNavigation();
        }
        else if (storedControlMethod == MOGA_METHOD)
        {
            // The Moga branch sets no tooltips, unlike the other two methods.
            SelectMoga();
        }
    }

    void Update()
    {
        // Hack: Backbutton functions only as the close gui button but 
        // it still fires events into pauseButton
        if (controlMethodPrompt.activeSelf)
        {
            // Pause is called on every frame the prompt is open, not just once.
            systemActionHandler.Pause();
        }
    }

    public void ClosePrompt()
    {
        systemActionHandler.Resume();
        controlMethodPrompt.SetActive(false);
    }


    public void SelectJoyStick()
    {
        dataStore.SetPlayerOption<string>(PlayerData.ControlMethod.ToString(), JOYSTICK_METHOD);
        joyStick.SetActive(true);
        clickNavigation.enabled = false;
        ShowFirstTimeToolTip(joyStickToolTip);

        // The Moga control may be unassigned, and Unity's object check treats a missing reference
        // as false.
        if (mogaControl)
        {
            mogaControl.enabled = false;
        }
    }

    public void SelectClickNavigation()
    {
        dataStore.SetPlayerOption<string>(PlayerData.ControlMethod.ToString(), CLICK_NAV_METHOD);
        clickNavigation.enabled = true;
        joyStick.SetActive(false);
        ShowFirstTimeToolTip(touchToolTip);

        if (mogaControl)
        {
            mogaControl.enabled = false;
        }
    }

    public void SelectMoga()
    {
        dataStore.SetPlayerOption<string>(PlayerData.ControlMethod.ToString(), MOGA_METHOD);
        clickNavigation.enabled = false;
        joyStick.SetActive(false);

        if (mogaControl)
        {
            mogaControl.enabled = true;
        }
    }

    private void ShowFirstTimeToolTip(ToolTip controlToolTip)
    {
        // storedControlMethod is set only in Start. So the tooltip appears when the player picks a
        // method after starting with none saved, and never when Start applies a saved method
        // again.
        if (storedControlMethod == string.Empty)
        {
            controlToolTip.gameObject.SetActive(true);
        }
    }
}
