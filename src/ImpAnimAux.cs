/*
 * Connects an enemy model to its EnemyGeneralBehaviour. Its parameterless methods forward attack
 * state, attack-box, look-at, sound and object-cue changes to eGB, or spawn dust at a foot. The
 * death methods replace baseObject with a corpse prefab or a spawned item and then destroy
 * baseObject. SetMarker must run before Die or DieHeadless, because both write the corpse pose
 * into that WorldNMEMarker and pass it to the corpse's ConsumeScript.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable()]
public class ImpAnimAux : MonoBehaviour
{
    public GameObject chargeDustPrefab;
    /// <summary>
    /// Foot positions are in the parent's local space and are converted to world space when dust
    /// spawns.
    /// </summary>
    public Vector3 leftFootPos;
    public Vector3 rightFootPos;
    public AudioSource feetAudioSource;
    private WorldNMEMarker nMEMarker;
    public EnemyGeneralBehaviour eGB;
    public Renderer rend;
    private GlobalGameControls gGC;
    public GameObject baseObject;
    public GameObject deadPrefab;
    public GameObject deadHeadlessPrefab;

    public ImpAnimAux() { }

    public virtual void Start()
    {
        gGC = (GlobalGameControls)(GameObject.Find("GlobalFunctions").GetComponent(typeof(GlobalGameControls)));
    }

    public virtual void SetMarker(WorldNMEMarker m)
    {
        nMEMarker = m;
    }

    public virtual void SpawnChargeDustRightFoot()
    {
        SpawnChargeDust(false, false);
    }

    public virtual void SpawnChargeDustLeftFoot()
    {
        SpawnChargeDust(true, false);
    }

    public virtual void SpawnChargeDustCharge()
    {
        SpawnChargeDust(false, true);
    }

    /// <summary>
    /// left picks the foot and scratch picks the sound. For example, SpawnChargeDustCharge uses the
    /// right foot with the hoof-scratch sound.
    /// </summary>
    public virtual void SpawnChargeDust(bool left, bool scratch)
    {
        GameObject dustInstance = null;
        Vector3 footPos = default(Vector3);
        if (left) footPos = leftFootPos; else footPos = rightFootPos;
        footPos = transform.parent.TransformPoint(footPos);
        // The dust keeps only the parent's yaw, turned 180 degrees, and has zero pitch and roll.
        Quaternion rotation = Quaternion.Euler(0, transform.parent.eulerAngles.y + 180, 0);
        dustInstance = (GameObject)(GameObject.Instantiate(chargeDustPrefab, footPos, rotation));
        if (scratch) SoundHoofScratch(); else SoundStep();
    }

    public virtual void SoundStep()
    {
        eGB.PlaySoundStep();
    }

    public virtual void SoundHoofScratch()
    {
        eGB.PlaySoundHoofScratch();
    }

    public virtual void SoundAttack()
    {
        eGB.PlaySoundAttack();
    }

    public virtual void SoundAttackSpecial()
    {
        eGB.PlaySoundAttackSpecial();
    }

    public virtual void Die()
    {
        // The corpse takes baseObject's world pose and parent, so it appears where the enemy
        // stood.
        GameObject body = (GameObject)(GameObject.Instantiate(deadPrefab, baseObject.transform.position, baseObject.transform.rotation));
        body.transform.parent = baseObject.transform.parent;
        // The marker records the pose before the corpse's local x and z angles are zeroed below,
        // so it keeps any tilt.
        nMEMarker.position = body.transform.position;
        nMEMarker.eulerAngles = body.transform.eulerAngles;
        Vector3 eulerAngles = body.transform.localEulerAngles;
        eulerAngles.x = 0;
        body.transform.localEulerAngles = eulerAngles;
        eulerAngles = body.transform.localEulerAngles;
        eulerAngles.z = 0;
        body.transform.localEulerAngles = eulerAngles;
        // ConsumeScript may sit on the corpse root or on a child named Collider, and the marker
        // goes to whichever has it.
        if ((ConsumeScript)body.GetComponent(typeof(ConsumeScript)))
        {
            ((ConsumeScript)body.GetComponent(typeof(ConsumeScript))).marker = nMEMarker;
        }
        else
        {
            ((ConsumeScript)body.transform.Find("Collider").gameObject.GetComponent(typeof(ConsumeScript))).marker = nMEMarker;
        }

        eGB.TellCorpseVelocity(body);
        UnityEngine.Object.Destroy(baseObject);
    }

    public virtual void DieHeadless()
    {
        // This repeats Die with the headless prefab and also flags the marker as headless.
        GameObject body = (GameObject)(GameObject.Instantiate(deadHeadlessPrefab, baseObject.transform.position, baseObject.transform.rotation));
        body.transform.parent = baseObject.transform.parent;
        nMEMarker.position = body.transform.position;
        nMEMarker.eulerAngles = body.transform.eulerAngles;
        nMEMarker.headless = true;
        Vector3 eulerAngles = body.transform.localEulerAngles;
        eulerAngles.x = 0;
        body.transform.localEulerAngles = eulerAngles;
        eulerAngles = body.transform.localEulerAngles;
        eulerAngles.z = 0;
        body.transform.localEulerAngles = eulerAngles;
        if ((ConsumeScript)body.GetComponent(typeof(ConsumeScript)))
        {
            ((ConsumeScript)body.GetComponent(typeof(ConsumeScript))).marker = nMEMarker;
        }
        else
        {
            ((ConsumeScript)body.transform.Find("Collider").gameObject.GetComponent(typeof(ConsumeScript))).marker = nMEMarker;
        }

        eGB.TellCorpseVelocity(body);
        UnityEngine.Object.Destroy(baseObject);
    }

    public virtual void FaintToItem()
    {
        ((ItemFunctions)GameObject.Find("GlobalFunctions").GetComponent(typeof(ItemFunctions))).SpawnAmazonBody(baseObject.transform.position, false);
        UnityEngine.Object.Destroy(baseObject);
    }

    public virtual void DieToItem()
    {
        ((ItemFunctions)GameObject.Find("GlobalFunctions").GetComponent(typeof(ItemFunctions))).SpawnAmazonBody(baseObject.transform.position, true);
        UnityEngine.Object.Destroy(baseObject);
    }

    public virtual void SetAttacking()
    {
        eGB.SetAttacking(true);
    }

    public virtual void SetNotAttacking()
    {
        eGB.SetAttacking(false);
    }

    public virtual void SetAttackBoxActive()
    {
        eGB.SetAttackBoxActive(true);
    }

    public virtual void SetAttackBoxInactive()
    {
        eGB.SetAttackBoxActive(false);
    }

    public virtual void SetNotForceLookAtPlayer()
    {
        eGB.SetForceLookAtPlayer(false);
    }

    public virtual void SetForceLookAtPlayer()
    {
        eGB.SetForceLookAtPlayer(true);
    }

    public virtual void UseObjectCue()
    {
        // The coroutine runs on this component, so disabling or destroying this object stops it.
        StartCoroutine_Auto(eGB.UseObjectCue());
    }

    public virtual void Main()
    {}
}
