using UnityEngine;
using zl;

public class BulletShotgun : Bullet
{
    public int pellets=8;
    public float wideR = 0.5f;
    public GameObject bullet;
    Bullet pelletTemplate;


    public bool initialized;
    public override void StartZL()
    {
        base.StartZL();

        //set own and it wont collide with you.
        pelletTemplate.GetComponent<Bullet>().SetOwner(owner);
        
        for (int i = 0; i < pellets; i++)
        {
            //new random generator.
            Vector3 randomDir = new Vector3(Utils.Random(-wideR, wideR), Utils.Random(-wideR, wideR), Utils.Random(-wideR, wideR));
            GameObject p = Instantiate(bullet.gameObject, transform.position + randomDir * 0.01f, transform.rotation);
            p.transform.LookAt(p.transform.position + transform.forward * 16 + randomDir);
            p.SetActive(true);
        }
        Destroy(this.gameObject);
    }

    public override void IgnoreCollisionsFrom(Collider[] cols, PickupRifle weapon)
    {
        transform.SetParent(weapon.transform);
        //create pellet with collision ignore.
        bullet.SetActive(false);
        GameObject bullGame = Instantiate(bullet.gameObject, transform.position, transform.rotation,this.transform);///for the love of GOD please make sure the object stays in the weapon, it would FUCKING CRASH so good.
        colsToIgnore = cols;
        pelletTemplate = bullGame.GetComponent<Bullet>();


        //just ONE line to destroy mods for this damn bullet.
        
        if (speedDefcit)
        {
            pelletTemplate.SetEnemyDeficities();
        }

        pelletTemplate.IgnoreCollisionsFrom(cols, weapon);

        bullet = bullGame;
        initialized = true;

        name = name + " live";

        km++;
    }

    public override void DebugTest()
    {
        Debug.Log("b dbg: " +km+ " bull obj: " +  pelletTemplate + ". Activated: "+initialized);
    }

    public override void SetDamage(float newDamageValue)
    {
        base.SetDamage(newDamageValue);
        //doh.
    }
}
