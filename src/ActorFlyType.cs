/*
 * Flying enemy that samples the ground height below it once a second and jumps whenever it sinks
 * below 2.35 units above that ground.
 */
using UnityEngine;


public class ActorFlyType : ActorPlayerStub{
    float lastY;
    float lastYCheckInterval;
    
    public override void UpdateActor()
    {
        base.UpdateActor();
        if (!IsAlive()){
            return;
        }
        lastYCheckInterval -= Time.deltaTime;
        if (lastYCheckInterval < 0){
            RaycastHit hit;
            // The ray reaches at most 12 units down. With no hit, the earlier target height is
            // kept.
            if (Physics.Raycast(transform.position, Vector3.down, out hit, 12, LayerData.LayersToIgnoreGeneral())){
                lastY = hit.point.y + 2.35f;
            }
            lastYCheckInterval = 1;
        }

        if (transform.position.y < lastY){
            SetJump(2);
        }  
        
    }

    public override void Die()
    {
        base.Die();
    }
}
