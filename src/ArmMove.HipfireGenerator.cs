/*
 * Coroutine body that brings the arms back from iron sights: on the first call it fetches
 * GetZoomFOV and calls SetMouseSensToNormal by name, waits out any running arm move, starts a
 * MoveTo to anglesRangedHipfire, widens both the main and hands cameras back to normalFOV, then
 * waits again and sets the hipfire angles outright. _state records where each yield resumes.
 */
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using System.Collections;
using Debug = UnityEngine.Debug;

public partial class ArmMove : MonoBehaviour
{
    internal sealed partial class GoBackToHipfireGenerator : Boo.Lang.GenericGenerator<YieldInstruction>
    {
        internal sealed partial class GoBackToHipfireEnumerator : Boo.Lang.GenericGeneratorEnumerator<YieldInstruction>, IEnumerator
        {
            public override bool MoveNext()
            {
                // State 1 means finished; 2 resumes the first wait, 3 the widening loop, 4 the
                // final wait; any other value is the first call.
                switch (_state)
                {
                    case 1:
                        return false;
                    case 2:
                        break;
                    case 3:
                        // Each fixed step widens both cameras by ironSightsFOVSpeed; from 50 to 60
                        // at speed 3 that goes 53, 56, 59, 62, and the overshoot is clamped to 60
                        // below.
                        Camera.main.fieldOfView = Camera.main.fieldOfView + armMove.ironSightsFOVSpeed;
                        armMove.handsCam.fieldOfView = armMove.handsCam.fieldOfView + armMove.ironSightsFOVSpeed;
                        return WidenToNormalFOV();
                    case 4:
                        return WaitThenSetHipfire();
                    default:
                        zoomFOV = UnityScript.Lang.UnityRuntimeServices.Invoke(armMove.characterData, "GetZoomFOV", new object[] { }, typeof(MonoBehaviour));
                        UnityScript.Lang.UnityRuntimeServices.Invoke(armMove.globalGameControls, "SetMouseSensToNormal", new object[] { }, typeof(MonoBehaviour));
                        break;
                }

                if (armMove.moveToRunning)
                {
                    return Yield(2, new WaitForEndOfFrame());
                }
                // The move gets 10 / ironSightsFOVSpeed steps, so 5 at speed 2.
                armMove.StartCoroutine(armMove.MoveTo(armMove.anglesRangedHipfire, 10f / armMove.ironSightsFOVSpeed));
                return WidenToNormalFOV();
            }

            private bool WidenToNormalFOV()
            {
                if (Camera.main.fieldOfView < armMove.normalFOV)
                {
                    return Yield(3, new WaitForFixedUpdate());
                }
                Camera.main.fieldOfView = armMove.normalFOV;
                armMove.handsCam.fieldOfView = armMove.normalFOV;
                return WaitThenSetHipfire();
            }

            private bool WaitThenSetHipfire()
            {
                if (armMove.moveToRunning)
                {
                    return Yield(4, new WaitForEndOfFrame());
                }
                armMove.SetAngles(armMove.anglesRangedHipfire);
                sheathed = -2;
                YieldDefault(1);
                return false;
            }
        }
    }
}
