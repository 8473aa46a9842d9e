/*
 * Lets the player spend the active character's unspent attribute points on strength, dexterity and
 * intelligence, holding the choices in local counters until they are confirmed. Each left click is
 * raycast from the HUD camera, and the hit object is compared with the seven button fields. A plus
 * or minus button moves one point between the pool and a staged counter, and confirm writes the
 * results to the character. Character data is reached only through the static characterData field
 * by late-bound name lookups. Reset must run before clicks matter, since the pool starts at 0 and
 * plus buttons do nothing until it is loaded.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class LvlUpPanel : MonoBehaviour
{
    //global functions are stored here
    public GameObject globalFunctions;
    //character data script is stored here
    [NonSerialized]
    public static CharacterData characterData;
    //object clickable in-game
    public GameObject buttonStrPlus;
    //object clickable in-game
    public GameObject buttonStrMinus;
    //object clickable in-game
    public GameObject buttonDexPlus;
    //object clickable in-game
    public GameObject buttonDexMinus;
    //object clickable in-game
    public GameObject buttonIntPlus;
    //object clickable in-game
    public GameObject buttonIntMinus;
    //object clickable in-game
    public GameObject buttonConfirm;
    private Ray ray;
    /// <summary>
    /// Filled by Physics.Raycast and read only when the cast reports a hit.
    /// </summary>
    private RaycastHit hit;
    //all attribute related vars for calculations
    private int layerMask = 524288;
    /// <summary>
    /// Unspent pool while choices are being made; every click moves exactly one point between it
    /// and one staged counter, so the four values always sum to the pool that Reset loaded.
    /// </summary>
    private int points;
    /// <summary>
    /// Staged addition to a stat; it never goes below zero because the minus buttons check for a
    /// positive count first.
    /// </summary>
    private int pointsStr;
    private int pointsDex;
    private int pointsInt;
    //text fields
    public GUIText TxtPoints;
    public GUIText TxtPointsStr;
    public GUIText TxtPointsDex;
    public GUIText TxtPointsInt;
    //camera used to pick the panel's buttons
    public Camera hUDCam;

    public virtual void Start()
    {
    }

    //calls a method by name on the character data script
    private static void CallCharacterData(string methodName)
    {
        // Late-bound call with no arguments, so a misspelled method name fails only at run time.
        UnityRuntimeServices.Invoke(characterData, methodName, new object[0], typeof(MonoBehaviour));
    }

    //reads a value of the active character
    private static object GetCharacterValue(string name)
    {
        // activeCharacter is read again on every call, so the value always comes from the
        // currently active character.
        object character = UnityRuntimeServices.GetProperty(characterData, "activeCharacter");
        return UnityRuntimeServices.GetProperty(character, name);
    }

    //writes a value of the active character and stores the character back
    private static void SetCharacterValue(string name, object value)
    {
        object character = UnityRuntimeServices.GetProperty(characterData, "activeCharacter");
        // If activeCharacter is a value type, this sets the property on a retrieved copy, and the
        // propagation below writes that copy back into characterData.activeCharacter so the change
        // is kept.
        RuntimeServices.SetProperty(character, name, value);
        UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[]
        {
            new UnityRuntimeServices.MemberValueTypeChange(characterData, "activeCharacter", character)
        });
    }

    //adds an amount to a value of the active character
    private static void AddToCharacterValue(string name, int amount)
    {
        // Adds through the runtime's operator lookup, for example baseStr 10 plus 3 staged points
        // stores 13.
        object sum = RuntimeServices.InvokeBinaryOperator("op_Addition", GetCharacterValue(name), amount);
        SetCharacterValue(name, sum);
    }

    public virtual void UpdateText()
    {
        TxtPoints.text = points.ToString();
        TxtPointsStr.text = pointsStr.ToString();
        TxtPointsDex.text = pointsDex.ToString();
        TxtPointsInt.text = pointsInt.ToString();
        // After the labels are refreshed, the character data is asked to refresh its own display
        // of points to spend.
        CallCharacterData("UpdateHUDPointsToSpend");
    }

    public virtual void Reset()
    {
        // Loads the pool from the character and clears the staged counts; the unboxing expects the
        // stored value to be an int.
        points = RuntimeServices.UnboxInt32(GetCharacterValue("attributePoints"));
        pointsStr = 0;
        pointsDex = 0;
        pointsInt = 0;
        UpdateText();
    }

    public virtual void Update()
    {
        // Reacts only on the frame the left button goes down, so holding it down adds no more
        // points.
        if (Input.GetMouseButtonDown(0))
        {
            ray = hUDCam.ScreenPointToRay(Input.mousePosition);
            // Hits only colliders in the mask's layers within 500 units of the HUD camera.
            if (Physics.Raycast(ray, out hit, (float)500, layerMask))
            {
                GameObject _object = hit.transform.gameObject;
                if (_object == buttonStrPlus)
                {
                    // With 2 points, two Str+ clicks give points 0 and pointsStr 2; a third click
                    // changes nothing but still refreshes the text.
                    if (points > 0)
                    {
                        points--;
                        pointsStr++;
                    }
                    UpdateText();
                }
                else
                {
                    if (_object == buttonStrMinus)
                    {
                        // Minus returns only points staged in this session, so a stat can't drop
                        // below its base value.
                        if (pointsStr > 0)
                        {
                            points++;
                            pointsStr--;
                        }
                        UpdateText();
                    }
                    else
                    {
                        if (_object == buttonDexPlus)
                        {
                            if (points > 0)
                            {
                                points--;
                                pointsDex++;
                            }
                            UpdateText();
                        }
                        else
                        {
                            if (_object == buttonDexMinus)
                            {
                                if (pointsDex > 0)
                                {
                                    points++;
                                    pointsDex--;
                                }
                                UpdateText();
                            }
                            else
                            {
                                if (_object == buttonIntPlus)
                                {
                                    if (points > 0)
                                    {
                                        points--;
                                        pointsInt++;
                                    }
                                    UpdateText();
                                }
                                else
                                {
                                    if (_object == buttonIntMinus)
                                    {
                                        if (pointsInt > 0)
                                        {
                                            points++;
                                            pointsInt--;
                                        }
                                        UpdateText();
                                    }
                                    else
                                    {
                                        if (_object == buttonConfirm)
                                        {
                                            // The remaining pool is written first and the staged
                                            // counts are added next; with pool 5 and Str 2, Dex 1,
                                            // Int 0 staged, attributePoints becomes 2 and baseStr
                                            // and baseDex rise by 2 and 1. Reset must come after
                                            // these writes, because it clears the staged counts.
                                            int temp = points;
                                            SetCharacterValue("attributePoints", temp);
                                            AddToCharacterValue("baseStr", pointsStr);
                                            AddToCharacterValue("baseDex", pointsDex);
                                            AddToCharacterValue("baseInt", pointsInt);
                                            Reset();
                                            // The base stats have changed, so the sheet and the HP
                                            // and MP displays are refreshed.
                                            CallCharacterData("UpdateCharsheet");
                                            CallCharacterData("UpdateHPGraphics");
                                            CallCharacterData("UpdateMPGraphics");
                                            UpdateText();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    public virtual void Main()
    {
    }
}
