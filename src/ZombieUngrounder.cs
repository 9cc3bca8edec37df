/*
 * Plays a zombie climbing out of the ground. The Actor is disabled in Awake, a full-body animation
 * starts, and concrete dust spawns every 0.07 s. After 0.8 s EndUnground restores the animator
 * layers, enables the Actor and controller, and disables this component, which stops the dust.
 */
using UnityEngine;
using zl;

public class ZombieUngrounder : MonoBehaviour
{
    public IK_BipedHelper bipedHelper;
    public Actor actor;
    public Controller_BaseEnemy controller;
    private void Awake() {
        actor.enabled = false;
    }

    private float dustTimer;

    void Update() {
        dustTimer -= Time.deltaTime;
        if (dustTimer < 0) {
            dustTimer = 0.07f;
            PoolManager.CreateElementalAt(transform.position + Utils.RandomVec3(0.2f) + Vector3.up * 0.25f, PoolManager.ElementType.Concrete);
        }
    }

    private void Start() {
        bipedHelper.PlayFullbodyAnimation("SetZombieUnground");
        // Invoke finds the method by its name string, so EndUnground must keep that exact name.
        Invoke("EndUnground", 0.8f);
    }

    public void EndUnground() {
        bipedHelper.ResumeLayersSetup();
        actor.enabled = true;
        controller.enabled = true;
        enabled = false;
    }
}
