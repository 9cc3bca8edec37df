/*
 * Runs a small arcade minigame on the UI of an equippable item, and only while the main player
 * holds it. The title screen (state 0) waits for a press, which charges the price through
 * MainPlayer and starts a 15-second round (state 1). During a round, each UpdateWeapon call fires
 * while the trigger is held, counts time down, moves the hero and its bullets, and places radar
 * markers for nearby actors. When time runs out, the game returns to the title screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using zl;

public class MaureenPortableGame : FirearmComponent
{
    public GameObject titleScreen;
    const int price = 5;

    public GameObject[] playerBulletRef;

    public GameObject enemyRef;

    public Text timeText;
    public RectTransform hero;
    const int maxTargets = 24;
    /// <summary>
    /// Seconds until the next shot is allowed. It is counted down only in UpdateGame, and a shot
    /// may fire once it drops below zero.
    /// </summary>
    float playerCadence = 0;

    float timeLeft;
    /// <summary>
    /// 0 means the title screen is waiting for payment; 1 means a round is running.
    /// </summary>
    int state = 0;
    readonly List<RectTransform> playerBullets = new List<RectTransform>();
    /// <summary>
    /// Fixed pool of radar markers, one slot per possible target, created on first need and then
    /// reused.
    /// </summary>
    readonly RectTransform[] enemyOnScreen = new RectTransform[maxTargets];
    public bool cancelHeroMovement = true;

    public GameObject gameScreen;
    bool gameIsOn;

    public override void FireNow()
    {
        if (state == 0)
        {
            // Without enough money the press is ignored and the title screen stays up.
            if (MainPlayer.instance.totalMoney >= price)
            {
                MainPlayer.TakeMoneyNow(price, "Play session: ");
                InitGame();
            }

            return;
        }

        if (state == 1)
        {
            if (playerCadence < 0)
            {
                playerCadence = 0.2f;
                CreatePlayerBullet();
            }

            return;
        }
    }

    private void InitGame()
    {
        Vector2 heroPos = hero.anchoredPosition;
        heroPos.x = 0;
        hero.anchoredPosition = heroPos;
        titleScreen.SetActive(false);
        state = 1;

        timeLeft = 15;
    }

    void CreatePlayerBullet()
    {
        // Cloned from the first bullet template at the hero's position, under the hero's parent so
        // it shares the hero's UI space.
        GameObject bulletRef = Instantiate(playerBulletRef[0], hero.transform.position, hero.transform.rotation, hero.transform.parent);
        playerBullets.Add(bulletRef.GetComponent<RectTransform>());
        bulletRef.SetActive(true);
    }

    void UpdateGame()
    {
        timeLeft -= Time.deltaTime;
        if (timeLeft <= 0)
        {
            ShowMainMenu();
            return;
        }

        // Rounded for display, so 14.6 seconds left shows as 15.
        timeText.text = "TIME: " + Mathf.Round(timeLeft).ToString();

        playerCadence -= Time.deltaTime;


        float axis1 = MainPlayer.instance.GetMouseMove().x;
        if (cancelHeroMovement)
            axis1 = 0;

        Vector2 heroPos = hero.anchoredPosition;
        heroPos.x += axis1;

        // Clamps the hero to x in [-35, 35]. For example, 30 plus a move of 8 gives 38, which is
        // stored as 35.
        if (heroPos.x < -35)
        {
            heroPos.x = -35;
        }

        if (heroPos.x > 35)
        {
            heroPos.x = 35;
        }

        hero.anchoredPosition = heroPos;

        // Iterates backwards so RemoveAt doesn't shift entries not yet visited. Bullets rise 128
        // units per second and are destroyed once above y = 100.
        for (int i = playerBullets.Count - 1; i >= 0; i--)
        {
            Vector2 bullPos = playerBullets[i].anchoredPosition;
            bullPos.y += Time.deltaTime * 128;
            if (bullPos.y > 100)
            {
                Destroy(playerBullets[i].gameObject);
                playerBullets.RemoveAt(i);
            }
            else
            {
                playerBullets[i].anchoredPosition = bullPos;
            }
        }

        UpdateRadar();
    }

    void UpdateRadar()
    {
        int targetsAvailable = 0;

        float visionRange = 32;

        Actor[] targets = Controller.characterSystem.LookForActors(owner, out targetsAvailable, visionRange);

        // Only the first 24 targets found get markers.
        if (targetsAvailable >= maxTargets)
        {
            targetsAvailable = maxTargets;
        }

        for (int i = 0; i < targetsAvailable; i++)
        {
            if (enemyOnScreen[i] == null)
            {
                GameObject refMarker = Instantiate(enemyRef, enemyRef.transform.position, enemyRef.transform.rotation, enemyRef.transform.parent);
                enemyOnScreen[i] = refMarker.GetComponent<RectTransform>();
            }

            enemyOnScreen[i].gameObject.SetActive(true);

            Vector3 dif = targets[i].transform.position - owner.transform.position;

            // 0 when the target is straight ahead, 1 at 90 degrees and 2 directly behind. Scaled
            // by -90 it becomes a leftward offset, which is flipped to the right when dotSide is
            // positive.
            float dotDown = 1 - Vector3.Dot(owner.transform.forward, dif.normalized);

            float dotSide = Vector3.Dot(owner.transform.right, (targets[i].transform.position - owner.transform.position).normalized);

            // Maps distance 0 to 32 onto y from -45 to 45, so a target 16 units away sits at y =
            // 0.
            Vector2 enemyPos = new Vector2(dotDown * -90, 90 * (dif.magnitude / visionRange) - 45);

            if (dotSide > 0)
            {
                enemyPos.x *= -1;
            }

            enemyOnScreen[i].anchoredPosition = enemyPos;

        }

        // Markers beyond the current target count are hidden rather than destroyed.
        for (int i = targetsAvailable; i < maxTargets; i++)
        {
            if (enemyOnScreen[i] != null)
                enemyOnScreen[i].gameObject.SetActive(false);
        }
    }

    void Start()
    {
        TurnOnGame(false);
    }

    public override void UpdateWeapon()
    {
        if (gameIsOn)
        {
            if (trigger1IsOn)
            {
                FireNow();
            }

            if (state == 1)
            {
                UpdateGame();
            }
        }
    }

    public override void GotEquipped(ActorHandy owner, Collider[] cols)
    {
        base.GotEquipped(owner, cols);
        // Only an equip by the main player turns the screen on.
        TurnOnGame(owner.isMainPlayer);
    }

    internal override void Unequip()
    {
        base.Unequip();
        TurnOnGame(false);
    }

    void ShowMainMenu()
    {
        state = 0;

        gameIsOn = true;
        gameScreen.SetActive(true);
        titleScreen.SetActive(true);
    }

    void TurnOnGame(bool turnItOn)
    {
        gameIsOn = turnItOn;
        gameScreen.SetActive(turnItOn);
        if (turnItOn)
        {
            ShowMainMenu();
        }

        if (turnItOn)
        {
            lastEuler = transform.eulerAngles;
        }
    }

    private Vector3 lastEuler;
}
