/*
 * Spawns bullets for the player's weapons and keeps every bullet it creates in a list, so they can
 * all be destroyed together.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponMan : MonoBehaviour {

    List<GameObject> bullets = new List<GameObject>();
    PlaySound ps;
    public List<AudioClip> fireSounds;

    [System.Serializable]
    public class Weapon{
        public string name;
        public float energyPerShot;
        public float fireRate;
        public BulletMan.BulletVars bulletVars;
        public GameObject bullet;
    }
    public List<Weapon> weapons;

    void Start () {
        ps = gameObject.GetComponent<PlaySound>();
    }

    public float Fire(int index, Transform point){
        // Each shot gets the weapon's bullet settings, is parented here, plays a random fire sound
        // and is named from the weapon plus a four-digit count. The fifth shot of a weapon named
        // Laser is Laser0005. The weapon's energy cost is returned to the caller.
        GameObject bullet = Instantiate(weapons[index].bullet,point.position,point.rotation) as GameObject;
        bullet.GetComponent<BulletMan>().bulletVars = weapons[index].bulletVars;
        bullet.transform.parent = gameObject.transform;
        ps.NewRandom(fireSounds);
        bullets.Add(bullet);
        bullet.name = weapons[index].name + bullets.Count.ToString("0000");
        return weapons[index].energyPerShot;
    }

    public void DestroyBullets(){
        foreach (GameObject bullet in bullets){
            Destroy(bullet.gameObject);
        }
    }
}
