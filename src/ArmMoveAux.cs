/*
 * Forwards calls to an ArmMove component on another object, reading, writing and invoking its
 * members by name through late-bound runtime helpers instead of typed access. Awake caches that
 * component, and every other method depends on it. The flag and action methods first read the
 * target's "crossfading" value and do nothing while it is true. The swing-side, stage and code
 * setters skip that check and always write. Members are resolved by string at call time, so a
 * renamed member on the target only fails when the method that names it runs.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using Boo.Lang.Runtime;
using Debug = UnityEngine.Debug;
[Serializable]
public class ArmMoveAux : MonoBehaviour
{
    /// <summary>
    /// Must be assigned before Awake and carry an ArmMove component. If it has none, armMove is
    /// null and every later call has no target.
    /// </summary>
    public GameObject armStructure;

    /// <summary>
    /// Typed as Component, so ArmMove's members are reached through RuntimeServices by string name
    /// rather than through its own API.
    /// </summary>
    private Component armMove;

    public virtual void Awake()
    {
        // Awake runs before Start on this object, so the component is cached before other scripts'
        // Start methods run.
        armMove = (ArmMove)armStructure.GetComponent(typeof(ArmMove));
    }

    public virtual void DoCameraJerk()
    {
        // While the target reports crossfading as true, the call is dropped rather than queued,
        // and the caller gets no signal that it was skipped.
        if (!RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove, "crossfading")))
        {
            UnityScript.Lang.UnityRuntimeServices.Invoke(armMove, "DoCameraJerk", new object[] { }, typeof(MonoBehaviour));
        }
    }

    public virtual void StartDoingSwing()
    {
        if (!RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove, "crossfading")))
        {
            UnityScript.Lang.UnityRuntimeServices.Invoke(armMove, "StartDoingSwing", new object[] { }, typeof(MonoBehaviour));
        }
    }

    public virtual void StopDoingSwing()
    {
        if (!RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove, "crossfading")))
        {
            UnityScript.Lang.UnityRuntimeServices.Invoke(armMove, "StopDoingSwing", new object[] { }, typeof(MonoBehaviour));
        }
    }

    public virtual void SetCanDoConnectionSwingTrue()
    {
        if (!RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove, "crossfading")))
        {
            RuntimeServices.SetProperty(armMove, "canDoConnectionSwing", true);
        }
    }

    public virtual void SetCanDoConnectionSwingFalse()
    {
        if (!RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove, "crossfading")))
        {
            // Disabling also invokes SetDoingConnectionSwing with a single false argument, after
            // the flag is cleared. The true setter has no matching call.
            RuntimeServices.SetProperty(armMove, "canDoConnectionSwing", false);
            UnityScript.Lang.UnityRuntimeServices.Invoke(armMove, "SetDoingConnectionSwing", new object[] { false }, typeof(MonoBehaviour));
        }
    }

    public virtual void SetDontBeDoingSimpleSwingAnymoreTrue()
    {
        if (!RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove, "crossfading")))
        {
            RuntimeServices.SetProperty(armMove, "dontBeDoingSimpleSwingAnymore", true);
        }
    }

    public virtual void SetDontBeDoingSimpleSwingAnymoreFalse()
    {
        if (!RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove, "crossfading")))
        {
            RuntimeServices.SetProperty(armMove, "dontBeDoingSimpleSwingAnymore", false);
        }
    }

    public virtual void SetIsLeftSwing()
    {
        // The side setters write a pair of values: left gives isRightSwing false and ssstage 1,
        // and right gives true and 0. With no crossfading check, they apply even mid-crossfade.
        RuntimeServices.SetProperty(armMove, "isRightSwing", false);
        RuntimeServices.SetProperty(armMove, "ssstage", 1);
    }

    public virtual void SetIsRightSwing()
    {
        RuntimeServices.SetProperty(armMove, "isRightSwing", true);
        RuntimeServices.SetProperty(armMove, "ssstage", 0);
    }

    public virtual void SetIsStage0()
    {
        // Each stage setter pairs a stage with a parry animation name. Stages 0 and 2 get
        // "takeParryRight", and stages 1 and 3 get "takeParryLeft".
        RuntimeServices.SetProperty(armMove, "ssstage", 0);
        RuntimeServices.SetProperty(armMove, "currentTakeParryAnimName", "takeParryRight");
    }

    public virtual void SetIsStage1()
    {
        RuntimeServices.SetProperty(armMove, "ssstage", 1);
        RuntimeServices.SetProperty(armMove, "currentTakeParryAnimName", "takeParryLeft");
    }

    public virtual void SetIsStage2()
    {
        RuntimeServices.SetProperty(armMove, "ssstage", 2);
        RuntimeServices.SetProperty(armMove, "currentTakeParryAnimName", "takeParryRight");
    }

    public virtual void SetIstage3()
    {
        RuntimeServices.SetProperty(armMove, "ssstage", 3);
        RuntimeServices.SetProperty(armMove, "currentTakeParryAnimName", "takeParryLeft");
    }

    public virtual void SetIsMediumRight()
    {
        // Only the numeric code is written, with no other side effect. What each value means is
        // decided wherever the target reads ssstage.
        RuntimeServices.SetProperty(armMove, "ssstage", 201);
    }

    public virtual void SetIsMediumLeft()
    {
        RuntimeServices.SetProperty(armMove, "ssstage", 202);
    }

    public virtual void SetIsLunge()
    {
        RuntimeServices.SetProperty(armMove, "ssstage", 203);
    }

    public virtual void SetIsHook()
    {
        RuntimeServices.SetProperty(armMove, "ssstage", 204);
    }

    public virtual void SetIsMediumSwing()
    {
        RuntimeServices.SetProperty(armMove, "ssstage", 200);
    }

    public virtual void SetIsHeavySwing()
    {
        RuntimeServices.SetProperty(armMove, "ssstage", 300);
        // SetHeavySwingCharged is invoked after 300 is written, so that method runs with the new
        // code already set.
        UnityScript.Lang.UnityRuntimeServices.Invoke(armMove, "SetHeavySwingCharged", new object[] { }, typeof(MonoBehaviour));
    }

    public virtual void SetIsWhirlwind()
    {
        RuntimeServices.SetProperty(armMove, "ssstage", 400);
    }

    public virtual void SetIsSuperlunge()
    {
        RuntimeServices.SetProperty(armMove, "ssstage", 401);
    }

    public virtual void SetIsInChargeAnimationTrue()
    {
        if (!RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove, "crossfading")))
        {
            RuntimeServices.SetProperty(armMove, "isInChargeAnimation", true);
        }
    }

    public virtual void SetIsInChargedStateTrue()
    {
        if (!RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove, "crossfading")))
        {
            // isInChargedState is set before Charge is invoked, so Charge runs with the flag
            // already true. The false setter invokes nothing.
            RuntimeServices.SetProperty(armMove, "isInChargedState", true);
            UnityScript.Lang.UnityRuntimeServices.Invoke(armMove, "Charge", new object[] { }, typeof(MonoBehaviour));
        }
    }

    public virtual void SetIsInChargeAnimationFalse()
    {
        if (!RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove, "crossfading")))
        {
            RuntimeServices.SetProperty(armMove, "isInChargeAnimation", false);
        }
    }

    public virtual void SetIsInChargedStateFalse()
    {
        if (!RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove, "crossfading")))
        {
            RuntimeServices.SetProperty(armMove, "isInChargedState", false);
        }
    }

    public virtual void SetIsInMeleeReadyAnimationTrue()
    {
        if (!RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove, "crossfading")))
        {
            // If the flag is already true, the method continues only when targeting is true and
            // runningStaticAnim is false. For example, already-true with targeting false returns
            // at once. Already-true with targeting true and runningStaticAnim false proceeds. If
            // the flag is false, it always proceeds.
            if (RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove, "isInMeleeReadyAnimation")))
            {
                if (!RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove, "targeting"))
                    || RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove, "runningStaticAnim")))
                {
                    return;
                }
            }
            // The flag is set first, then ResetStates runs, then
            // ParryOrSwingAfterSwingIfPressingButton runs, so both calls see the flag as true.
            RuntimeServices.SetProperty(armMove, "isInMeleeReadyAnimation", true);
            UnityScript.Lang.UnityRuntimeServices.Invoke(armMove, "ResetStates", new object[] { }, typeof(MonoBehaviour));
            UnityScript.Lang.UnityRuntimeServices.Invoke(armMove, "ParryOrSwingAfterSwingIfPressingButton", new object[] { }, typeof(MonoBehaviour));
        }
    }

    public virtual void SetIsInMeleeReadyAnimationFalse()
    {
        if (!RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove, "crossfading")))
        {
            // Clearing has no condition beyond the crossfading guard and invokes nothing on the
            // target.
            RuntimeServices.SetProperty(armMove, "isInMeleeReadyAnimation", false);
        }
    }
}
