/*
 * Runs a play session on the root object: spawning the player ship and wiring it into every
 * system, switching control schemes, and watching the ship's distance from the origin. It also
 * ends runs by death, exit or the final sequence. PlayerSpawn starts a run. FinishSession is
 * shared by every ending: it halves credits, saves, clears quests and loot, and hides the HUD and
 * menu. Google Play Games and Unity's Social API handle sign-in, achievements and the leaderboard.
 * Sibling components are looked up with GetComponent or GetComponentInChildren on each use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class LvMan : MonoBehaviour
{
    public GameObject shipModel;

    public PlMan plMan;

    GameObject hud;
    GameObject menu;

    public GPSTargeted gpsT;

    [HideInInspector]
	public float rectHeight;

    public Image hullBtnImage;
    public Image energyBtnImage;

    public AudioClip dangerSound;

    public GameObject[] ControlTypes = new GameObject[3];
    public GameObject introMenu;

    public Text controlSchemeText1;

    /// <summary>
    /// Ten times the ship's distance from the origin, truncated to an int; for example, a ship at
    /// (30, 40) gives 500. Returns -1 with no ship, and callers halve the value.
    /// </summary>
    public int dist
    {
        get
        {
            if (plMan)
            {
                return (int)((Vector3.zero - plMan.transform.position).magnitude * 10);
            }
            return -1;
        }
    }

    /// <summary>
    /// Stored in the save data. The setter wraps with % 3, so incrementing from 2 gives 0, and it
    /// deactivates all three scheme objects before activating the chosen one. A negative value
    /// leaves a negative remainder that matches no case, so all three stay off.
    /// </summary>
    public int ControlScheme
    {
        get
        {
            return GetComponent<SaveMan>().current.controlScheme;
        }
        set
        {
            int newVal = value % 3;
            GetComponent<SaveMan>().current.controlScheme = newVal;

            ControlTypes[0].SetActive(false);
            ControlTypes[1].SetActive(false);
            ControlTypes[2].SetActive(false);

            switch (newVal)
            {
                case 0:
                    ControlTypes[0].SetActive(true);
                    controlSchemeText1.text = "Keyboard";
                    break;
                case 1:
                    ControlTypes[1].SetActive(true);
                    controlSchemeText1.text = "Touchstick";
                    break;
                case 2:
                    ControlTypes[2].SetActive(true);
                    controlSchemeText1.text = "Joystick";
                    break;
                default: break;
            }
        }
    }
    
    public Animator CreditsHolder;
    
    /// <summary>
    /// Returns the i-th child of CoreList. coreTrans returns that child's position raised by 25 in
    /// y, which PlayerSpawn uses as the spawn point; the parameterless overload uses the save's
    /// lastCore.
    /// </summary>
    public GameObject coreList(int i)
    {
        return gameObject.transform.FindChild("CoreList").GetChild(i).gameObject;
    }
    public Vector2 coreTrans()
    {
        return coreTrans(GetComponent<SaveMan>().current.lastCore);
    }
    public Vector2 coreTrans(int num)
    {
        Vector2 pos = coreList(num).transform.position;
        pos.y += 25;
        return pos;
    }

    // Use this for initialization
    void Start()
    {
        // Activates the Play Games platform so that the Social calls below go through it.
        GooglePlayGames.PlayGamesPlatform.Activate();

        hud = gameObject.transform.Find("HUD").gameObject;
        menu = gameObject.transform.Find("Menu/MenuConst").gameObject;
        
        rectHeight = GameObject.Find("Hull/Mask/Fill").GetComponent<RectTransform>().rect.height;

        // The HUD and menu stay hidden until PlayerSpawn shows them.
        hud.SetActive(false);
        menu.SetActive(false);

        // Checks the distance every 5 s, with the first check after 5 s.
        InvokeRepeating("CheckDist", 5, 5);
    }

    #region //Google Play Services
    /// <summary>
    /// Signs out if authenticated; otherwise starts a login.
    /// </summary>
    public void GoogPlaySignInOut()
    {
        if (Social.localUser.authenticated)
        {
            GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
            ObjectFactory.NewNote("Signed Out");
        }
        else
        {
            GoogPlayLogin();
        }
    }
    public void GoogPlayLogin()
    {
        if (!Social.localUser.authenticated)
        {
            ObjectFactory.NewNote("Attempting Login...");

            // The callback only posts a note reporting success or failure.
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    ObjectFactory.NewNote("Login Successful!");
                }
                else
                {
                    ObjectFactory.NewNote("Not logged in");
                }
            });
        }
    }

    public void GoogPlayAchis()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
        else
        {
            GoogPlayLogin();
        }
    }
    public void GoogPlayLeaderboard()
    {
        if (Social.localUser.authenticated)
        {
            GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_SCORE_ID");
        }
        else
        {
            GoogPlayLogin();
        }
    }

    /// <summary>
    /// Reports the saved score and ignores the result.
    /// </summary>
    public void PostHighscores()
    {
        Social.ReportScore(GetComponent<SaveMan>().current.score, "YOUR_LEADERBOARD_SCORE_ID", (bool success) =>
        {

        });
    }
    #endregion

    public void BtnSwitchControlScheme()
    {
        ControlScheme++;
    }

    /// <summary>
    /// Using half of dist, which is five times the world distance: beyond 13000 the ship dies, and
    /// beyond 11000 a warning plays. For example, a distance of 2400 gives 12000, which triggers
    /// the warning only.
    /// </summary>
    void CheckDist()
    {
        if (plMan)
        {
            if (dist / 2 > 13000)
            {
                // A ship that died here waits for its respawn with the HUD hidden; it dies once.
                if (!hud.activeSelf) return;
                PlayerDeath();
                Social.ReportProgress("YOUR_ACHIEVEMENT_DEATHS_DOOR_ID", 100.0f, (bool success) =>
                {

                });
            }
            else if (dist / 2 > 11000)
            {
                ObjectFactory.NewNote("Turn back now");
                GetComponent<PlaySound>().NewSound(dangerSound);
            }
        }
    }

    /// <summary>
    /// Clears asteroids and bullets and destroys any old ship, shows the HUD and menu, creates the
    /// ship at coreTrans, and then hands it to each system that needs it.
    /// </summary>
    public void PlayerSpawn()
    {
        introMenu.SetActive(false);
        
        GetComponentInChildren<AstSpawn>().DestroyAsteroids();
        GetComponentInChildren<AstSpawn>().active = true;
        
        GetComponent<WeaponMan>().DestroyBullets();
        
        if (plMan)
        {
            Destroy(plMan.gameObject);
        }

        hud.SetActive(true);
        menu.SetActive(true);
        
        GameObject ob = Instantiate(shipModel, coreTrans(), Quaternion.identity) as GameObject;
        ob.name = "player";
        ob.transform.parent = transform;
        plMan = ob.GetComponent<PlMan>();  //spawns ship at ship restart pos

        // Reassigning the same value toggles the scheme objects, so the active scheme's OnEnable
        // picks up the new plMan.
        ControlScheme = ControlScheme;

        menu.GetComponentInChildren<FireButtonMan>().plMan = plMan;

        GetComponentInChildren<HudMan>().plman = plMan;
        
        foreach (baseMan bm in GetComponentsInChildren<baseMan>())
        {
            bm.plMan = plMan;
        }

        GetComponent<ShopMan>().plMan = plMan;
        
        GetComponentInChildren<GPSMan>().player = ob;
        gpsT.player = ob;
        GetComponentInChildren<GPSClosest>().player = ob;
        
        GetComponentInChildren<CamMan>().player = ob;

        GetComponentInChildren<AstSpawn>().player = plMan;

        // Restores the saved quest number for the new run.
        GetComponentInChildren<QuestMan>().CurrentQuestNum = GetComponent<SaveMan>().current.currentQuestNum;

        GetComponent<InvMan>().plMan = plMan;
        GetComponent<InvMan>().RefreshUI();
        
        // Camera smoothing is turned off 2 s after spawning; FinishSession turns it back on.
        Invoke("UnsmoothCam", 2);
    }

    void UnsmoothCam()
    {
        GetComponentInChildren<CamMan>().smooth = false;
    }

    public void TempEndButton()
    {
        StartCoroutine("FinalDeathCorout");
    }

    /// <summary>
    /// Runs FinishSession first, then plays the core explosion, stops the ship, waits 9 s, kills
    /// the ship, waits 3 s, and starts the credits.
    /// </summary>
    public IEnumerator FinalDeathCorout()
    {
        FinishSession();

        coreList(0).GetComponent<Animator>().Play("explodeCore");

        plMan.GetComponent<Rigidbody2D>().velocity = Vector2.zero;

        yield return new WaitForSeconds(9);

        plMan.Kill(false);

        yield return new WaitForSeconds(3);

        CreditsHolder.Play("Credits");
    }

    /// <summary>
    /// Sends a "gameOver" analytics event carrying the saved score, then runs the closing sequence.
    /// </summary>
    public void ContinueCredits()
    {
        Dictionary<string, object> analyticsInfo = new Dictionary<string, object>();
        analyticsInfo.Add("score", GetComponent<SaveMan>().current.score);

        UnityEngine.Analytics.Analytics.CustomEvent("gameOver", analyticsInfo);

        StartCoroutine("ContinueCreditsCorout");
    }

    /// <summary>
    /// Destroys the ship, ends the credits, and after 2 s returns to the intro menu with the camera
    /// reset. It then reports achievements and the score, and opens the leaderboard only if the
    /// score report succeeds.
    /// </summary>
    public IEnumerator ContinueCreditsCorout()
    {
        if (plMan)
        {
            Destroy(plMan.gameObject);
        }

        CreditsHolder.Play("CreditsEnd");

        yield return new WaitForSeconds(2);
        
        introMenu.SetActive(true);
        gameObject.GetComponentInChildren<IntroMenuMan>().SwitchScreen(false);

        GetComponentInChildren<CamMan>().transform.position = new Vector3(0, 0, -10);

        Social.ReportProgress("YOUR_ACHIEVEMENT_VICTORY_ID", 100.0f, (bool success) =>
        {

		});
        // The million-credit achievement depends on the saved score reaching 1000000.
        if (GetComponent<SaveMan>().current.score >= 1000000)
        {
            Social.ReportProgress("YOUR_ACHIEVEMENT_MILLION_CREDITS_ID", 100.0f, (bool success) =>
            {

            });
        }
        Social.ReportScore(GetComponent<SaveMan>().current.score, "YOUR_LEADERBOARD_SCORE_ID", (bool success) =>
        {
            if (success)
            {
                GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_SCORE_ID");
            }
        });
    }

    /// <summary>
    /// FinishSession runs before the ship is killed, so credits are halved and saved before the
    /// death plays out.
    /// </summary>
    public void PlayerDeath()
    {
        FinishSession();

        plMan.Kill(true);
    }

    /// <summary>
    /// Self-destruct needs a second press within 3 s; resetDestruct clears the flag and restores
    /// the white button colour.
    /// </summary>
    bool confirmDestruct;
    public Image selfDestructImg;
    public void BtnSelfDestruct()
    {
        if (confirmDestruct)
        {
            PlayerDeath();
        }
        else
        {
            confirmDestruct = true;
            ObjectFactory.NewNote("Click again to confirm Self-Destruct");
            // Tints the button orange while confirmation is pending.
            selfDestructImg.color = new Color(255 / 255f, 0.64f, 0 / 255f, 1);
            Invoke("resetDestruct", 3);
        }
    }
    void resetDestruct()
    {
        confirmDestruct = false;
        selfDestructImg.color = new Color(255 / 255f, 255 / 255f, 255 / 255f, 1);
    }

    /// <summary>
    /// Unlike the death paths, the ship is destroyed outright, and the intro menu is shown
    /// immediately.
    /// </summary>
    public void ExitGame()
    {
        FinishSession();

        introMenu.SetActive(true);
        GetComponentInChildren<IntroMenuMan>().SwitchScreen(true);

        Destroy(plMan.gameObject);
        GetComponentInChildren<CamMan>().transform.position = new Vector3(0, 0, -10);
    }

    /// <summary>
    /// The order matters here: thrust is zeroed, the camera is smoothed, and credits are halved
    /// before Save, so the halved amount is what gets saved. Bases, quests and loot are cleared
    /// after saving, and then asteroid spawning stops and the HUD and menu are hidden.
    /// </summary>
    void FinishSession()
    {
        // Finds the ship among the children, because PlayerSpawn parents it to this transform.
        if (gameObject.GetComponentInChildren<PlMan>())
        {
            gameObject.GetComponentInChildren<PlMan>().thrustAmount = 0;
        }

        GetComponentInChildren<CamMan>().smooth = true;

        GetComponent<SaveMan>().Credits /= 2;
        
        GetComponent<SaveMan>().Save();
        
        LeaveBase();

        GetComponentInChildren<QuestMan>().ClearQuests();
        GetComponentInChildren<InvMan>().ClearLoot();

        GetComponentInChildren<AstSpawn>().active = false;
        
        menu.GetComponentInParent<HudMan>().MenuClose();
        menu.SetActive(false);
        hud.SetActive(false);

    }

    public void LeaveBase()
    {
        foreach (baseMan bm in GetComponentsInChildren<baseMan>())
        {
            bm.EnterExit(false);
        }
    }
}
