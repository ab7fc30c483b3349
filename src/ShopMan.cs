/*
 * Runs the shop: four upgrade tracks, three consumable items, and a set of screens cycled by one
 * button. Levels and item counts are stored in the SaveMan record. Each setter writes its value
 * there and refreshes the matching panel; cargo and weapon levels also push their upgrade value to
 * the player and to the first weapon. Purchases go through SaveMan.AttemptPay and change a level
 * or count only when payment succeeds. LoadGame re-applies the saved values through the setters,
 * and plMan must be assigned before cargo levels or item use are touched.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class ShopMan : MonoBehaviour {

    public Text energyText;
    [HideInInspector] public PlMan plMan;
    /// <summary>
    /// Looked up on every access, so SaveMan must sit on the same object.
    /// </summary>
    SaveMan saveMan {get{return GetComponent<SaveMan>();}}
    WeaponMan wepMan {get{return GetComponent<WeaponMan>();}}

    public Transform top;

    public int HullLv{
        get{return saveMan.current.hullLv;}
        set{
            saveMan.current.hullLv = value;
            changeText(top.Find("Hull"),hullUpgrades,saveMan.current.hullLv);
        }
    }
    public List<Upgrade> hullUpgrades;

    public int EnergyLv{
        get{return saveMan.current.energyLv;}
        set{
            saveMan.current.energyLv = value;
            changeText(top.Find("Energy"),energyUpgrades,saveMan.current.energyLv);
        }
    }
    public List<Upgrade> energyUpgrades;

    public Text cagroMaxText;
    public Text cagroMaxTextConst;
    public int CargoLv{
        get{return saveMan.current.cargoLv;}
        set{
            saveMan.current.cargoLv = value;
            // The level indexes cargoUpgrades directly, so it must lie between 0 and Count-1. The
            // float value is truncated, so 12.7 gives a capacity of 12.
            plMan.maxCargo = (int)cargoUpgrades[value].value;
            // Both cargo labels get the same text, for example "/ 40".
            cagroMaxText.text = cagroMaxTextConst.text = "/ " + cargoUpgrades[value].value;
            changeText(top.Find("Cargo"),cargoUpgrades,saveMan.current.cargoLv);
        }
    }
    public List<Upgrade> cargoUpgrades;

    public int WepLv{
        get{return saveMan.current.wepLv;}
        set{
            saveMan.current.wepLv = value;
            // Only weapon index 0 receives the damage, truncated to an int.
            wepMan.weapons[0].bulletVars.damage = (int)wepUpgrades[value].value;
            changeText(top.Find("Weapon"),wepUpgrades,saveMan.current.wepLv);
        }
    }
    public List<Upgrade> wepUpgrades;

    public GameObject itemScreen;
    public int itemRepairCost;public Text itemRepairText;
    public int itemRechargeCost;public Text itemRechargeText;
    public int itemTeleCost;public Text itemTeleText;

    void Start(){
        // Cost labels are written once at start from the inspector costs, found by child path
        // under itemScreen.
        itemScreen.transform.FindChild("Repair/BtnBuy/Cost").gameObject.GetComponent<Text>().text = itemRepairCost + " C";
        itemScreen.transform.FindChild("Recharge/BtnBuy/Cost").gameObject.GetComponent<Text>().text = itemRechargeCost + " C";
        itemScreen.transform.FindChild("Tele/BtnBuy/Cost").gameObject.GetComponent<Text>().text = itemTeleCost + " C";
        // Shows the first screen and hides the rest.
        CurrentScreen = 0;
    }

    public void BuyRepair(){
        if(saveMan.AttemptPay(itemRepairCost)){
            ItemRepair++;
        }
    }
    public void BuyRecharge(){
        if(saveMan.AttemptPay(itemRechargeCost)){
            ItemRecharge++;
        }
    }
    public void BuyTele(){
        if(saveMan.AttemptPay(itemTeleCost)){
            ItemTele++;
        }
    }

    public void UpgradeHull(){
        // An upgrade is offered only while a higher level exists, and its price is that of the
        // next level. At level 1 of four it costs hullUpgrades[2].cost; a list of four stops at
        // level 3.
        if(hullUpgrades.Count - 1 > HullLv){
            if(saveMan.AttemptPay(hullUpgrades[HullLv+1].cost)){
                HullLv++;
                // A hull upgrade is followed by a repair call on the player, and an energy upgrade
                // by a recharge call.
                plMan.Repair(true);
            }
        }
    }
    public void UpgradeEnergy(){
        if(energyUpgrades.Count - 1 > EnergyLv){
            if(saveMan.AttemptPay(energyUpgrades[EnergyLv+1].cost)){
                EnergyLv++;
                plMan.Recharge(true);
            }
        }
    }
    public void UpgradeCargo(){
        if(cargoUpgrades.Count - 1 > CargoLv){
            if(saveMan.AttemptPay(cargoUpgrades[CargoLv+1].cost)){
                CargoLv++;
            }
        }
    }
    public void UpgradeWep(){
        if(wepUpgrades.Count - 1 > WepLv){
            if(saveMan.AttemptPay(wepUpgrades[WepLv+1].cost)){
                WepLv++;
            }
        }
    }

    int currentScreen;
    int CurrentScreen{
        get{return currentScreen;}
        set{
            // Values past the last screen wrap to 0, so with three screens SwitchScreen goes 0, 1,
            // 2, 0.
            currentScreen = value>screenList.Count-1?0:value;
            foreach (Screen s in screenList){
                s.screenObject.SetActive(false);
            }
            screenList[currentScreen].screenObject.SetActive(true);
        // The button shows the upper-cased title of the screen it will open next; on the last
        // screen that is the first title.
        buttonText.text = currentScreen>=screenList.Count-1?screenList[0].screenTitle.ToUpper():screenList[currentScreen+1].screenTitle.ToUpper();
        }
    }
    public List<Screen> screenList;
    public Text buttonText;

    public void SwitchScreen(){
        CurrentScreen++;
    }

    /// <summary>
    /// Assigning each saved value to its own property runs the setters, so panels, cargo capacity,
    /// weapon damage and item badges match the record.
    /// </summary>
    public void LoadGame(){
        HullLv = saveMan.current.hullLv;
        EnergyLv = saveMan.current.energyLv;
        CargoLv = saveMan.current.cargoLv;
        WepLv = saveMan.current.wepLv;
        ItemRepair = saveMan.current.itemRepair;
        ItemRecharge = saveMan.current.itemRecharge;
        ItemTele = saveMan.current.itemTele;
    }

    void changeText(Transform typeTrans, List<Upgrade> type, int level){
        // The panel needs children named CurrentName, CurrentValue, NextName, NextValue and
        // BtnBuy/Cost. At the top level the next fields read MAX and the cost reads N/A.
        typeTrans.Find("CurrentName").GetComponent<Text>().text = type[level].name;
        typeTrans.Find("CurrentValue").GetComponent<Text>().text = type[level].value.ToString();
        if(type.Count - 1 > level){
            typeTrans.Find("NextName").GetComponent<Text>().text = type[level+1].name;
            typeTrans.Find("NextValue").GetComponent<Text>().text = type[level+1].value.ToString();
            typeTrans.Find("BtnBuy/Cost").GetComponent<Text>().text = type[level+1].cost.ToString();
        }else{
            typeTrans.Find("NextName").GetComponent<Text>().text = "MAX";
            typeTrans.Find("NextValue").GetComponent<Text>().text = "MAX";
            typeTrans.Find("BtnBuy/Cost").GetComponent<Text>().text = "N/A";
        }
    }

    public int ItemRepair{
        get{return saveMan.current.itemRepair;}
        set{
            saveMan.current.itemRepair = value;
            // The item's badge is hidden at a count of zero or below, and otherwise shown with its
            // count, such as "x3".
            itemRepairText.transform.parent.gameObject.SetActive(saveMan.current.itemRepair <= 0?false:true);
            itemRepairText.text = "x" + saveMan.current.itemRepair;
        }
    }
    public void UseRepair(){
        // A repair item is spent only when the hull is below 95 percent, so a nearly full hull
        // does not use one up.
        if(ItemRepair>0 && plMan.HullPercent < 95){
            ItemRepair--;
            plMan.Repair(true);
        }
    }

    public int ItemRecharge{
        get{return saveMan.current.itemRecharge;}
        set{
            saveMan.current.itemRecharge = value;
            itemRechargeText.transform.parent.gameObject.SetActive(saveMan.current.itemRecharge <= 0?false:true);
            itemRechargeText.text = "x" + saveMan.current.itemRecharge;
        }
    }
    public void UseRecharge(){
        if(ItemRecharge>0 && plMan.EnergyPercent < 95){
            ItemRecharge--;
            plMan.Recharge(true);
        }
    }

    public int ItemTele{
        get{return saveMan.current.itemTele;}
        set{
            saveMan.current.itemTele = value;
            itemTeleText.transform.parent.gameObject.SetActive(saveMan.current.itemTele <= 0?false:true);
            itemTeleText.text = "x" + saveMan.current.itemTele;
        }
    }
    public void UseTele(){
        // canTele is cleared before teleporting; baseMan sets it off while docked and back on
        // after leaving.
        if(ItemTele>0 && plMan.canTele){
            plMan.canTele = false;
            ItemTele--;
            plMan.TeleHome();
        }
    }

    [System.Serializable]
    public struct Upgrade{
        public string name;
        public float value;
        public int cost;
    }

    [System.Serializable]
    public struct Screen{
        public string screenTitle;
        public GameObject screenObject;
    }
}
