/*
 * Reports wall scrapes for one car. On each collision with a body-less collider while the car is
 * moving fast, it takes the first contact that is wall-like and faces the car's side. It passes a
 * point on the wall and its normal to a wall-scrape controller created in Start.
 */
using UnityEngine;
using DORNEMEX.Types;

public class DORNEMEXWallScrapeClient : MonoBehaviour { 

    private DORNEMEXWallScrapeController m_sc;
    private Rigidbody m_rbody;
    private int m_car_idx = -1;
    private readonly string noWallSkidsTag = "NoWallSkids";

    private void Start () 
    {
        m_sc = DORNEMEXPhysicsPrefabWarehouse.
            GetGlobal().
            InstantiateWallScrapeController();
        
        m_sc.name = "wallscrape_ctrl";
        m_sc.transform.parent = transform.parent;
        
        m_rbody = GetComponent<Rigidbody>();
    }

    private static bool is_wall(Collision c)
    {
        return c.rigidbody == null;
    }

    private static bool is_normal_a_plausible_wall_collision(Vector3 n)
    {
        // An absolute y under 0.7 rejects floor- and ceiling-like normals, those tilted less than
        // about 46 degrees from vertical.
        return DORNEMEXMath.Abs(n.y) < 0.7f;
    }

    void handle_collision(Collision c)
    {
        if(m_sc == null)
            return;

        if(is_wall(c))
        {

            var cp = DORNEMEXPhysXProvider.GetGlobal().GetCarPacket(m_car_idx);

            // Speed gate: a squared speed under 100 means slower than 10 units per second.
            if(cp.velocity.Convert().sqrMagnitude < 10.0f * 10.0f)
                return;

            for( int i = 0; i < c.contacts.Length; ++i )
            {
                var cont = c.contacts[i];
                
                if(cont.otherCollider.CompareTag(noWallSkidsTag) ||
                        cont.thisCollider.CompareTag(noWallSkidsTag))
                    continue;

                if (!is_normal_a_plausible_wall_collision(cont.normal)) continue;

                // Reject low dots from grazing collisions on the side of the car.
                if (Mathf.Abs(Vector3.Dot(transform.right, cont.normal)) < 0.8f) continue;

                // Moves the contact point along the normal by the negated separation; a separation
                // of -0.02 shifts it 0.02 along the normal.
                Vector3 pos_on_wall = cont.point + (cont.normal.normalized * -cont.separation);
                m_sc.NotifyWallScrape(pos_on_wall, cont.normal);
                break;
            }
        }
    }

    void OnCollisionEnter(Collision c) 
    {
        handle_collision(c);
    }

    void OnCollisionStay(Collision c)
    {
        handle_collision(c);
    }

    public void SetCarIdx(int car_idx)
    {
        this.m_car_idx = car_idx;
    }

    public string GetNoWallSkidTagName()
    {
        return noWallSkidsTag;
    }

}
