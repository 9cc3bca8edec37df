/*
 * The player-controlled actor, built on the walking actor. It runs the toilet and death sequences
 * as small state counters: UpdateZL advances them each frame, and the biped helper's animation
 * event (TriggerEvent1) advances them further. It rebuilds armor visuals and stat bonuses from the
 * equipped pieces, scales damage, healing and ammo by a saved difficulty code, and runs a timed
 * SLiza mode driven by a charge value. The static mainPlayer, playerIsAvailable and isOnHubMode
 * fields are shared with other code. AwakeZL must have set mainPlayer before the static helpers
 * SetCityReady or AddContentToUnlock are called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ActorPlayerStub : Actor_Walker 
{

    /// <summary>
    /// Per-element ammo entry. GetAmmoLimit reads element and limit, and RecoverHealth sets
    /// quantity to 666 on every non-null entry.
    /// </summary>
    [Serializable]
    public class AmmoRegistry
    {
        public Element element;
        public int quantity;
        /// <summary>
        /// Base cap before the armor ammo bonus. With ammoBonus 1, GetAmmoLimit returns 25 +
        /// ceil(25 * 0.5 * 1) = 38.
        /// </summary>
        public int limit = 25;

        internal Dictionary<Element, int> ammo = new Dictionary<Element, int>();
    }
        
    public delegate void ScreenMessager(string message);

    public GameObject[] SendDamageMessage;
    public RandomWeaponGift randomWeaponGift;

    /// <summary>
    /// -1 means no death sequence. InitDeathSequence sets it to 0, and TriggerEvent1 then steps it
    /// 0 to 1 to 2 and back to -1. Any value other than -1 blocks a new death or teleporter
    /// sequence.
    /// </summary>
    int deathSequenceState = -1;
    /// <summary>
    /// -1 means idle, 0 means seated while toiletTimer counts down, and 1 means the stand-up
    /// animation is playing. TriggerEvent1 then calls ToiletFinished, which returns it to -1.
    /// </summary>
    int toiletSequece = -1;

    public List<string> tempNewUnlockedChat = new List<string>();
    public List<string> tempNewUnlockedContent = new List<string>();

    string description = "";

    public static ActorPlayerStub mainPlayer;

    /// <summary>
    /// Starts at 120 so the first ToiletSit already meets the full 120-second cooldown. UpdateZL
    /// grows it every frame.
    /// </summary>
    float timeWithoutToilet = 120;

    Vector2 lastMouseDelta;
    public ScreenHudCursor screenHudCursor;

    float toiletTimer;
    Transform currentToilet;

    public ArmorPiece currentArmor;
    public ArmorPiece equipmentChest;
    public ArmorPiece equipmentArms;
    public ArmorPiece equipmentLegs;

    /// <summary>
    /// Cleared during the death, toilet and teleporter sequences, and set again when control
    /// returns.
    /// </summary>
    public static bool playerIsAvailable = true;
    /// <summary>
    /// Set in SetCityMode as the inverse of the city-ready flag.
    /// </summary>
    public static bool isOnHubMode = false;

    public ArmorPiece equipmentBoot;
    public GameObject[] bootObjects;

    /// <summary>
    /// Destroyed and cleared each time armor is rebuilt in RefreshArmorParts or EquipSLizaArmor.
    /// </summary>
    List<GameObject> installedEquipmentParts = new List<GameObject>();

    /// <summary>
    /// Summed through SetStepSoundRatio and reset to 0 in RefreshArmorParts. It sets the footstep
    /// volume and the radius of step sounds in StepWasMade.
    /// </summary>
    float stepSoundRatio = 0;
    float ammoBonus;

    /// <summary>
    /// 1 by default. EquipSLizaArmor sets it to 3, and an equipped boot's baseKickDamage replaces
    /// either value.
    /// </summary>
    float kickDamageRatio = 1;

    /// <summary>
    /// Summed through AddMoneyBonus and reset to 0 whenever RefreshArmorParts runs.
    /// </summary>
    internal float moneyPercentBonus;

    private bool slizaMode;
    /// <summary>
    /// The armor value saved when SLiza mode starts. EndSLizaPowerupAtOnce rounds it back into
    /// armorPoints.
    /// </summary>
    private float prevSLizaArmor;

    public bool isSlizaModePossible;
    /// <summary>
    /// Drained while in SLiza mode and refilled outside it. UpdateSLiza clamps it to 0..1 each
    /// frame, but only when SLiza is possible.
    /// </summary>
    private float slizaChargeValue = 0;
    private ArmorPiece prevUnderarmor;

    public ScreenMessager ScreenMessage;

    /// <summary>
    /// Integer armor total that the float armor field mirrors. ApplyDamage and GetPickupArmor clamp
    /// it.
    /// </summary>
    public int armorPoints;
    public int maxArmor;
    public AmmoRegistry[] ammoRegistry;

    public AudioClip messageSound;

    /// <summary>
    /// Registers this actor as the static mainPlayer that the static helpers use.
    /// </summary>
    public override void AwakeZL()
    {
        base.AwakeZL();
        if (isMainPlayer)
        {
            mainPlayer = this;
        }
    }

    /// <summary>
    /// The random weapon is assigned before base.StartZL runs. Subscribing TriggerEvent1 to the
    /// biped's animation event is what moves the death and toilet sequences past their first stage.
    /// In the editor, the oversized charge makes a transformation available at once; the first
    /// UpdateSLiza clamps it to 1 if SLiza is possible.
    /// </summary>
    public override void StartZL()
    {
        if (randomWeaponGift)
        {
            this.equippedPickup = randomWeaponGift.GetRandomWeapon();
        }

        base.StartZL();
        ikBipedHelper.OnTriggerEvent1 += TriggerEvent1;
        if (isMainPlayer)
        {
            ResetHubCharacter();            
        }

        if (Application.isEditor)
        {
            slizaChargeValue = 9999;
        }
    }

    internal bool HasBatwings()
    {

        return controller.hiMobilityEnabled;
    }

    /// <summary>
    /// Checks the current slot in order: an empty slot or item, then thrown, meat or melee items,
    /// then an item that already has armor piercing. Only a ranged item without it returns true.
    /// With showReason set, the rejection text is shown through MainPlayer.instance.actor.
    /// </summary>
    internal bool IsCurrentWeaponEligibleForArmorPiercing(bool showReason = false)
    {
        if ((GetPickupList()[pickupIndex]==null) || GetPickupList()[pickupIndex].GetCurrentItem() == null)
        {
            if(showReason) MainPlayer.instance.actor.ShowMessage("NO WEAPON EQUIPPED");
            return false;
        }
        else if((GetPickupList()[pickupIndex].GetCurrentItem().stackCategory == PickupBase.StackCategory.Grenades)
            || (GetPickupList()[pickupIndex].GetCurrentItem().stackCategory == PickupBase.StackCategory.Dynamite)
            || (GetPickupList()[pickupIndex].GetCurrentItem().stackCategory == PickupBase.StackCategory.Meat)
            || GetPickupList()[pickupIndex].GetCurrentItem().IsMelee()
            )
        {
            if (showReason) MainPlayer.instance.actor.ShowMessage("CANT APPLY ARMOR PIERCING");
            return false;
        }
        else if(GetPickupList()[pickupIndex].GetCurrentItem().hasArmorPiercing)
        {
            if (showReason) MainPlayer.instance.actor.ShowMessage("ARMOR PIERCING ALREADY");
            return false;
        }
        else //Ok to add
        {
            return true;
        }
    }

    /// <summary>
    /// Keeps the raw look delta so GetMouseMove can report the last frame's mouse movement.
    /// </summary>
    public override void SetActorLook(float xDelta, float yDelta)
    {
        base.SetActorLook(xDelta, yDelta);
        
        lastMouseDelta.x = xDelta;
        lastMouseDelta.y = yDelta;
    }

    internal Vector2 GetMouseMove()
    {
        return lastMouseDelta;
    }

    public override void SetAim(bool aimState)
    {
        base.SetAim(aimState);
        ikBipedHelper.SetAimMode(aimState);
    }

    internal void LockControl(bool v)
    {
        this.GetComponent<Controller_Player>().LockControl(v);
    }

    internal static ActorPlayerStub GetMainPlayer()
    {
        return mainPlayer;
    }

    internal void AddMoneyBonus(float moneyPercentageBonus)
    {
        
        moneyPercentBonus+= moneyPercentageBonus;
    }

    public Camera GetCamera()
    {
        return GetComponent<Controller_Player>().camera;
    }

    /// <summary>
    /// While either sequence runs, momentum is cleared every frame so the locked body doesn't
    /// drift. In toilet phase 0 the 3-second timer counts down, then the stand-up animation starts
    /// and 40 health is granted with the toilet upgrade, or 20 without it. GetPickupHealth then
    /// scales that by difficulty (20 becomes 30 on difficulty 0). Otherwise the crosshair spread is
    /// five times the weapon's precisionDefcit in point-aim mode, else 0. UpdateSLiza runs in every
    /// state.
    /// </summary>
    public override void UpdateZL()
    {
        base.UpdateZL();
        timeWithoutToilet += Time.deltaTime;
        if (this.deathSequenceState>=0 || this.toiletSequece>=0)
        {
            ResetMomentum();

            if(toiletSequece == 0)
            {
                toiletTimer-=Time.deltaTime;
                if(toiletTimer<0)
                {
                    toiletSequece = 1;
                    ikBipedHelper.PlayFullbodyAnimation("setToiletUp");
                    if (UpgradeSys.HasUpgrade(UpgradeBase.UpgradeType.ToiletUpgrade))
                    {
                        GetPickupHealth(40);
                    }
                    else
                    {
                        GetPickupHealth(20);
                    }
                }
            }
        }
        else //Normal operation
        {
            if (screenHudCursor)
            {
                if(equippedPickup && equippedPickup.onPointAimMode)
                {
                    screenHudCursor.UpdateHairs(equippedPickup.precisionDefcit * 5);
                }
                else
                {
                    screenHudCursor.UpdateHairs(0);
                }
            }
        }

        UpdateSLiza();
    }

    /// <summary>
    /// Does nothing when the current slot or its item is empty;
    /// IsCurrentWeaponEligibleForArmorPiercing is the check that reports reasons.
    /// </summary>
    internal void AddArmorPiercing()
    {
        if (GetPickupList()[pickupIndex] != null && GetPickupList()[pickupIndex].GetCurrentItem()!=null)
        {
            GetPickupList()[pickupIndex].GetCurrentItem().AddArmorPiercing();
        }        
    }

    /// <summary>
    /// Uses the static mainPlayer, so it fails before a main player's AwakeZL has run.
    /// </summary>
    public static void SetCityReady(bool v)
    {
        mainPlayer.SetCityMode(v);
    }

    /// <summary>
    /// true leaves hub mode and allows 10 inventory slots; false enters hub mode with a single
    /// slot. The HUD refresh follows so it shows the new size.
    /// </summary>
    void SetCityMode(bool v)
    {
        isOnHubMode = !v;

        if (v)
        {
            ChangeInventorySize(10);            
        }
        else
        {
            ChangeInventorySize(1);
        }

        SetRefreshInventoryHud();
        Debug.Log("set city mode " + v);
    }

    public static void AddContentToUnlock(string contentToAdd)
    {
        mainPlayer.tempNewUnlockedContent.Add(contentToAdd);
    }

    /// <summary>
    /// Runs once per death because of the state guard. SLiza and any toilet sequence are ended
    /// first. Profit banking, the unlocked-content list, the death screen, money reset and
    /// equipment clearing happen only when a StageMotherSystem instance exists. The falling
    /// animation, disabled controller, state 0 and save always happen; the falling animation's
    /// event then drives TriggerEvent1.
    /// </summary>
    void InitDeathSequence()
    {
        if (deathSequenceState!=-1) return; //already ina death sequence

        if (this.OnSLizaMode())
        {
            EndSLizaPowerup();
        }

        LockPlayer(true);
        EndToiletMode();

        // The death counter is read as an int and written back one higher.
        CurrentSaveData.AddFloat(Tagmap.NUM_PLAYER_DEATH, CurrentSaveData.GetInt(Tagmap.NUM_PLAYER_DEATH, 0)+1);
        if(StageMotherSystem.instance)
        {
            int storedprofit =  CurrentSaveData.GetInt("STORED_PROFIT", 0);                   
            // The previous stored profit plus the money changed at death and the deposited money
            // is passed to AddInt under STORED_PROFIT.
            storedprofit += MainPlayer.GetDeathChangeMoney() + MainPlayer.GetDepositedMoney();
            CurrentSaveData.AddInt("STORED_PROFIT", storedprofit);

            description = StageMotherSystem.instance.GetDeathScreenDescription();

            GameCamera.instance.ResetScreenShake();

            // Each unlocked content key is saved as "true" and appended to the death screen text.
            // Both temporary lists are then emptied, so nothing carries into the next run.
            for (int k=0; k<tempNewUnlockedContent.Count; k++)
            {                
                CurrentSaveData.AddString(this.tempNewUnlockedContent[k], "true");
                description += "\nHouse content found: " + this.tempNewUnlockedContent[k];
            }

            tempNewUnlockedChat.Clear();
            tempNewUnlockedContent.Clear();

            string killerName = "";
            if (lastAttacker)
            {
                killerName = "by " + StringMap.getText(lastAttacker.GetID());
            }

            GeneralHud.CallDeathScreen("Killed", killerName, description, true);

            MainPlayer.ResetMoney();

            ClearAllEquipment();


        }

        playerIsAvailable = false;        
        ikBipedHelper.PlayFullbodyAnimation("setFallingBack");
        this.GetComponent<Controller_Player>().enabled = false;
        deathSequenceState = 0;

        SavePlayerGame();
    }

    internal void RecoverHealth()
    {
        this.health = this.startingHealth;
        this.armor = this.maxArmor;

        foreach(AmmoRegistry ar in ammoRegistry)
        {
            if(ar != null)
            {
                ar.quantity = 666;
            }
        }
    }

    /// <summary>
    /// Traps the controller and plays the trapped-legs trigger on top of the base grab.
    /// </summary>
    internal override void SetGrabbedByJellyfish(ActorJellyfish actorJellyfish)
    {
        base.SetGrabbedByJellyfish(actorJellyfish);
        controller.SetTrappedByJellyfish(true);
        ikBipedHelper.SetTrigger("SetTrappedLegs");
    }

    /// <summary>
    /// Untraps the controller before the base exit. The blank trigger is skipped if the player has
    /// died, so it doesn't cut into the death animation.
    /// </summary>
    internal override void ForceJellyfishExit()
    {
        controller.SetTrappedByJellyfish(false);
        base.ForceJellyfishExit();

        if (health > 0)
        {
            ikBipedHelper.SetTrigger("setBlank");
        }
    }

    void SavePlayerGame()
    {
        Debug.Log("--==save game call==--");
        CurrentSaveData.Save();        
    }

    public void ShowKilledByScanwall()
    {
        GeneralHud.CallDeathScreen("PURGED", "by scanwall", description, false);
    }

    public void ShowKilledByFallingOut()
    {   GeneralHud.CallDeathScreen("PURGED", "by falling out", description, false);
    }

    /// <summary>
    /// The cooldown is 120 seconds, or 60 with the toilet upgrade. Outside the editor, an early
    /// call returns false and changes nothing. On success the player is locked, hidden from others
    /// via playerIsAvailable, switched to the nude model and snapped to the toilet's position and
    /// rotation. Phase 0 then starts with a 3-second timer that UpdateZL counts down.
    /// </summary>
    public bool ToiletSit(Transform toiletRef)
    {
        float cooldown = 120;
        if(UpgradeSys.HasUpgrade(UpgradeBase.UpgradeType.ToiletUpgrade))
        {
            cooldown *= 0.5f;
        }
        if (timeWithoutToilet< cooldown && !Application.isEditor) return false; //to prevent toilet spam exploit

        timeWithoutToilet = 0;
        currentToilet = toiletRef;

        LockPlayer(true);
        toiletSequece = 0;
        toiletTimer = 3;
        playerIsAvailable = false;
        ikBipedHelper.SetNudeVersion( true);
        ikBipedHelper.PlayFullbodyAnimation("setToiletSit");

        this.GetComponent<Controller_Player>().enabled = false;
        transform.rotation = toiletRef.rotation;
        transform.position = toiletRef.position;
        //apply to toilet
        return true;
    }

    /// <summary>
    /// The rigidbody becomes kinematic while locked, so physics can't move the player during
    /// sequences.
    /// </summary>
    public override void LockPlayer(bool lockIt)
    {
        if(rigid) rigid.isKinematic = lockIt;
        base.LockPlayer(lockIt);
    }

    /// <summary>
    /// Needs currentToilet as set by ToiletSit. The toilet is freed only if it carries a UseToilet
    /// component. Control, the animation layers and availability are restored before EndToiletMode
    /// clears the sequence.
    /// </summary>
    public void ToiletFinished()
    {
        UseToilet ut = currentToilet.GetComponent<UseToilet>();

        ApplyCurrentRotation();

        if (ut)
        {
            ut.SetItFree();
        }

        LockPlayer(false);
        ApplyCurrentRotation();
        this.GetComponent<Controller_Player>().enabled = true;
        ikBipedHelper.ResumeLayersSetup();
        playerIsAvailable = true;

        EndToiletMode();
    }

    /// <summary>
    /// Acts only while a toilet sequence is active, so calling it from the death path is harmless.
    /// </summary>
    private void EndToiletMode()
    {
        if(toiletSequece>=0)
        {
            toiletSequece = -1;
            ikBipedHelper.SetNudeVersion(false);
        }
    }

    public void TerminateSLIZA()
    {
        if (OnSLizaMode())
        {
            EndSLizaPowerup();
        }
    }

    /// <summary>
    /// Refused while a death sequence is active. The player's rounded total money plus deposited
    /// money is banked into STORED_PROFIT, then money and equipment are cleared. The player is
    /// teleported through OuterPortal with health set to 100. Both sequence states are cleared, and
    /// the hub loadout is restored.
    /// </summary>
    public void InitTeleporterSequence() 
    {
        if (deathSequenceState != -1) return; //already ina death sequence  

        this.TerminateSLIZA();

        GameCamera.instance.ResetScreenShake();
        tempNewUnlockedChat.Clear();
        tempNewUnlockedContent.Clear();
        CityPortal.ResetResumeKey();

        int storedprofit = CurrentSaveData.GetInt("STORED_PROFIT", 0);        
        storedprofit += Mathf.RoundToInt(MainPlayer.instance.totalMoney) + MainPlayer.GetDepositedMoney();
        CurrentSaveData.AddInt("STORED_PROFIT", storedprofit);
        MainPlayer.ResetMoney();

        ClearAllEquipment();

        playerIsAvailable = false;        
        
        this.GetComponent<Controller_Player>().enabled = false;

        LockPlayer(true);

        ResetMomentum();

        GameCamera.instance.SetTvNoise(0.5f);
        OuterPortal.TeleportThis(this.gameObject);

        this.gameObject.GetComponent<ActorCC>().ResetGeneralAndDirection();


        health = 100;

        ShowDamage(0);

        playerIsAvailable = true;
        deathSequenceState = -1;
        toiletSequece = -1;

        LockPlayer(false);
        ResetHubCharacter();

        ResetMisc();

        SavePlayerGame();

        // Invoke calls the method by name, so renaming LateControlRetake breaks the delayed
        // re-enable. The controller stays disabled for 0.5 seconds after the teleport.
        Invoke("LateControlRetake", 0.5f);
    }

    public void LateControlRetake()
    {
        this.GetComponent<Controller_Player>().enabled = true;
    }

    /// <summary>
    /// Called from the biped's animation event. The death state is checked before the toilet state,
    /// so a death overrides a toilet sequence. In death stage 0 the player is teleported to the
    /// city portal with health 100, stage 1 only counts, and stage 2 restores control, closes the
    /// death screen and reloads the hub character. A toilet sequence in any phase ends through
    /// ToiletFinished.
    /// </summary>
    public void TriggerEvent1()
    {
        if(deathSequenceState == 0) //Stand up
        {
            LockPlayer(true);
            GameCamera.instance.SetTvNoise(0.5f);
            CityPortal.TeleportThis(this.gameObject);
            health = 100;
            deathSequenceState++;

            ShowDamage(0);
            ResetMomentum();
        }
        else if (deathSequenceState == 1)
        {
            deathSequenceState++;
        }
        else if (deathSequenceState == 2)
        {
            ResentMouseLook();
            this.GetComponent<Controller_Player>().enabled = true;
            ikBipedHelper.ResumeLayersSetup();
            playerIsAvailable = true;
            GeneralHud.CloseDeathScreen();

            deathSequenceState = -1;

            EndToiletMode();
            LockPlayer(false);
            ResetHubCharacter();
            ResetMisc();
        }
        else if (toiletSequece >= 0)
        {
            ToiletFinished();
            ResetMisc();
        }

        
        
    }

    private void ResetMisc()
    {
        ResetMomentum();
    }

    /// <summary>
    /// Resets the slot to 0 and re-creates the last equipped item saved under LAST_EQUIPPED_ITEM.
    /// The name is copied so the clone matches the reference, since Unity adds a "(Clone)" suffix
    /// on instantiation. Upgrades are cleared and armor rebuilt only when a base armor is set,
    /// because RefreshArmorParts needs currentArmor.
    /// </summary>
    private void ResetHubCharacter()
    {
        pickupIndex = 0;

        string weaponequipped = CurrentSaveData.GetString("LAST_EQUIPPED_ITEM", "");
        if (weaponequipped!="")
        {            
            Actor referenceFound = HouseMasterSystem.GetEquipmentById(weaponequipped);
            if(referenceFound!=null)
            {
                GameObject copy = GameObject.Instantiate(referenceFound.gameObject);
                copy.name = referenceFound.name;
                CollectAndEquipAtOnce( copy.GetComponent<PickupBase>(), false);
            }
        }

        if(currentArmor!=null)
        {
            UpgradeSys.instance.ClearUpgrades();
            RefreshArmorParts();
        }
        
    }

    /// <summary>
    /// Parts other than arm, leg, chest and boot clear no slot, but armor is still rebuilt.
    /// </summary>
    public void RemoveArmorPart(ArmorPiece.ArmorPart armorPiece)
    {
        if (armorPiece == ArmorPiece.ArmorPart.arm)
        {
            equipmentArms = null;
        }
        else if (armorPiece == ArmorPiece.ArmorPart.leg)
        {
            equipmentLegs = null;
        }
        else if (armorPiece == ArmorPiece.ArmorPart.chest)
        {
            equipmentChest = null;
        }
        else if (armorPiece == ArmorPiece.ArmorPart.boot)
        {
            equipmentBoot = null;
        }
        RefreshArmorParts();
    }

    /// <summary>
    /// Stores the piece in its slot by part and rebuilds everything. Parts without a slot, such as
    /// shoulder, are ignored apart from the rebuild.
    /// </summary>
    public void EquipArmorPart(ArmorPiece armorPieceRef, bool showMessage = false)
    {
        
        if (showMessage)
        {
            ShowMessage("Equipped "+ StringMap.getText(armorPieceRef.name));
        }

        if (armorPieceRef.armorPart == ArmorPiece.ArmorPart.arm)
        {
            equipmentArms = armorPieceRef;
        }
        else if (armorPieceRef.armorPart == ArmorPiece.ArmorPart.leg)
        {
            equipmentLegs = armorPieceRef;
        }
        else if (armorPieceRef.armorPart == ArmorPiece.ArmorPart.chest)
        {
            equipmentChest = armorPieceRef;
        }
        else if (armorPieceRef.armorPart == ArmorPiece.ArmorPart.boot)
        {
            equipmentBoot = armorPieceRef;
        }
        RefreshArmorParts();
    }

    /// <summary>
    /// Only assigns. The visuals and stats appear on the next RefreshArmorParts.
    /// </summary>
    public void EquipBaseArmor(ArmorPiece armor)
    {
        this.currentArmor = armor;

    }

    /// <summary>
    /// RefreshArmorParts calls this with showMessage false, so the refresh here runs only for a
    /// message-showing call and doesn't recurse.
    /// </summary>
    public void SetBaseArmor(ArmorPiece armor, bool showMessage = true)
    {
        this.currentArmor = armor;
        ikBipedHelper.EquipArmor(currentArmor, false);
        currentArmor.ResetArmorAsLiza(this);
        if (showMessage)
        {            
            ShowMessage("Equipped " + StringMap.getText(armor.name));
            RefreshArmorParts();
        }
    }

    
    /// <summary>
    /// Saves the current armor and underarmor for EndSLizaPowerupAtOnce, then swaps the visuals to
    /// the SLiza set. Kick damage is 3 unless a boot is given, in which case the boot's value
    /// applies. Health is refilled and all armor values are set to 999.
    /// </summary>
    public void EquipSLizaArmor(ArmorPiece[] slizaArmorSet, ArmorPiece underarmor, ArmorPiece equipmentBoot)
    {
        Debug.Log("Equip SLiza Hardware");
       
        this.slizaMode = true;
        this.prevSLizaArmor = armor;
        this.prevUnderarmor = this.currentArmor;
        

        ikBipedHelper.ResetArmorStuff();
        foreach (GameObject g in this.installedEquipmentParts)
        {
            GameObject.Destroy(g);
        }
        installedEquipmentParts.Clear();
        SetBaseArmor(underarmor, false);
        this.kickDamageRatio = 3;

        foreach(ArmorPiece ap in slizaArmorSet)
        {
            EquipArmorPiece(ap);
        }

        if (equipmentBoot != null)
        {
            foreach (GameObject go in this.bootObjects)
            {
                bool activate = go.name == equipmentBoot.name;
                go.SetActive(activate);
            }
            this.kickDamageRatio = equipmentBoot.baseKickDamage;
        }

        this.health = this.startingHealth;
        this.armor = this.maxArmor = this.armorPoints = 999;
    }

    

    public bool OnSLizaMode()
    {
        return slizaMode;
    }

    public bool IsSLizaPossible()
    {
        return isSlizaModePossible;
    }

    public bool IsBakenekoPresent()
    {
        return IsSLizaPossible() || MainPlayer.instance.IsBakenekoPresent();
    }

    public float currentSLizaChargeValue()
    {
        return slizaChargeValue;
    }

    public void ForceSlizaValues()
    {
        slizaChargeValue = 999999;
    }

    public bool IsSLizaTransformationAvailable()
    {
        // Needs SLiza to be possible, not yet active, a full charge and no hub mode; in the editor
        // it is always true.
        return ((!slizaMode && isSlizaModePossible && slizaChargeValue >= 1 && !MainPlayer.IsOnHubMode()) || Application.isEditor);
    }

    /// <summary>
    /// Clamped to 0..1, so 0.9 plus a 0.3 bonus gives 1.
    /// </summary>
    public void AddKillBonusForSlizaCharge(float bonus)
    {
        slizaChargeValue += bonus;
        slizaChargeValue = Mathf.Clamp01(slizaChargeValue);
    }

    /// <summary>
    /// While active, the charge drains 0.025 per second, so a full charge lasts 40 seconds. At 0 or
    /// below the mode ends through SLizaSystem. Outside the mode it refills at 0.0025 per second,
    /// so going from empty to full takes 400 seconds.
    /// </summary>
    void UpdateSLiza()
    {
        if (!IsSLizaPossible()) return;

        if(slizaMode)
        {
            slizaChargeValue-=Time.deltaTime* 0.025f;
            if(slizaChargeValue<=0)
            {
                EndSLizaPowerup();
            }
        }
        else
        {
            slizaChargeValue += Time.deltaTime * 0.0025f;
        }
        slizaChargeValue = Mathf.Clamp01(slizaChargeValue);
    }

    /// <summary>
    /// Hands the end of the power mode to the SLizaSystem component on the same object.
    /// </summary>
    private void EndSLizaPowerup()
    {
        GetComponent<SLizaSystem>().EndSLizaPowerup();
    }

    /// <summary>
    /// Empties the charge, leaves the mode, restores the saved armor points and underarmor, and
    /// rebuilds the armor.
    /// </summary>
    public void EndSLizaPowerupAtOnce()
    {
        Debug.Log("Unequip SLiza");

        this.slizaChargeValue = 0;        

        this.slizaMode = false;
        armorPoints = Mathf.RoundToInt(prevSLizaArmor);
        this.currentArmor = prevUnderarmor;                
        RefreshArmorParts();
    }

    /// <summary>
    /// Bonuses are zeroed first, so contributions summed through SetStepSoundRatio, SetAmmoBonus
    /// and AddMoneyBonus don't stack across refreshes. currentArmor must be non-null, because
    /// SetBaseArmor calls into it. The boot goes on first, then arms, chest and legs. The footstep
    /// volume is set only after every piece is applied. Upgrade stats are reset last.
    /// </summary>
    void RefreshArmorParts()
    {
        stepSoundRatio = 0;
        ammoBonus = 0;
        kickDamageRatio = 1;
        moneyPercentBonus = 0;
        this.GetComponent<Controller_Player>().hiMobilityEnabled = false;

        ikBipedHelper.ResetArmorStuff();
        SetBaseArmor(currentArmor, false);

        foreach(GameObject g in this.installedEquipmentParts)
        {
            GameObject.Destroy(g);
        }
        installedEquipmentParts.Clear();

        if (equipmentBoot != null)
        {
            foreach(GameObject go in this.bootObjects)
            {
                bool activate = go.name == equipmentBoot.name;
                go.SetActive(activate);
            }
            equipmentBoot.PlayerEquip(this);
            this.kickDamageRatio = equipmentBoot.baseKickDamage;
        }
        EquipArmorPiece(equipmentArms);
        EquipArmorPiece(equipmentChest);
        BakenekoAtHome.ChestArmorEquipped(equipmentChest);
        EquipArmorPiece(equipmentLegs);
        this.ikBipedHelper.SetFootstepVolume(stepSoundRatio);
        UpgradeSys.instance.ResetStats();
    }
    
    /// <summary>
    /// Skips a null slot. The equipped copy gets PlayerEquip, so its stats apply once. Shoulder,
    /// boot and arm pieces get a second visual copy equipped on the biped without PlayerEquip.
    /// </summary>
    void EquipArmorPiece(ArmorPiece armorpiece)
    {
        if (armorpiece)
        {
            GameObject parentArmor = GameObject.Instantiate(armorpiece.gameObject);
            parentArmor.name = armorpiece.name;
            ArmorPiece ap = parentArmor.GetComponent<ArmorPiece>();
            ap.PlayerEquip(this);
            this.ikBipedHelper.EquipArmor(ap, true);

            if(ap.armorPart == ArmorPiece.ArmorPart.shoulder || 
                ap.armorPart == ArmorPiece.ArmorPart.boot ||
                ap.armorPart == ArmorPiece.ArmorPart.arm)
            {
                GameObject bodyPartArmor = GameObject.Instantiate(armorpiece.gameObject);
                bodyPartArmor.name = armorpiece.name;
                ArmorPiece bap = bodyPartArmor.GetComponent<ArmorPiece>();                
                this.ikBipedHelper.EquipArmor(bap, true);
            }            
        }
    }

    /// <summary>
    /// Adds to the ratio instead of replacing it, so several pieces stack.
    /// </summary>
    internal void SetStepSoundRatio(float playerStepSoundRatio)
    {
        stepSoundRatio += playerStepSoundRatio;
    }

    /// <summary>
    /// Replaces the ammo bonus; SetAmmoBonus adds to it instead.
    /// </summary>
    internal void SetBaseAmmoBonus(float ammoBonus)
    {
        this.ammoBonus = ammoBonus;
    }

    internal void SetAmmoBonus(float ammoBonus)
    {
        this.ammoBonus += ammoBonus;
    }

    /// <summary>
    /// Only the main player emits step sounds. The radius is 1 + 6 × stepSoundRatio, so a ratio of
    /// 0.5 gives 4.
    /// </summary>
    internal override void StepWasMade()
    {
        if(isMainPlayer)
        {
            SoundSpaceSim.RegisterSound(this.transform.position, 1 + (stepSoundRatio * 6.0f));
        }
    }

    /// <summary>
    /// HUD hit flags are raised only for a living main player. Every object in SendDamageMessage
    /// receives a Damage message through Unity's SendMessage.
    /// </summary>
    public override void ShowDamage(float damage)
    {
        base.ShowDamage(damage);
        if (isMainPlayer && IsAlive())
        {
            MainCore.RegisterHitOnPlayer();
            CatHud.FlagDamage();

        }
        foreach(GameObject g in SendDamageMessage)
        {
            g.SendMessage("Damage");
        }
    }

    internal override void RegisterDamageOnPlayer(float dmg, Vector3 contactPoint, Actor attacker)
    {
        ScreenDamageIndicator.ShowDamageDirection(dmg, contactPoint, this, attacker);
    }

    /// <summary>
    /// Invincibility returns 0 before any scaling. Difficulty scales the main player's damage and
    /// sets the share of absorbed damage that wears armor. Code 0 gives 0.8× damage and 0.075, 1
    /// gives 0.125, 2 gives 1.2× and 0.5, and 3 gives 2.5× and 0.2. Unknown codes keep the damage
    /// and 0.2. For example, 50 damage on difficulty 0 becomes 40; if the base returns 30, armor
    /// drops by round(10 × 0.075) = 1.
    /// </summary>
    public override float ApplyDamage(float damage, bool isArmorPiercing = false)
    {
        if (isMainPlayer && MainPlayer.invencible)
            return 0;
        float ratio = 0.2f;

        if (isMainPlayer)
        {
            int difficultyCode = CurrentSaveData.GetInt("Difficulty", 0);

            if (difficultyCode == 0)
            {
                damage *= 0.8f;
                ratio = 0.075f;
            } 
            else if (difficultyCode == 1)
            {
                ratio = 0.125f;
            }
            else if (difficultyCode == 2)
            {
                damage *= 1.2f;
                ratio = 0.5f;
            }
            else if (difficultyCode == 3)
            {
                damage *= 2.5f;
                ratio = 0.2f;
            }
        }

        float damageValue = base.ApplyDamage(damage, isArmorPiercing);
        int expectedArmorDamage = Mathf.RoundToInt((damage - damageValue) * ratio);
        armorPoints -= expectedArmorDamage;
        // Clamped to 0..6666, and the float armor mirrors the result.
        armorPoints = Mathf.Clamp(armorPoints, 0, 6666);

        armor = armorPoints;
        return damageValue;
    }

    public override void CollectAndEquipAtOnce(PickupBase pk, bool swap = false)
    {
        base.CollectAndEquipAtOnce(pk, swap);

        if (isMainPlayer && pk)
        {
            this.ShowMessage("GOT "+ StringMap.getText(pk.name));
        }
    }

    public override void EquipPickup(PickupBase pk)
    {
        base.EquipPickup(pk);
        

    }

    /// <summary>
    /// Normal pickups are refused while health is above 100. Difficulty 0 multiplies the amount by
    /// 1.5 and difficulty 2 by 0.75, rounded, so 20 becomes 15 on difficulty 2. Atomic health caps
    /// at 200 and normal health at 100, with a floor of 1.
    /// </summary>
    internal void GetPickupHealth(int amount, bool atomicHealth = false)
    {
        if (!atomicHealth && health > 100)
        {
            return;
        }

        if (isMainPlayer)
        {
            int difficultyCode = CurrentSaveData.GetInt("Difficulty", 0);
            float medicalActual = amount;

            if (difficultyCode == 0)
            {
                medicalActual = medicalActual * 1.50f;
            }
            else if (difficultyCode == 2)
            {
                medicalActual = medicalActual * 0.75f;
            }

            amount = Mathf.RoundToInt(medicalActual);
        }


        if (amount > 0)
        {
            CatHud.FlagHeal();
        }

        health += amount;

        if(isMainPlayer)
        {
            ShowMessage("got " + amount + " hp");
        }

        if (atomicHealth)
        {
            health = Mathf.Clamp(health, 1, 200);
        }
        else
        {
            health = Mathf.Clamp(health, 1, 100);
        }
    }

    /// <summary>
    /// The maximum is always 25 above the value set, so 50 armor allows up to 75.
    /// </summary>
    public void SetBaseArmor(int val)
    {
        armor = armorPoints = val;
        maxArmor = (25 + armorPoints);
    }

    public void IncreaseBaseArmor(int val)
    {
        SetBaseArmor(armorPoints + val);
    }

    /// <summary>
    /// Clamped between 0 and maxArmor, so pickups can't exceed the cap from SetBaseArmor.
    /// </summary>
    internal void GetPickupArmor(int quantity)
    {
        armorPoints += quantity;
        armorPoints = Mathf.Clamp(armorPoints, 0, maxArmor);
        armor = armorPoints;
        if (isMainPlayer)
        {            
            ShowMessage("got " + quantity + " armor");
        }
    }

    /// <summary>
    /// The main player's ammo is scaled by 1.5, 1.125 or 0.95 for difficulty 0, 1 or 2, rounded.
    /// For example, 10 on difficulty 1 becomes 11.25, which rounds to 11. The base is always called
    /// with skipWarning false. The stock for the element is then cut to GetAmmoLimit, which assumes
    /// the base call left an entry for that element.
    /// </summary>
    internal override void GetAmmo(Element ammoType, int bonusAmmo, bool skipWarning = false)
    {

        if (isMainPlayer)
        {
            int difficultyCode = CurrentSaveData.GetInt("Difficulty", 0);
            float ammoFactorActual = bonusAmmo;

            if (difficultyCode == 0)
            {
                ammoFactorActual = ammoFactorActual * 1.50f;
            }
            else if (difficultyCode == 1)
            {
                ammoFactorActual = ammoFactorActual * 1.125f;
            }
            else if (difficultyCode == 2)
            {
                ammoFactorActual = ammoFactorActual * 0.95f;
            }

            bonusAmmo = Mathf.RoundToInt(ammoFactorActual);
        }


        base.GetAmmo(ammoType, bonusAmmo, false);
        if (isMainPlayer && !skipWarning)
        {
            string str = ammoType + "";
            str = str.ToUpper();
            str = StringMap.getText(str);
            ShowMessage("got " + str);
        }

        int ammolimit = GetAmmoLimit(ammoType);
        if (ammo[ammoType]> ammolimit)
        {
            ammo[ammoType] = ammolimit;
        }
    }

    /// <summary>
    /// The first registry entry matching the element sets the limit. If the registry is null or has
    /// no entry for the element, the limit is 66.
    /// </summary>
    public int GetAmmoLimit(Element ammoType)
    {
        if (ammoRegistry == null) return 66;
        foreach(AmmoRegistry ar in ammoRegistry)
        {
            if(ar.element == ammoType)
            {
                return ar.limit +  Mathf.CeilToInt(ar.limit * 0.5f * ammoBonus);
            }
        }
        return 66;
    }

    /// <summary>
    /// The sound and camera blink are optional; the console text is always shown.
    /// </summary>
    public void ShowMessage(string mess, bool playBlink = true)
    {
        if (playBlink)
        {
            SoundManager.PlaySoundAt(messageSound, this.transform.position, 0.7f);
            GameCamera.instance.SetBlink();
        }
        FPS_GenericConsole.ShowMessage(mess);
    }

    /// <summary>
    /// Adds the piece's armor, rounded, on top of whatever the base does.
    /// </summary>
    internal override void EquipArmor(ArmorPiece armorPiece)
    {
        base.EquipArmor(armorPiece);
        armorPoints += Mathf.RoundToInt(armorPiece.armor);
    }

    /// <summary>
    /// Ignored if already dead. A non-main actor uses the base death. The main player instead ends
    /// SLiza, leaves any jellyfish, starts the death sequence and then zeroes armor. It never calls
    /// base.Die.
    /// </summary>
    public override void Die()
    {
        if (isAlive == false) return;

        if (isMainPlayer)
        {
            if (this.OnSLizaMode())
            {
                EndSLizaPowerup();
            }
            CheckForJellyfishExit();
            InitDeathSequence();
            Debug.Log("Death. Health: " + health);
            ShowDamage(0);
            armor = 0;
            armorPoints = 0;

        }
        else
        {
            base.Die();
        }
    }
}
