using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using System.Collections;
using Debug = UnityEngine.Debug;

public partial class ArmMove : MonoBehaviour
{
    internal sealed partial class ih : Boo.Lang.GenericGenerator<YieldInstruction>
    {
        internal sealed partial class ii : Boo.Lang.GenericGeneratorEnumerator<YieldInstruction>, IEnumerator
        {
            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 1:
                        return false;
                    case 2:
                        break;
                    case 3:
                        Camera.main.fieldOfView = Camera.main.fieldOfView + bal.ironSightsFOVSpeed;
                        bal.handsCam.fieldOfView = bal.handsCam.fieldOfView + bal.ironSightsFOVSpeed;
                        return WidenToNormalFOV();
                    case 4:
                        return WaitThenSetHipfire();
                    default:
                        bak = UnityScript.Lang.UnityRuntimeServices.Invoke(bal.characterData, "GetZoomFOV", new object[] { }, typeof(MonoBehaviour));
                        UnityScript.Lang.UnityRuntimeServices.Invoke(bal.globalGameControls, "SetMouseSensToNormal", new object[] { }, typeof(MonoBehaviour));
                        break;
                }

                if (bal.moveToRunning)
                {
                    return Yield(2, new WaitForEndOfFrame());
                }
                bal.StartCoroutine(bal.MoveTo(bal.anglesRangedHipfire, 10f / bal.ironSightsFOVSpeed));
                return WidenToNormalFOV();
            }

            private bool WidenToNormalFOV()
            {
                if (Camera.main.fieldOfView < bal.normalFOV)
                {
                    return Yield(3, new WaitForFixedUpdate());
                }
                Camera.main.fieldOfView = bal.normalFOV;
                bal.handsCam.fieldOfView = bal.normalFOV;
                return WaitThenSetHipfire();
            }

            private bool WaitThenSetHipfire()
            {
                if (bal.moveToRunning)
                {
                    return Yield(4, new WaitForEndOfFrame());
                }
                bal.SetAngles(bal.anglesRangedHipfire);
                sheathed = -2;
                YieldDefault(1);
                return false;
            }
        }
    }
}
