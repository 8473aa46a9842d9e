// Stand-ins for Unity's standard-asset scripts and outside packages (owner: runtime).
using UnityEngine;
public class CharacterMotor : MonoBehaviour { }
public class MouseLook : MonoBehaviour { }
public class Cheever : MonoBehaviour { }
public class JSPath { }
