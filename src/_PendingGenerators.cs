// TEMPORARY: placeholders so that the build reaches the method bodies; the generators are completed in their own files.
using System.Collections.Generic;
using UnityEngine;
public partial class WorldFunctions { internal sealed partial class uz { public override IEnumerator<YieldInstruction> GetEnumerator() { throw new System.NotImplementedException(); } } }
