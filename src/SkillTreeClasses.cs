/*
 * Two serializable classes each wrap one public array, so Unity can save them and edit them in the
 * inspector.
 */
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;
using System;

[System.Serializable]
public class GameObjects {
    public GameObject[] y;
    public GameObjects() {
    }
}
[System.Serializable]
public class SkillTree {
    public Skill[] skills;
    public SkillTree() {
    }
}
