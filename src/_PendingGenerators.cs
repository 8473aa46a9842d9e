// TEMPORARY: placeholders so that the build reaches the method bodies; the generators are completed in their own files.
using System.Collections.Generic;
using UnityEngine;
public partial class ArmMove { internal sealed partial class gp { public override IEnumerator<WaitForSeconds> GetEnumerator() { throw new System.NotImplementedException(); } } internal sealed partial class hs { public override IEnumerator<WaitForEndOfFrame> GetEnumerator() { throw new System.NotImplementedException(); } } }
public partial class CharacterData { internal sealed partial class ro { public override IEnumerator<WaitForEndOfFrame> GetEnumerator() { throw new System.NotImplementedException(); } } }
public partial class EnemyGeneralBehaviour { internal sealed partial class SecondsWaitGenerator { internal sealed partial class SecondsWaitEnumerator { public override bool MoveNext() { throw new System.NotImplementedException(); } } }
 internal sealed partial class DamageAndGroundFireLoopGenerator { public override IEnumerator<WaitForSeconds> GetEnumerator() { throw new System.NotImplementedException(); } }
 internal sealed partial class PendingRoutineGenerator { public override IEnumerator<WaitForSeconds> GetEnumerator() { throw new System.NotImplementedException(); } } }
public partial class WorldFunctions { internal sealed partial class uz { public override IEnumerator<YieldInstruction> GetEnumerator() { throw new System.NotImplementedException(); } } }
