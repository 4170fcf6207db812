/*
 * Pauses and resumes play for the options panel through Time.timeScale and the camera controls'
 * bDisabled flag, and handles leaving for the main menu or the support page.
 */
using UnityEngine;

public class OptionsController : MonoBehaviour {
    public Vector3 GlassCasePos;
    public ShowHide HelpMenu;

    void Start() 
    {
        // In the glass case level this panel and the help menu both use GlassCasePos as their
        // shown position, and ResumeGame leaves camera controls disabled there.
        if(SceneController.instance.currentLevel == "L02_Glass_Case_Puzzle")
        {
            this.GetComponent<ShowHide>().ShowPos = GlassCasePos;
            this.HelpMenu.ShowPos = GlassCasePos;
        }
    }
    public void PauseGame()
    {
        Time.timeScale = 0;
        SceneController.instance.GameCamera.GetComponent<CameraControls>().bDisabled = true;
    }
    public void ResumeGame()
    {
        Time.timeScale = 1;
        if(SceneController.instance.currentLevel != "L02_Glass_Case_Puzzle")
        {
        SceneController.instance.GameCamera.GetComponent<CameraControls>().bDisabled = false;
        }
    }
    public void ReturnToMain()
    {
        EtceteraAndroid.showProgressDialog("Loading...", string.Empty);
        // timeScale is global and keeps its value across a scene load, so it is set back to 1
        // before the menu loads.
        Time.timeScale = 1;
        SceneController.instance.GameCamera.GetComponent<CameraControls>().bDisabled = false;
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        Application.LoadLevel("Main_Menu");
    }

    public void ShowSupport()
    {
        ResumeGame();
        VersionManager.instance.ShowSupportPage();
    }
}
