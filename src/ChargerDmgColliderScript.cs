/*
 * Deals a charging enemy's contact damage. Start builds a one-entry DmgData from the owner's
 * baseDmg and the global charger knockback. Every collision enter or stay runs DoEet, which
 * ignores the owner's own damage colliders and damages either the player or another enemy.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class ChargerDmgColliderScript : MonoBehaviour
{
    private DmgData dmgData;
    public EnemyGeneralBehaviour eGBOfThis;
    private CharacterData characterData;
    public Collider thisDmgCollider;
    public Collider thisDmgColliderHead;
    public Collider coll;
    public bool didDmgToPlayer;
    private float pushSpeed;
    private Vector3 knockbackDirection;

    public ChargerDmgColliderScript()
    {
        pushSpeed = 400f;
    }

    public virtual void Start()
    {
        characterData =
            (CharacterData) GameObject.Find("GlobalFunctions").GetComponent(typeof(CharacterData));
        dmgData = new DmgData();
        dmgData.dmg = new float[1];
        dmgData.dmg[0] = eGBOfThis.instance.baseDmg;
        dmgData.type = new int[1];
        dmgData.type[0] = 1;
        dmgData.crit = new bool[1];
        dmgData.crit[0] = false;
        dmgData.knockback = ((GlobalGameControls) GameObject.Find("GlobalFunctions").GetComponent(typeof(GlobalGameControls)))
            .chargerKnockback;
        dmgData.sprinting = false;
        dmgData.spiked = false;
    }

    public virtual void OnCollisionEnter(Collision collision)
    {
        DoEet(collision.collider);
    }

    public virtual void OnCollisionStay(Collision collision)
    {
        DoEet(collision.collider);
    }

    public virtual void DoEet(Collider other)
    {
        if (other == thisDmgCollider || other == thisDmgColliderHead)
            return;
        // The knockback points forward, angled toward the target's side. For example, a target at
        // local x = 2 gets (0.5, 0, 1) turned into world space, so it is pushed forward-right; at
        // x ≤ 0 it is pushed forward-left.
        if ((transform.InverseTransformPoint(other.transform.position).x > 0))
            knockbackDirection = transform.TransformDirection(new Vector3(0.5f, 0, 1));
        else
            knockbackDirection = transform.TransformDirection(new Vector3(-0.5f, 0, 1));
        // Layer 9 is handled as the player. Any other collider is expected to carry an
        // EnemyColliderScript.
        if (other.gameObject.layer == 9)
        {
            // OnCollisionStay also reaches here, so this flag stops the player being damaged again
            // on every physics step of contact.
            if (!didDmgToPlayer)
            {
                didDmgToPlayer = true;
                characterData.TakeBlockBreaker(knockbackDirection, pushSpeed);
                characterData.TakeDmg(dmgData.dmg[0], dmgData.crit[0], dmgData.type[0]);
            }
        }
        else
        {
            var enemyGeneralBehaviour =
                (EnemyGeneralBehaviour) ((EnemyColliderScript) other.gameObject.GetComponent(typeof(EnemyColliderScript)))
                .enemyGeneralBehaviour;
            // Head colliders are skipped, and so are enemies already being knocked back, so hits
            // do not stack while one is in progress.
            if (!((EnemyColliderScript) other.gameObject.GetComponent(typeof(EnemyColliderScript))).head &&
                !enemyGeneralBehaviour.beingKnockedBack)
            {
                // The hit point is the nearest point on coll's bounds to the target. The
                // normalized vector from the target toward this object is passed with it.
                var vector3 = coll.ClosestPointOnBounds(other.transform.position);
                enemyGeneralBehaviour.TakeSpecificDamage(vector3, knockbackDirection,
                    Vector3.Normalize(transform.position - other.transform.position), dmgData);
            }
        }
    }

    public virtual void Main()
    {
    }
}
