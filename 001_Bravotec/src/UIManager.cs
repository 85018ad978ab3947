using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Description: Controls and handles different menu/game overlay buttons and ui
/// </summary>
public class UIManager : MonoBehaviour {

    #region Variables

    #region Text Editors

    /// <summary>
    /// Normal ball text
    /// </summary>
    public Text NormalBall;
    
    /// <summary>
    /// Soccer ball text
    /// </summary>
    public Text SoccerBall;

    /// <summary>
    /// Beach ball text
    /// </summary>
    public Text BeachBall;

    /// <summary>
    /// Rugby ball text
    /// </summary>
    public Text RugbyBall;

    /// <summary>
    /// Bowling ball text
    /// </summary>
    public Text Bowling;

    /// <summary>
    /// Bomb ball text
    /// </summary>
    public Text Bomb;

    #endregion

    #region Lock Image

    /// <summary>
    /// Lock image reference for normal ball
    /// </summary>
    public GameObject LockImgNormalBall;

    /// <summary>
    /// Lock image reference for Soccer ball
    /// </summary>
    public GameObject LockImgSoccerBall;

    /// <summary>
    /// Lock image reference for beach ball
    /// </summary>
    public GameObject LockImgBeachBall;

    /// <summary>
    /// Lock image reference for rugby ball
    /// </summary>
    public GameObject LockImgRugbyBall;

    /// <summary>
    /// Lock image for Bowling ball
    /// </summary>
    public GameObject LockImgBowling;

    /// <summary>
    /// Lock image for Bomb ball
    /// </summary>
    public GameObject LockImgBomb;

    #endregion

    #region PopUps

    /// <summary>
    /// It shows when the user completes a level
    /// </summary>
    public GameObject PopUpComplete;

    /// <summary>
    /// It shows when the user fails to complete the level
    /// </summary>
    public GameObject PopUpFailed;

    /// <summary>
    /// It shows when the user unlocks a new character
    /// </summary>
    public GameObject PopUpNewCharacterUnlocked;
    #endregion

    #region Level Overlay

    /// <summary>
    /// Level overlay object, it shows whenever the level is reloaded or is starting off
    /// </summary>
    public GameObject LevelOverlayObj;

    /// <summary>
    /// Level overlay image
    /// </summary>
    public Image LevelOverlayImage;

    #endregion

    #region Sound

    /// <summary>
    /// Sound button image 
    /// </summary>
    public Image SoundImage;

    /// <summary>
    /// Sound enable sprite image
    /// </summary>
    public Sprite SoundEnabled;

    /// <summary>
    /// Sound disable sprite image
    /// </summary>
    public Sprite SoundDisabled;

    #endregion

    /// <summary>
    /// Store window reference
    /// </summary>
    public StoreWindow StoreWindowRef;

    /// <summary>
    /// Score label reference
    /// </summary>
    public Text ScoreLabel;

    /// <summary>
    /// Share button reference
    /// </summary>
    public GameObject ShareButton;

    #region Numerical variables

    /// <summary>
    /// Overlay fade rate in fill per second. ClearOverlayRepeating multiplies it by Time.deltaTime.
    /// </summary>
    public float time;

    #endregion

    #endregion
    
    #region Methods

    /// <summary>
    /// Update the balls in the rest scene
    /// </summary>
    /// <param name="type">Type of ball</param>
    private void UpdateBalls(BallType type)
    {
        // Each case reads the count under the same ball names StoreManager saves. The lock shows
        // below one ball: a count of 0 shows the lock and 1 hides it.
        int ballQuantity = 0;

        switch (type)
        {
            case BallType.Normal:
                ballQuantity = LevelGameManager.GetInstance().GetBallQuantity("Normal Ball");
                NormalBall.text = ballQuantity.ToString();
                if (ballQuantity < 1)
                {
                    LockImgNormalBall.SetActive(true);
                }
                else
                {
                    LockImgNormalBall.SetActive(false);
                }
                break;
            case BallType.Soccer:
                ballQuantity = LevelGameManager.GetInstance().GetBallQuantity("Soccer Ball");
                SoccerBall.text = ballQuantity.ToString();
                if (ballQuantity < 1)
                {
                    LockImgSoccerBall.SetActive(true);
                }
                else
                {
                    LockImgSoccerBall.SetActive(false);
                }
                break;
            case BallType.Beach:
                ballQuantity = LevelGameManager.GetInstance().GetBallQuantity("Beach Ball");
                BeachBall.text = ballQuantity.ToString();
                if (ballQuantity < 1)
                {
                    LockImgBeachBall.SetActive(true);
                }
                else
                {
                    LockImgBeachBall.SetActive(false);
                }
                break;
            case BallType.Rugby:
                ballQuantity = LevelGameManager.GetInstance().GetBallQuantity("Rugby Ball");
                RugbyBall.text = ballQuantity.ToString();
                if (ballQuantity < 1)
                {
                    LockImgRugbyBall.SetActive(true);
                }
                else
                {
                    LockImgRugbyBall.SetActive(false);
                }
                break;
            case BallType.Bowling:
                ballQuantity = LevelGameManager.GetInstance().GetBallQuantity("Bowling Ball");
                Bowling.text = ballQuantity.ToString();
                if (ballQuantity < 1)
                {
                    LockImgBowling.SetActive(true);
                }
                else
                {
                    LockImgBowling.SetActive(false);
                }
                break;
            case BallType.Bomb:
                ballQuantity = LevelGameManager.GetInstance().GetBallQuantity("Bomb Ball");
                Bomb.text = ballQuantity.ToString();
                if (ballQuantity < 1)
                {
                    LockImgBomb.SetActive(true);
                }
                else
                {
                    LockImgBomb.SetActive(false);
                }
                break;
        }
    }

    #region UI methods

    #region Restart Button

    /// <summary>
    /// Restart button if true then it means that you need to disable the popUp
    /// </summary>
    /// <param name="popUpButton"></param>
    public void RestartGame(bool popUpButton)
    {
        // This is set on every restart. The win-animation lock and both popups are cleared only
        // when the restart comes from a popup button.
        LevelGameManager.GetInstance().LOCK_FAILED_POPUP = true;
        if (popUpButton)
        {
            LevelGameManager.GetInstance().LOCK_WIN_ANIM = false;
            PopUpFailed.SetActive(false);
            PopUpComplete.SetActive(false);
        }

        LevelGameManager.GetInstance().ReloadLevel();
    }

    #endregion

    #region Next Level Button

    /// <summary>
    /// Next level button for completing the level
    /// </summary>
    public void NextLevel()
    {
        // The win-animation lock is released before the next level loads.
        LevelGameManager.GetInstance().LOCK_WIN_ANIM = false;
        PopUpComplete.SetActive(false);
        LevelGameManager.GetInstance().LoadNextLevel();
    }

    #endregion

    #region Exit Game Button
    /// <summary>
    /// It exits the game to the rest scene, and resets all workSpace
    /// </summary>
    public void ExitGame()
    {
        LevelGameManager.GetInstance().LOCK_WIN_ANIM = false;
        LevelGameManager.GetInstance().ExitLevel = true;

        GeneralGameManager.GetInstance().UNITY_SCENE = "TitleScreen";

        GeneralGameManager.GetInstance().ChangeToUnityScene("RestScene");
    }

    #endregion

    #region Sound Button

    /// <summary>
    /// Enables or disables the sound 
    /// </summary>
    public void EnableSound()
    {
        // The state is toggled first and then read back, so the icon follows the state
        // SoundManager actually ends up in.
        SoundManager.GetInstance().ActiveSounManager(!SoundManager.GetInstance().isSoundEnable);

        if (SoundManager.GetInstance().isSoundEnable)
            SoundImage.sprite = SoundEnabled;
        else
            SoundImage.sprite = SoundDisabled;
    }

    #endregion

    #endregion

    #region Popup Messages

    /// <summary>
    /// Game completed
    /// </summary>
    public void GameCompleted()
    {
        ShareButton.SetActive(true);
        ScoreLabel.text = LevelGameManager.GetInstance().LevelFinalScore.ToString();
        PopUpComplete.SetActive(true);
        // The level is unlocked or completed before the interstitial call.
        LevelGameManager.GetInstance().UnlockOrCompleteUObject(LevelGameManager.GetInstance().LevelSelected);
        AdsManager.GetInstance().ShowChartboostInterstitial(AdLocation.WIN);
    }

    /// <summary>
    /// Game failed
    /// </summary>
    public void GameFailed()
    {
        AdsManager.GetInstance().ShowChartboostInterstitial(AdLocation.LOOSE);
        PopUpFailed.SetActive(true);
    }

    #endregion

    #region Level Overlay

    /// <summary>
    /// Activates the level overlay, for when reloading or starting off
    /// </summary>
    public void ActivateLevelOverlay()
    {
        // The name lookup is used only when nothing is assigned. GameObject.Find skips inactive
        // objects, so "_LevelOverlay" must be active at this point.
        if(LevelOverlayObj == null)
        {
            LevelOverlayObj = GameObject.Find("_LevelOverlay");
            LevelOverlayImage = LevelOverlayObj.GetComponent<Image>();
            // A fill of 1 covers the level fully; ClearOverlayRepeating counts it down to 0.
            LevelOverlayImage.fillAmount = 1;
            LevelOverlayObj.SetActive(true);
        }
        else
        {
            LevelOverlayImage = LevelOverlayObj.GetComponent<Image>();
            LevelOverlayImage.fillAmount = 1;
            LevelOverlayObj.SetActive(true);
        }
    }

    /// <summary>
    /// Clears the overlay so the user can see the level
    /// </summary>
    public void ClearOverlay()
    {
        // The fade starts after 0.2 s. Its speed depends on time and Time.deltaTime, not on the
        // repeat rate.
        InvokeRepeating("ClearOverlayRepeating", 0.2f, 0.0001f);
    }

    /// <summary>
    /// Clears the overlay repeat
    /// </summary>
    private void ClearOverlayRepeating()
    {
        // Fill drops by time × deltaTime per call. For example, time 2 with a 0.02 s frame removes
        // 0.04 per call. If time is 0 the overlay never clears. Image clamps fillAmount to the
        // range 0–1, so it stops at 0.
        LevelOverlayImage.fillAmount -= time * Time.deltaTime;
        if (LevelOverlayImage.fillAmount <= 0)
        {
            // Only this method is cancelled, so other invokes on the component keep running.
            CancelInvoke("ClearOverlayRepeating");
            LevelOverlayObj.SetActive(false);
        }
    }

    #endregion

    #region Rest scene methods

    /// <summary>
    /// Update the UI 
    /// </summary>
    public void UpdateUI()
    {
        // Order does not matter, because each call touches only its own label and lock image.
        UpdateBalls(BallType.Beach);
        UpdateBalls(BallType.Bomb);
        UpdateBalls(BallType.Bowling);
        UpdateBalls(BallType.Normal);
        UpdateBalls(BallType.Rugby);
        UpdateBalls(BallType.Soccer);
    }

    /// <summary>
    /// Call to the method for selecting the type of ball
    /// </summary>
    /// <param name="ballName">Pass the name of the ball</param>
    public void SelectBall(string ballName)
    {
        LevelGameManager.GetInstance().AssignBall(ballName);
    }

    /// <summary>
    /// Open the store window if called
    /// </summary>
    public void OpenStore()
    {
        StoreWindowRef.OpenStore();
    }

    /// <summary>
    /// Facebook brag call
    /// </summary>
    public void FacebookBrag()
    {
        // The login is attempted first. Brag runs only if FB.IsLoggedIn is already true when it is
        // checked again right after that call.
        if (!FB.IsLoggedIn)
            FacebookManager.GetInstance().FacebookLogIn();

        if(FB.IsLoggedIn)
        {
            FacebookManager.GetInstance().Brag();
        }
    }
    #endregion
    #endregion
}
