/*
 * Downloads a streamed-levels asset bundle and loads the title scene when it finishes. Start
 * begins the download at once and shows free space; Update tracks it only while bDownloading is
 * set and the device is online, and proccedToDownload sets that flag, first restarting a failed
 * download.
 */
using UnityEngine;
using System.IO;

public class sideLoader : MonoBehaviour
{

    public SpriteText progressPercentage;
    public UIProgressBar progressBar;
    public ShowHide infoBox;
    public bool bDownloading;
    public SpriteText availableSpace;
    public UnityEngine.Object TitleScreen;
    private WWW download;

    void Start()
    {
        download = WWW.LoadFromCacheOrDownload("https://acdn.gamestudio.example/downloads/mobile/android/NightmareAdventures_WP/NAWPDroid-Streamed-Levels.unity3d", 3);

        DriveInfo[] allDrives = DriveInfo.GetDrives();

        foreach(DriveInfo d in allDrives)
        {
            Debug.Log(d.AvailableFreeSpace / 1024 / 1024);

            // Integer division floors bytes to megabytes, e.g. 5,000,000 bytes gives 4; each drive
            // overwrites the text, so the last drive listed is shown.
            availableSpace.Text = (d.AvailableFreeSpace / 1024 / 1024).ToString();
        }

    }

    void Update()
    {
        if (bDownloading && Application.internetReachability != NetworkReachability.NotReachable)
        {

            if (download.isDone == false)
            {
                progressBar.Value = download.progress;

                // Progress runs from 0 to 1 and the int cast truncates, so 0.456 shows as 45.
                float downloadValue = download.progress * 100;

                int i = (int)downloadValue;

                progressPercentage.Text = i.ToString();

            }else if (!string.IsNullOrEmpty(download.error)){

                // A failed download stops and shows the info box again; proceeding downloads anew.
                bDownloading = false;
                infoBox.Show(true, true);
            }else{

                // Loads the scene by the name of the TitleScreen object.
                Application.LoadLevel(TitleScreen.name);
            }
        }
    }

    void displayInfo()
    {
    }

    void proccedToDownload()
    {
        if (!string.IsNullOrEmpty(download.error))
            Start();
        bDownloading = true;
    }
}
