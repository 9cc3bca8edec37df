/*
 * Shows a name, health, armor and health bar for one enemy, choosing between a tracked regular
 * enemy and a boss. The static instance set in Awake lets other code reach this display.
 * GetThisBoss is one way to register a boss. The panel is hidden whenever no active boss or enemy
 * is set.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EnemyHealthHud : MonoBehaviour
{
    public TextMeshPro enemyNameText;

    public TextMeshPro enemyArmorText;

    public TextMeshPro enemyHealthText;

    public Image enemyHealthBar;

    public GameObject container;

    public Actor currentBoss;

    public Actor currentEnemy;

    private bool isShowing;

    public static EnemyHealthHud instance;

    internal void GetThisBoss(Actor boss)
    {
        currentBoss = boss;
    }

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        container.SetActive(isShowing);
    }

    private void Update()
    {
        // The && binds first, so the panel shows for a boss that is active in the hierarchy or for
        // any assigned enemy.
        if (currentBoss != null && currentBoss.gameObject.activeInHierarchy || currentEnemy != null)
        {
            Actor actor = currentEnemy;
            // The regular enemy takes precedence; the boss is shown only when no enemy is set.
            if (!actor)
            {
                actor = currentBoss;
            }
            FillData(actor);
            container.SetActive(value: true);
        }
        else
        {
            container.SetActive(value: false);
        }
    }

    private void FillData(Actor enemy)
    {
        enemyNameText.text = StringMap.getText(enemy.GetID()).ToUpper();
        enemyHealthText.text = (enemy.health.ToString() ?? "").ToUpper();
        enemyArmorText.text = (enemy.armor.ToString() ?? "").ToUpper();
        // The fill is clamped to 0–1; for example, 30 health out of 120 starting health fills a
        // quarter of the bar.
        enemyHealthBar.fillAmount = Mathf.Clamp01(enemy.health / enemy.startingHealth);
    }
}
