/*
 * Holds the game state in a serializable GameVars record and writes it as JSON, one file per slot,
 * named from the persistent data path and the slot number. Property setters keep the UI text,
 * score and platform achievements in step with the stored values, so changes to credits and score
 * go through them rather than the raw fields. Menu buttons pick a slot, start or load a game, and
 * clear a slot behind a two-click confirmation. Loading replaces current, then re-applies values
 * through setters and the quest manager so the UI and active quest match the file.
 */
using UnityEngine;
using System.IO;
using UnityEngine.UI;
using UnityEngine.Analytics;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class SaveMan : MonoBehaviour {

    public GameObject alteredAntimatterUI;

    ShopMan shopMan;
    public int currentSave;

    public bool AlteredAntimatter{
        get{return GetComponent<InvMan>().alteredAntimatter;}
        set{
            GetComponent<InvMan>().alteredAntimatter = value;
            alteredAntimatterUI.SetActive(value);
        }
    }

    bool confirmClear;

    [System.Serializable]
    public class GameVars{
        public int gameID;

        public int credits;
        public int hullLv;
        public int energyLv;
        public int cargoLv;
        public int wepLv;

        public int itemRepair;
        public int itemRecharge;
        public int itemTele;

        public int currentQuestNum;
        public int controlScheme;
        public int lastCore;

        public int score;

        public int mineralsCollected;

    }
    public GameVars current;

    public int Score{
        get{return current.score;}
        set{
            current.score = value;
            scoreText.text = "Score : " + current.score;
        }
    }

    public int Credits{
        get{return current.credits;}
        set{
            // Only gains count toward score: raising credits from 100 to 250 adds 150 to Score,
            // while spending leaves Score unchanged.
            int ch = value - current.credits;
            current.credits = value;
            creditText.text = value.ToString();

            if(ch > 0){Score += ch;}

            // Each threshold is checked on every credit change, so a passed achievement is
            // reported again on each later update; the result callback ignores success.
            if(current.credits >= 5000){Social.ReportProgress("ACHIEVEMENT_ID_CREDITS_5000",100, (bool success) => {});}
            if(current.credits >= 50000){Social.ReportProgress("ACHIEVEMENT_ID_CREDITS_50000",100, (bool success) => {});}
            if(current.credits >= 500000){Social.ReportProgress("ACHIEVEMENT_ID_CREDITS_500000",100, (bool success) => {});}
        }
    }

    public int MineralsCollected {
        get{return current.mineralsCollected;}
        set{
            current.mineralsCollected = value;
            if(current.mineralsCollected >= 25){Social.ReportProgress("ACHIEVEMENT_ID_MINERALS_25",100, (bool success) => {});}
            if(current.mineralsCollected >= 75){Social.ReportProgress("ACHIEVEMENT_ID_MINERALS_75",100, (bool success) => {});}
            if(current.mineralsCollected >= 150){Social.ReportProgress("ACHIEVEMENT_ID_MINERALS_150",100, (bool success) => {});}
        }
    }

    public Text creditText;
    public AudioClip failPay;

    /// <summary>
    /// Negative amounts are refused with an empty note. Otherwise the payment succeeds only if the
    /// balance stays at or above zero: paying 100 from 100 leaves 0 and returns true, while 101
    /// plays the fail sound and returns false.
    /// </summary>
    public bool AttemptPay(int c){
        if(c < 0){
            ObjectFactory.NewNote();
            return false;
        }
        if(Credits - c >= 0){
            Credits -= c;
            return true;
        }else{
            ObjectFactory.NewNote("Insufficient Credits");
            GetComponent<PlaySound>().NewSound(failPay);
            return false;
        }
    }

    public Text scoreText;

    public bool testing;
    /// <summary>
    /// Looked up by path on every access, so the button hierarchy under this object must keep that
    /// exact path.
    /// </summary>
    Text testingText{get{return transform.FindChild("IntroMenu/ScreenHolder/Play/BtnTesting/Text").GetComponent<Text>();}}

    public void SwitchTesting(){
        testing = !testing;
        testingText.text = "Testing: " + testing;
    }

    void Awake(){
        testingText.text = "Testing: " + testing;
        // Slot 1 is used until BtnChooseGame picks another.
        currentSave = 1;
        shopMan = GetComponent<ShopMan>();
    }

    public void BtnChooseGame(int SaveFile){
        confirmClear = false;
        currentSave = SaveFile;
        ObjectFactory.NewNote("Now using file " + currentSave);
    }

    public void BtnStartGame(){
        confirmClear = false;
        if(File.Exists(Application.persistentDataPath + "/savedGame" + currentSave + ".gd")){
            // An existing file is loaded; otherwise current is filled with defaults before the
            // player spawns.
            Load();
            GetComponent<LvMan>().PlayerSpawn();
        }else{
            LoadDefaults();
            GetComponent<LvMan>().PlayerSpawn();
            ObjectFactory.NewNote("New game started on File " + currentSave);
        }
    }

    public void ClearGame(){
        File.Delete(Application.persistentDataPath + "/savedGame" + currentSave + ".gd");
        ObjectFactory.NewNote("File " + currentSave + " cleared");
    }

    /// <summary>
    /// On an existing file, the first click only arms confirmClear and a second click deletes the
    /// file. Choosing a slot or starting a game disarms it again.
    /// </summary>
    public void BtnClearGame(){
        if(File.Exists(Application.persistentDataPath + "/savedGame" + currentSave + ".gd")){
            if(confirmClear){
                ClearGame();
            }else{
                confirmClear = true;
                ObjectFactory.NewNote("Click again to confirm clear of File " + currentSave);
                return;
            }
        }else{
            ObjectFactory.NewNote("File " + currentSave + " already empty");
        }
        confirmClear = false;
    }

    public void Save(){
        // Overwrites the slot's file with the whole GameVars record, then asks LvMan to post high
        // scores.
        File.WriteAllText(Application.persistentDataPath + "/savedGame" + currentSave + ".gd",JsonUtility.ToJson(current));

        GetComponent<LvMan>().PostHighscores();

        ObjectFactory.NewNote("Game Saved");
    }

    void Load(){
        if(File.Exists(Application.persistentDataPath + "/savedGame" + currentSave + ".gd")){
            current = JsonUtility.FromJson<GameVars>(File.ReadAllText(Application.persistentDataPath + "/savedGame" + currentSave + ".gd"));

            // These self-assignments run the setters so the credit and score texts show the loaded
            // values. The credit change is zero, so no score is added.
            Credits = Credits;
            Score = Score;
            // The altered antimatter flag is not part of GameVars, so every load turns it off.
            AlteredAntimatter = false;
            // Setting the quest number also saves the file again and activates the saved quest.
            GetComponentInChildren<QuestMan>().CurrentQuestNum = current.currentQuestNum;
        }
    }

    public void BtnLoad(){
        if(File.Exists(Application.persistentDataPath + "/savedGame" + currentSave + ".gd")){
            Load();
            // Loading from the menu goes through PlayerDeath rather than PlayerSpawn.
            GetComponent<LvMan>().PlayerDeath();
        }else{
            ObjectFactory.NewNote("No save found on File " + currentSave);
        }
    }

    void LoadDefaults(){
        current.controlScheme = 1;
        // In testing mode every upgrade starts at the last index of its list and each item at
        // three, with a million credits. Otherwise everything starts at level 0 with 100 credits.
        current.hullLv = testing?shopMan.hullUpgrades.Count-1:0;
        current.energyLv = testing?shopMan.energyUpgrades.Count-1:0;
        current.cargoLv = testing?shopMan.cargoUpgrades.Count-1:0;
        current.wepLv = testing?shopMan.wepUpgrades.Count-1:0;
        current.itemRepair = testing?3:0;
        current.itemRecharge = testing?3:0;
        current.itemTele = testing?3:0;
        // Credits go through the setter, which can add the gain to Score, so Score must be reset
        // to 0 after this line.
        Credits = testing?1000000:100;
        current.lastCore = 0;
        current.currentQuestNum = 0;
        Score = 0;
        current.mineralsCollected = 0;
        AlteredAntimatter = false;
    }
}
