/*
 * Runs an altar that judges items dropped into its trigger. Half a second after Start it copies
 * the message, character and item helpers from the shared GlobalGameControls object into fields.
 * OnTriggerEnter either pushes a type-25 item back out, or consumes the item and picks Punish or
 * the Reward coroutine from the item's tier and the level gap between the character and the item.
 * Reward turns the altar's collider off for four seconds, so nothing else is judged until then.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class Altar : MonoBehaviour
{
    public GameObject despawnParticles;
    Component globalGameControls;
    Component messageText;
    Component itemFunctions;
    Component characterData;
    /// <summary>
    /// Rewards spawn at this position, and returned or resting items are pushed along its forward
    /// axis.
    /// </summary>
    public Transform spawner;

    public virtual void Start()
    {
        globalGameControls = (GlobalGameControls)GameObject.Find("GlobalFunctions").GetComponent(typeof(GlobalGameControls));
        StartCoroutine(Initiate());
    }


    public virtual IEnumerator Initiate()
    {
        // The helper fields stay unset until this wait ends, so Interact, OnTriggerEnter, Punish
        // and Reward depend on it having finished.
        yield return new WaitForSeconds(0.5f);
        messageText = (Component)RuntimeServices.Coerce(UnityRuntimeServices.GetProperty(globalGameControls, "messageText"), typeof(Component));
        characterData = (Component)RuntimeServices.Coerce(UnityRuntimeServices.GetProperty(globalGameControls, "characterData"), typeof(Component));
        itemFunctions = (Component)RuntimeServices.Coerce(UnityRuntimeServices.GetProperty(globalGameControls, "itemFunctions"), typeof(Component));
        yield break;
    }


    public virtual void Interact()
    {
        UnityRuntimeServices.Invoke(messageText, "SpawnNoticeText", new object[]
        { "PLACE AN ITEM ON THE ALTAR AND AWAIT JUDGEMENT.", 200 }, typeof(MonoBehaviour));
    }


    public virtual void OnTriggerEnter(Collider other)
    {
        // Only layer-15 objects carrying a Pickupable are judged; anything else that enters is
        // ignored.
        if (other.gameObject.layer == 15 && (bool)other.gameObject.GetComponent(typeof(Pickupable)))
        {
            Pickupable pickup = (Pickupable)other.gameObject.GetComponent(typeof(Pickupable));
            Item usedItem = (Item)RuntimeServices.Coerce(UnityRuntimeServices.GetProperty(pickup, "item"), typeof(Item));
            if (usedItem.type != 25)
            {
                UnityEngine.Object.Instantiate(despawnParticles, other.transform.position, Quaternion.identity);
                // Tier-1 items always take this branch, as do items whose activeCharacter.level
                // minus item level exceeds altarMaxLevelDifference. Example: a level 10 character
                // and a level 5 item with a max of 3 gives 5 > 3. A tier-3 item is then punished,
                // a tier-4 item is rewarded as tier 3, and a tier-5 item is still rewarded in
                // full.
                if (usedItem.tier == 1 || RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "level"), usedItem.level), UnityRuntimeServices.GetProperty(globalGameControls, "altarMaxLevelDifference"))))
                {
                    if (usedItem.tier == 5)
                        StartCoroutine(Reward(usedItem.tier));
                    else if (usedItem.tier == 4)
                        StartCoroutine(Reward(usedItem.tier - 1));
                    else
                        Punish();
                }
                else
                    StartCoroutine(Reward(usedItem.tier));
                UnityRuntimeServices.Invoke(pickup, "RemoveThis", new object[0], typeof(MonoBehaviour));
            }
            else
            {
                UnityRuntimeServices.Invoke(messageText, "SpawnNoticeText", new object[]
                { "YOU WILL NEED THIS.", 120 }, typeof(MonoBehaviour));
                // The item is kept and knocked back out with an impulse of 70 along
                // spawner.forward.
                Vector3 spawnForce = spawner.forward;
                spawnForce *= 70;
                UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.Invoke(pickup, "GetGO", new object[0], typeof(MonoBehaviour)), "rigidbody"), "AddForce", new object[] { spawnForce, ForceMode.Impulse }, typeof(MonoBehaviour));
            }
        }
    }


    public virtual void OnTriggerStay(Collider other)
    {
        // Keeps items from settling here: a layer-15 body with gravity moving slower than about
        // 0.32 units per second (squared 0.1) gets the same impulse on each physics step it stays
        // inside.
        if (other.gameObject.layer == 15 && other.rigidbody.useGravity)
        {
            if (other.rigidbody.velocity.sqrMagnitude < 0.1f)
            {
                other.rigidbody.AddForce(spawner.forward * 70, ForceMode.Impulse);
            }
        }
    }


    public virtual void Punish()
    {
        UnityRuntimeServices.Invoke(messageText, "SpawnNoticeText", new object[]
        { "YOU ARE PUNISHED FOR YOUR INSOLENCE.", 200 }, typeof(MonoBehaviour));
        UnityRuntimeServices.Invoke(characterData, "ReceiveJudgement", new object[0], typeof(MonoBehaviour));
    }


    public virtual IEnumerator Reward(int tier)
    {
        // While the collider is off, neither OnTriggerEnter nor OnTriggerStay fires; it is
        // re-enabled after the four-second wait.
        gameObject.collider.enabled = false;
        UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(globalGameControls, "player"), "audio"), "PlayOneShot", new object[]
        { UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(globalGameControls, "sounds"), "altarGong") }, typeof(MonoBehaviour));
        // Tier 2 spawns a random potion and tier 5 a cluster with arguments 3 and 2. Any other
        // tier gets one item with arguments 2 and tier - 1. For example, a tier-4 item within
        // range passes 3, and a demoted tier-4 item passes 2.
        if (tier == 2)
        {
            UnityRuntimeServices.Invoke(messageText, "SpawnNoticeText", new object[]
            { "YOU ARE REWARDED FOR YOUR DEVOTION.", 200 }, typeof(MonoBehaviour));
            UnityRuntimeServices.Invoke(itemFunctions, "SpawnRandomPotion", new object[]
            { spawner.position, spawner.forward }, typeof(MonoBehaviour));
        }
        else if (tier == 5)
        {
            UnityRuntimeServices.Invoke(messageText, "SpawnNoticeText", new object[]
            { "YOU ARE REWARDED GREATLY FOR YOUR DEVOTION.", 200 }, typeof(MonoBehaviour));
            UnityRuntimeServices.Invoke(itemFunctions, "SpawnRandomCluster", new object[]
            { spawner.position, spawner.forward, 3, 2 }, typeof(MonoBehaviour));
        }
        else
        {
            UnityRuntimeServices.Invoke(messageText, "SpawnNoticeText", new object[]
            { "YOU ARE REWARDED FOR YOUR DEVOTION.", 200 }, typeof(MonoBehaviour));
            UnityRuntimeServices.Invoke(itemFunctions, "SpawnRandomSingle", new object[]
            { spawner.position, spawner.forward, 2, tier - 1 }, typeof(MonoBehaviour));
        }
        yield return new WaitForSeconds(4);
        gameObject.collider.enabled = true;
    }
}
