/*
 * Holds the player character's runtime state and turns game events into changes to it: enemy aggro
 * counting with a timed failsafe reset, quest acquisition, progress and completion, reward rolls,
 * HP changes and character sheet text. Most methods read and write the shared activeCharacter
 * record. They pass display work to other components, such as the keyboard interface, message text
 * and camera sway, through late-bound invokes by method name. Quest flow starts in AcquireQuest,
 * which stores a one-based quest index and its floor. TriggerQuest calls then count progress, and
 * CompleteQuest rolls a reward and clears the index. Several timers run as coroutines guarded by
 * boolean flags, so a second start does not stack a second loop.
 */
using System;

using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;
using System.Collections;
using System.Collections.Generic;

public partial class CharacterData : MonoBehaviour
{
	/// <summary>
	/// Number of enemies currently aggroed on the player. DecAggroedNMEs keeps it from going below
	/// zero, and the failsafe timer forces it back to zero.
	/// </summary>
	private int aggroedNMEs;
	/// <summary>
	/// True while a StartAggroFailsafeTimer loop is running; aFSTimer is that loop's elapsed
	/// seconds.
	/// </summary>
	private bool aggroFSTimerRunning;
	private float aFSTimer;
	[NonSerialized]
	public static bool playerJustGotMeleeed;
	public Quest[] quests;
	/// <summary>
	/// Event counter used only by quest index 1, where values[1] events make up one step of
	/// questCounter.
	/// </summary>
	private int microQuestCounter;
	/// <summary>
	/// Length in seconds of the window in which same-time quest events must all arrive.
	/// </summary>
	private float sameTimeTime = 0.6f;
	private bool sameTimeTimerRunning;
	private float challengeTimer;
	private bool challengeWon;
	public float[] questRewardTypeChances;
	public PlayerDamageColliderScript pDCS;
	/// <summary>
	/// Base XP per secret tier (index 0 to 2), scaled by GetCurveForPlayerLevel in
	/// AwardSecretFoundXP.
	/// </summary>
	private float[] xPBySecretTier = new float[] { 50f, 85f, 100f };
	public PlayerRace[] races;
	public GameObject disarmParticlesPrefab;
	[NonSerialized]
	public int DisarmParticlesCamCount;
	[NonSerialized]
	public int DisarmParticlesDropsCount;
	public float headExplodeRate = 0.5f;
	public Character activeCharacter;
	public GUIText txtArm;
	public GUIText txtDex;
	public GUIText txtInt;
	public GUIText txtLvl;
	public GUIText txtMeleeDmg;
	public GUIText txtMeleeSpd;
	public GUIText txtMeleeTyp;
	public GUIText txtName;
	public GUIText txtNextLvl;
	public GUIText txtLvlTop;
	public GUIText txtRangedDmg;
	public GUIText txtRangedSpd;
	public GUIText txtRangedTyp;
	public GUIText txtStr;
	public GUIText txtMoney;
	public GameObject jellymanTransformScreenFX;
	public Animator jellymanTransformAnimat;
	public GameObject deathPromptText;
	public GameObject deathPromptText2;
	public GameObject deathPrompt;
	public GameObject deathPromptPermadeathOverlay;
	public GameObject deathPromptTextPermadeath;
	public Transform cameraTransform;
	public GameObject falloverBoxPrefab;
	private GameObject falloverBox;
	private bool cameraDetached;
	public GameObject hPBar;
	public GameObject mPBar;
	private float hPBarOriginalY;
	private float mPBarOriginalY;
	private float hPBarSizeY;
	private float mPBarSizeY;
	private float[] armorMaxPerLevel;
	public AnimationCurve armorEffectivenessCurve;
	public float armorToMinusDmgMulti = 0.2f;
	public Transform parryPosition;
	private bool tookSpikeDmg;
	private float spikeDmgDelay = 1;
	public CharacterController characterController;
	public GameObject flashEffect;
	private GameObject flashEffectGO;
	private float manaRegenDelayCounter;
	public int waypointArea = -1;
	public Animator lvlUpGfxAnim;
	private GameObject lvlUpGfxParticles;
	public AudioSource uIAudio;
	public Transform handscamTransform;
	public GameObject lvlUpGfxParticlesPrefab;
	public GameObject lvlUpPanel;
	public GUIText lvlUpPanelTxtStr;
	public GUIText lvlUpPanelTxtDex;
	public GUIText lvlUpPanelTxtInt;
	public GUIText lvlUpPanelTxtPoints;
	public GameObject tinySkillbook;
	public GameObject tinyCharsheet;
	public GUIText tinySkillbookText;
	public GUIText tinyCharsheetText;
	public GameObject xPBarHUD;
	private float xPBarHUDOriginalScale;
	private float xPBarHUDSizeX = 0.9473187f;
	private float xPBarHUDFullX = -0.9491689f;
	public GameObject xPBar;
	private float xPBarOriginalY;
	private float xPBarSizeY;
	private float xPBarOriginalScale;
	public Minimap minimap;
	public bool isInvulnerable;
	public GameObject invulBar;
	private float invulBarLength;
	public Texture2D texInvulHead;
	public Texture2D texInvulBody;
	public Texture2D texInvulUprArm;
	public Texture2D texInvulForearm;
	public Texture2D texInvulHand;
	public Material matInvulHead;
	public Material matInvulBody;
	public Material matInvulUprArm;
	public Material matInvulForearm;
	public Material matInvulHand;
	private Texture2D origHead;
	private Texture2D origBody;
	private Texture2D origUprArm;
	private Texture2D origForearm;
	private Texture2D origHand;
	public GameObject invulHUDParticles;
	public AudioSource invulAudioSource;
	public bool isFirewalking;
	public GameObject firestepPrefab;
	private bool rightFoot = true;
	public GameObject spectralBladeFX;
	private int nmesLayerMask = 65536;
	[NonSerialized]
	private static ItemArrays arrays;
	public GameObject databases;
	public GameObject spriteHead;
	public GameObject spriteBody;
	public GameObject spriteUprArm;
	public GameObject spriteForearm;
	public GameObject spriteHand;
	public Material matHead;
	public Material matBody;
	public Material matUprArm;
	public Material matForearm;
	public Material matHand;
	private float activeMeleeSpeed = 1;
	public ParticleSystem[] chargedWeaponParticles;
	public bool stamSupercharged;
	private float[] knockbackMultiByType = new float[] { 1, 1, 0.5f, 1 };
	public GameObject thornsFXGO;
	public Animator thornsAnimat;
	private bool doingThornsFX;
	public PhysicMaterial bouncyMindBlastMat;
	private float sackSmackCooldown;
	private CooldownGraphics cooldownGraphics;
	public int inventorySlotsInUse;
	private float lungeCooldown;
	private float whirlwindCooldown;
	private float comboTime;
	private float comboJuiceAmount;
	private int comboLevel;
	private int killStreak;
	public GUIText comboTextKill;
	public GUIText comboTextXP;
	public GUIText comboTextSPD;
	public GameObject nomSpitParticlesPrefab;
	private float foodYieldMulti = 0.3f;
	private bool walkingOnSpikes;
	private float acidHurtTimer = -1;
	private float acidHurtInterval = 0.5f;
	private bool acidHurting;
	private bool lavaHurtingInstead;
	private float justTouchedAcidTimer = -1;
	private float justTouchedAcidRestraintTime = 1;
	private float playerFreezeAttackSpeedMulti = 1;
	public GameObject screenFreezeGO;
	public ScreenFreezeFX screenFreezeFX;
	public GlobalGameControls globalGameControls;
	private StaminaGraphics staminaGraphics;
	private ArmMove armMove;
	private MessageText messageText;
	private ItemFunctions itemFunctions;
	private MagicShooter magicShooter;
	public GameObject player;
	private CameraSway cameraSway;
	public GameObject charsheet;
	public GameObject skillbook;
	public GameObject globalFunctions;
	public GameObject armStructure;
	public GameObject staminaBar;
	public GameObject cooldowns;
	public GameObject combo;
	private ComboGraphics comboGraphics;
	private SkillArrays skillArrays;
	private Inventory inventory;
	private KeyboardInterface keyboardInterface;
	private PopUpScroll popUpScroll;
	public GameObject hUD;
	public virtual void IncAggroedNMEs() => aggroedNMEs++;
	/// <summary>
	/// Extra decrements leave the count at zero instead of negative, and reaching zero starts the
	/// mana regen delay.
	/// </summary>
	public virtual void DecAggroedNMEs()
	{
		aggroedNMEs--;
		if (aggroedNMEs <= 0)
		{
			aggroedNMEs = 0;
			StartManaRegDelay();
		}
		// Every decrement restarts the 50-second failsafe, so the count is forced to zero only
		// after 50 seconds pass with no further decrement.
		StartCoroutine_Auto(StartAggroFailsafeTimer());
	}
	public virtual void ResetAggroedNMEs() => aggroedNMEs = 0;
	/// <summary>
	/// When a loop is already running, this only rewinds aFSTimer to zero, which makes the existing
	/// loop wait another full 50 seconds; no second loop starts.
	/// </summary>
	public virtual IEnumerator StartAggroFailsafeTimer()
	{
		if (aggroFSTimerRunning)
		{
			aFSTimer = 0;
			yield break;
		}
		aggroFSTimerRunning = true;
		aFSTimer = 0;
		while (aFSTimer < 50f)
		{
			yield return new WaitForEndOfFrame();
			aFSTimer += Time.deltaTime;
		}
		aggroFSTimerRunning = false;
		ResetAggroedNMEs();
	}
	/// <summary>
	/// Returns at once if the static flag is already set, so overlapping melee hits do not extend
	/// the 1.5-second pause.
	/// </summary>
	public virtual IEnumerator StartMeleePause()
	{
		if (playerJustGotMeleeed)
			yield break;
		playerJustGotMeleeed = true;
		float t = 0;
		while (t < 1.5f)
		{
			yield return new WaitForEndOfFrame();
			t += Time.deltaTime;
		}
		playerJustGotMeleeed = false;
	}
	/// <summary>
	/// The index is boxed and compared with the active quest's zero-based index (stored x minus
	/// one), so events for any other quest are ignored. Index 3 is timed: its values[0] is used as
	/// the challenge length in seconds, not as a count.
	/// </summary>
	public virtual void TriggerQuest(object index)
	{
		if (RuntimeServices.EqualityOperator((object)(activeCharacter.questIndexAndFloor.x - 1), index))
			if (RuntimeServices.EqualityOperator(index, 3))
				StartCoroutine_Auto(StartChallengeTimer(quests[(int)Mathf.Clamp(activeCharacter.questIndexAndFloor.x - 1, (float)0, (float)(quests.Length - 1))].values[0]));
			else
			{
				// Quest index 1 counts micro events. With values[1] = 3, the first two events do
				// nothing and the third raises questCounter. Because microQuestCounter is not
				// cleared here, each later event also raises it, unless the same-time timer zeroes
				// it.
				if (activeCharacter.questIndexAndFloor.x - 1 != 1)
					activeCharacter.questCounter = activeCharacter.questCounter + 1;
				else
				{
					microQuestCounter++;
					if (microQuestCounter >= quests[(int)Mathf.Clamp(activeCharacter.questIndexAndFloor.x - 1, (float)0, (float)(quests.Length - 1))].values[1])
						activeCharacter.questCounter = activeCharacter.questCounter + 1;
				}
				// The clamp keeps the array index inside quests even if the stored quest index is
				// out of range.
				if (activeCharacter.questCounter >= quests[(int)Mathf.Clamp(activeCharacter.questIndexAndFloor.x - 1, (float)0, (float)(quests.Length - 1))].values[0])
					CompleteQuest();
				// For same-time quests, the first event opens the window. When the window ends,
				// the counter is zeroed, so the events count only if they reach the target within
				// sameTimeTime.
				if (quests[(int)Mathf.Clamp(activeCharacter.questIndexAndFloor.x - 1, (float)0, (float)(quests.Length - 1))].sameTime)
					StartCoroutine_Auto(StartSameTimeTimer());
			}
	}
	/// <summary>
	/// Calls made while the window is open return at once. After 0.6 seconds, it zeroes the counter
	/// that matches the quest type, whatever progress was made.
	/// </summary>
	public virtual IEnumerator StartSameTimeTimer()
	{
		if (sameTimeTimerRunning)
			yield break;
		sameTimeTimerRunning = true;
		yield return new WaitForSeconds(sameTimeTime);
		if (activeCharacter.questIndexAndFloor.x - 1 != 1)
			activeCharacter.questCounter = 0;
		else
			microQuestCounter = 0;
		sameTimeTimerRunning = false;
	}
	/// <summary>
	/// Checks challengeWon once per frame until the time runs out; SetChallengeWon ends the wait
	/// early. If time expires without a win, the quest simply stays active.
	/// </summary>
	public virtual IEnumerator StartChallengeTimer(float seconds)
	{
		// The flag is reset first, so a win left over from an earlier challenge cannot complete
		// this one.
		challengeWon = false;
		float timer = 0;
		while (timer < seconds)
		{
			if (challengeWon)
			{
				break;
			}
			yield return new WaitForEndOfFrame();
			timer += Time.deltaTime;
		}
		if (challengeWon)
			CompleteQuest();
	}
	public virtual void SetChallengeWon() => challengeWon = true;
	/// <summary>
	/// Runs only when no quest is active (index at or below zero). Candidates must meet the active
	/// floor's dungeon type, the minimum floor and, if prerequisiteSkill.x is not negative, an
	/// owned prerequisite skill.
	/// </summary>
	public virtual bool AcquireQuest()
	{
		if (!(activeCharacter.questIndexAndFloor.x <= 0))
			return false;
		int q = 0;
		UnityScript.Lang.Array r = new UnityScript.Lang.Array();
		for (int i = 0; i < quests.Length; i++)
			if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(globalGameControls.worldFunctions, "activeFloor"), "typeIndex"), quests[i].minDungeonType)) && activeCharacter.floor >= quests[i].minFloor)
				if (!(quests[i].prerequisiteSkill.x < 0))
				{
					// prerequisiteSkill.x selects the skill group and .y the skill inside it; a
					// count above zero means the player has it.
					if (activeCharacter.skills[(int)quests[i].prerequisiteSkill.x].y[(int)quests[i].prerequisiteSkill.y] > 0)
					{
						// Indices are stored one-based, so zero in questIndexAndFloor.x can mean
						// "no quest".
						r.Push(i + 1);
					}
				}
				else
					r.Push(i + 1);
		// For example, with candidates [1, 3, 4], Random.Range(0, 3) returns 0, 1 or 2 and picks
		// one of them uniformly.
		q = RuntimeServices.UnboxInt32(r[UnityEngine.Random.Range(0, r.length)]);
		activeCharacter.questIndexAndFloor = new Vector2((float)q, (float)activeCharacter.floor);
		activeCharacter.questCounter = 0;
		// The popup receives the zero-based index.
		UnityRuntimeServices.Invoke(keyboardInterface, "ShowQuestPopUp", new object[] { q - 1 }, typeof(MonoBehaviour));
		return true;
	}
	/// <summary>
	/// The reward is given and the quest cleared before any floor check. The floor's quest marker
	/// is updated only if the player is still on the floor where the quest was taken.
	/// </summary>
	public virtual void CompleteQuest()
	{
		AwardRandomQuestReward();
		int questFloor = (int)activeCharacter.questIndexAndFloor.y;
		activeCharacter.questIndexAndFloor = Vector2.zero;
		if (activeCharacter.floor != questFloor)
			return;
		if (activeCharacter.world == null)
			return;
		if ((object)activeCharacter.world.floors == null)
			return;
		if (RuntimeServices.EqualityOperator((object)activeCharacter.world.floors[questFloor], null))
			return;
		if (RuntimeServices.ToBool((object)activeCharacter.world.floors[questFloor]))
		{
			int t = 3;
			object floor = activeCharacter.world.floors[questFloor];
			object questAndState = UnityRuntimeServices.GetProperty(floor, "questAndState");
			// Sets the y of questAndState to 3. The property is a value type reached by late
			// binding, so PropagateValueTypeChanges writes the changed copy back into the floor.
			RuntimeServices.SetProperty(questAndState, "y", t);
			UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] { new UnityRuntimeServices.MemberValueTypeChange(floor, "questAndState", questAndState) });
		}
	}
	/// <summary>
	/// Orders two vectors by y, ascending, for Array.Sort.
	/// </summary>
	public virtual int Vector2YCompare(Vector2 vA, Vector2 vB)
	{
		int r;
		if (!(vA.y >= vB.y))
			r = -1;
		else if (vA.y == vB.y)
			r = 0;
		else
			r = 1;
		return r;
	}
	/// <summary>
	/// Builds cumulative thresholds from the chances. For chances {0.25, 0.25, 0.25, 0.25}, the
	/// thresholds are 0.25, 0.5, 0.75 and 1.0. A roll of 0.6 first fits under 0.75, so index 2
	/// (attribute points) is chosen. XP is added after every reward type.
	/// </summary>
	public virtual void AwardRandomQuestReward()
	{
		int i = 0;
		UnityScript.Lang.Array y = new UnityScript.Lang.Array();
		float x = 0;
		int u = 0;
		for (; u < questRewardTypeChances.Length; u++)
		{
			x += questRewardTypeChances[u];
			y.Push(new Vector2((float)u, x));
		}
		Vector2[] v = new Vector2[y.length];
		u = 0;
		for (; u < y.length; u++)
		{
			v[u] = (Vector2)y[u];
		}
		System.Array.Sort(v, new Comparison<Vector2>(Vector2YCompare));
		float z = UnityEngine.Random.value;
		u = 0;
		for (; u < v.Length; u++)
		{
			// i is set before the test, so a roll above every threshold ends on the last entry.
			i = (int)v[u].x;
			if (z <= v[u].y)
			{
				break;
			}
		}
		int r2 = i;
		switch (r2)
		{
			case 0:
				AwardRandomSkill(true);
				break;
			case 1:
				AwardRandomItem();
				break;
			case 2:
				AwardAttributePoints();
				break;
			case 3:
				AwardRandomMoney();
				break;
		}
		int r3 = Mathf.RoundToInt(globalGameControls.GetCurveForPlayerLevel((int)UnityBuiltins.parseFloat(globalGameControls.baseQuestXP)));
		AddXP(r3);
	}
	public virtual Vector2 AwardRandomSkill(bool questComplete)
	{
		Vector2 r = (Vector2)UnityRuntimeServices.Invoke(itemFunctions, "GetRandomSkill", new object[0], typeof(MonoBehaviour));
		AwardSkill(r, questComplete);
		return r;
	}
	/// <summary>
	/// Adds one to the skill's count and shows popup type 1 with the skill's coordinates.
	/// </summary>
	public virtual void AwardSkill(Vector2 skill, bool questComplete)
	{
		activeCharacter.skills[(int)skill.x].y[(int)skill.y] = activeCharacter.skills[(int)skill.x].y[(int)skill.y] + 1;
		UnityRuntimeServices.Invoke(keyboardInterface, "ShowPopUp", new object[] { 1, string.Empty, skill, questComplete }, typeof(MonoBehaviour));
	}
	/// <summary>
	/// The HP cost comes from the blood altar curve, capped at a quarter of max HP including the
	/// strength bonus. For example, 100 max HP plus 20 from strength caps the cost at 30, so a
	/// curve value of 45 becomes 30. The cost is added to hPPenalty and also taken from current HP.
	/// </summary>
	public virtual void AwardBloodReward(bool noReward)
	{
		float num = Mathf.RoundToInt(globalGameControls.GetCurveAt(globalGameControls.bloodAltarBaseHPDrain));
		num = Mathf.Min(UnityBuiltins.parseFloat(activeCharacter.maxHP + StrToHP(activeCharacter.baseStr + activeCharacter.str)) * 0.25f, num);
		UnityRuntimeServices.Invoke(messageText, "SpawnNoticeText", new object[] { string.Empty, 120 }, typeof(MonoBehaviour));
		UnityRuntimeServices.Invoke(messageText, "SpawnNoticeText", new object[] { string.Empty, 120 }, typeof(MonoBehaviour));
		UnityRuntimeServices.Invoke(messageText, "SpawnNoticeText", new object[] { string.Empty, 120 }, typeof(MonoBehaviour));
		UnityRuntimeServices.Invoke(messageText, "SpawnNoticeText", new object[] { "MAX HP -" + UnityBuiltins.parseInt(num), 120 }, typeof(MonoBehaviour));
		Vector2 vector;
		if (noReward)
			UnityRuntimeServices.Invoke(messageText, "SpawnNoticeText", new object[] { "THE GOOD OF BLOOD IS PLEASED WITH YOU.", 120 }, typeof(MonoBehaviour));
		else
		{
			vector = (Vector2)UnityRuntimeServices.Invoke(itemFunctions, "GetRandomSkillByCategory", new object[] { 2 }, typeof(MonoBehaviour));
			AwardSkill(vector, false);
			UnityRuntimeServices.Invoke(messageText, "SpawnNoticeText", new object[] { "YOUR SACRIFICE IS REWARDED.", 120 }, typeof(MonoBehaviour));
		}
		activeCharacter.hPPenalty = activeCharacter.hPPenalty + num;
		float num2 = -num;
		activeCharacter.hP = activeCharacter.hP + num2;
		Vector3 vector2;
		vector2 = default(Vector3);
		vector2.x = 0.04f;
		vector2.y = 0.25f;
		vector2 = Camera.main.ViewportToScreenPoint(vector2);
		// "#.0" gives one decimal: -30 becomes "-30.0".
		string text = num2.ToString("#.0");
		UnityRuntimeServices.Invoke(cameraSway, "StartShake", new object[0], typeof(MonoBehaviour));
		UnityRuntimeServices.Invoke(messageText, "SpawnJumpingText", new object[6]
		{
			new Vector2(vector2.x, vector2.y),
			UnityEngine.Random.Range(0.0003f, 0.0018f),
			text,
			1,
			true,
			100
		}, typeof(MonoBehaviour));
		// Dropping to zero here unlocks the Demon race before Die runs.
		if (activeCharacter.hP<=0)
		{
			globalGameControls.UnlockRace(RaceIndex.Demon);
			Die();
		}
		pDCS.TakeDmgGfx(2);
		UpdateHPGraphics();
	}
	/// <summary>
	/// The base quest money is scaled by the player-level curve, added, and shown in popup type 3.
	/// </summary>
	public virtual void AwardRandomMoney()
	{
		int num = globalGameControls.baseQuestRewardMoney;
		num = Mathf.RoundToInt(globalGameControls.GetCurveForPlayerLevel((int)UnityBuiltins.parseFloat(num)));
		AwardMoney(num);
		UnityRuntimeServices.Invoke(keyboardInterface, "ShowPopUp", new object[4] { 3, num.ToString(), Vector2.zero, true }, typeof(MonoBehaviour));
	}
	public virtual void AwardMoney(int amount) => activeCharacter.money = activeCharacter.money + amount;
	public virtual void AwardRandomItem()
	{
		// The tier from GetBracketTier(3) is clamped to 2 through 5: a result of 1 becomes 2, and
		// 7 becomes 5.
		int num = Mathf.Clamp(RuntimeServices.UnboxInt32(UnityRuntimeServices.Invoke(itemFunctions, "GetBracketTier", new object[] { 3 }, typeof(MonoBehaviour))), 2, 5);
		object obj = UnityRuntimeServices.Invoke(inventory, "AddRandomItemToInventory", new object[] { num }, typeof(MonoBehaviour));
		// The returned item name is coerced to a string if it is not one already.
		if (!(obj is string))
			obj = RuntimeServices.Coerce(obj, typeof(string));
		string text = (string)obj;
		UnityRuntimeServices.Invoke(keyboardInterface, "ShowPopUp", new object[4] { 2, text, new Vector2((float)num, (float)0), true }, typeof(MonoBehaviour));
	}
	public virtual void AwardAttributePoints()
	{
		int num = globalGameControls.baseQuestAttributePoints;
		int pointsBefore = activeCharacter.attributePoints;
		// The sum is truncated after the 1.6 multiplier. With 2 points and a base of 3, 2 + 4.8 =
		// 6.8 becomes 6, so the popup shows a gain of 4, the real difference.
		activeCharacter.attributePoints = (int)(activeCharacter.attributePoints + (float)num * 1.6f);
		UnityRuntimeServices.Invoke(keyboardInterface, "ShowPopUp", new object[4] { 5, (activeCharacter.attributePoints - pointsBefore).ToString(), Vector2.zero, true }, typeof(MonoBehaviour));
	}
	public virtual void AwardSecretFoundXP(int secretTier)
	{
		// secretTier indexes xPBySecretTier, so only 0, 1 and 2 are valid.
		int num = Mathf.RoundToInt(globalGameControls.GetCurveForPlayerLevel((int)xPBySecretTier[secretTier]));
		AddXP(num);
		UnityRuntimeServices.Invoke(messageText, "SpawnJumpingText", new object[6] { new Vector2(0.5f * Screen.width, 0.5f * Screen.height), UnityEngine.Random.Range(0.0003f, 0.0018f), "+" + $"{num}" + " XP", 7, false, 100 }, typeof(MonoBehaviour));
		UnityRuntimeServices.Invoke(messageText, "SpawnNoticeText", new object[2] { "YOU HAVE FOUND A SECRET.", 150 }, typeof(MonoBehaviour));
		globalGameControls.cheever.Unlock(Cheeve.ACH_FINDSECRET_1_19);
	}
	/// <summary>
	/// -1 gives an empty string. Types 0 and 1 are named differently for melee and ranged, types 2
	/// to 5 share one name, and any other value gives "Not Found".
	/// </summary>
	public virtual string ConvertDamageType(int type, bool melee)
	{
		string text = "Not Found";
		int num = type;
		if (num == -1)
			text = string.Empty;
		else if (num == 0)
			if (melee)
				text = "Sharp";
			else
				text = "Piercing";
		else if (num == 1)
			if (melee)
				text = "Blunt";
			else
				text = "Kinetic";
		else if (num == 2)
			text = "Arcane";
		else if (num == 3)
			text = "Fire";
		else if (num == 4)
			text = "Lightning";
		else if (num == 5)
			text = "Ice";
		return text;
	}
	/// <summary>
	/// Shown totals are equipment values plus base values. The level-up panel is hidden once no
	/// attribute points are left.
	/// </summary>
	public virtual void UpdateCharsheet()
	{
		txtArm.text = (activeCharacter.arm + activeCharacter.baseArm).ToString();
		txtDex.text = (activeCharacter.dex + activeCharacter.baseDex).ToString();
		txtInt.text = (activeCharacter.@int + activeCharacter.baseInt).ToString();
		txtLvl.text = activeCharacter.level.ToString();
		txtLvlTop.text = "Level " + activeCharacter.level.ToString();
		txtMeleeDmg.text = GetMeleeDmgMin().ToString("#.0") + "-" + GetMeleeDmgMax().ToString("#.0");
		if (globalGameControls.simpleAttacks)
			txtMeleeSpd.text = GetMeleeSpeedInWord();
		else
			txtMeleeSpd.text = GetMeleeSpeedInSeconds().ToString("#.0");
		txtMeleeTyp.text = ConvertDamageType(activeCharacter.meleeDmgTyp, true);
		txtName.text = activeCharacter.name;
		txtNextLvl.text = (activeCharacter.level + 1).ToString();
		txtRangedDmg.text = GetRangedDmgMin().ToString("#.0") + "-" + GetRangedDmgMax().ToString("#.0");
		txtRangedSpd.text = GetRangedSpeed().ToString("#.0");
		txtRangedTyp.text = ConvertDamageType(activeCharacter.rangedDmgTyp, false);
		txtStr.text = (activeCharacter.str + activeCharacter.baseStr).ToString();
		txtMoney.text = activeCharacter.money.ToString();
		if (activeCharacter.attributePoints <= 0)
			SetLvlUpPanelActive(false);
		UpdateXPGraphics();
	}
	/// <summary>
	/// Melee damage is weapon damage plus base damage plus the bonus from total strength; the
	/// ranged getters use total intelligence instead.
	/// </summary>
	public virtual float GetMeleeDmgMin() => UnityBuiltins.parseFloat(activeCharacter.meleeDmgMin + activeCharacter.baseMeleeDmg + StrToDmg(activeCharacter.baseStr + activeCharacter.str));
	public virtual float GetMeleeDmgMax() => UnityBuiltins.parseFloat(activeCharacter.meleeDmgMax + activeCharacter.baseMeleeDmg + StrToDmg(activeCharacter.baseStr + activeCharacter.str));
	public virtual float GetRangedDmgMin() => UnityBuiltins.parseFloat(activeCharacter.rangedDmgMin + activeCharacter.baseRangedDmg + IntToDmg(activeCharacter.baseInt + activeCharacter.@int));
	public virtual float GetRangedDmgMax() => UnityBuiltins.parseFloat(activeCharacter.rangedDmgMax + activeCharacter.baseRangedDmg + IntToDmg(activeCharacter.baseInt + activeCharacter.@int));
	public virtual float GetKnockback() => UnityBuiltins.parseFloat(activeCharacter.meleeKnockback + StrToKnockback(activeCharacter.baseStr + activeCharacter.str) + globalGameControls.baseMeleeKnockback);
	/// <summary>
	/// Picks a racial skill uniformly from the race's skill list. Race 4 with racial 2 adds its
	/// stage-0 knockback value to meleeKnockback.
	/// </summary>
	public virtual void SetRandomRacial()
	{
		activeCharacter.racialSkillIndex = UnityEngine.Random.Range(0, activeCharacter.race.skills.Length);
		if (activeCharacter.raceIndex == 4 && activeCharacter.racialSkillIndex == 2)
			activeCharacter.meleeKnockback = activeCharacter.meleeKnockback + activeCharacter.race.skills[2].stages[0].GetValue(1, 0);
	}
	/// <summary>
	/// Saves the current race and color first, then waits 1.5 seconds for the effect. It switches
	/// to race 3 with color 0, picks a racial, redraws the character, and hides the effect after
	/// another 1.7 seconds.
	/// </summary>
	public virtual IEnumerator TransformIntoJellyman()
	{
		activeCharacter.notActualRaceIndex = activeCharacter.raceIndex;
		activeCharacter.notActualColorIndex = activeCharacter.colorIndex;
		jellymanTransformScreenFX.SetActive(true);
		jellymanTransformAnimat.SetTrigger("DoEet");
		float t = 0;
		while (t < 1.5f)
		{
			yield return new WaitForEndOfFrame();
			t += Time.deltaTime;
		}
		globalGameControls.UnlockRace(RaceIndex.Jellyman);
		activeCharacter.raceIndex = 3;
		activeCharacter.colorIndex = 0;
		activeCharacter.race = races[3];
		SetRandomRacial();
		ApplyCharacterGraphics();
		t = 0;
		while (t < 1.7f)
		{
			yield return new WaitForEndOfFrame();
			t += Time.deltaTime;
		}
		jellymanTransformScreenFX.SetActive(false);
	}
	public virtual void DoScreenShake() => UnityRuntimeServices.Invoke(cameraSway, "StartShake", new object[0], typeof(MonoBehaviour));
	/// <summary>
	/// Damage (negative hp) becomes zero while invulnerable or with the cheat on, but the branch
	/// below still uses the raw hp. A blocked hit therefore still shakes the camera and shows the
	/// zeroed amount. Healing is capped at GetMaxHP.
	/// </summary>
	public virtual void AddHP(float hp, bool critical)
	{
		float num = hp;
		if (!(hp >= 0) && (isInvulnerable || globalGameControls.invulCheat))
			num = 0;
		activeCharacter.hP = activeCharacter.hP + num;
		if (activeCharacter.hP > GetMaxHP())
			activeCharacter.hP = GetMaxHP();
		UpdateHPGraphics();
		Vector3 vector;
		vector = default(Vector3);
		vector.x = 0.04f;
		vector.y = 0.25f;
		vector = Camera.main.ViewportToScreenPoint(vector);
		string text = "nothing";
		if (hp < 0)
		{
			globalGameControls.DoKingsSpeech(3);
			UnityRuntimeServices.Invoke(cameraSway, "StartShake", new object[0], typeof(MonoBehaviour));
			text = num.ToString("#.0");
			UnityRuntimeServices.Invoke(messageText, "SpawnJumpingText", new object[6] { new Vector2(vector.x, vector.y), UnityEngine.Random.Range(0.0003f, 0.0018f), text, 1, critical, 100 }, typeof(MonoBehaviour));
		}
		else if (hp == 0)
			UnityRuntimeServices.Invoke(messageText, "SpawnJumpingText", new object[6] { new Vector2(vector.x, vector.y), UnityEngine.Random.Range(0.0003f, 0.0018f), "0", 1, critical, 100 }, typeof(MonoBehaviour));
		else
		{
			text = "+" + num.ToString("#.0");
			UnityRuntimeServices.Invoke(messageText, "SpawnRisingText", new object[5] { new Vector2(vector.x, vector.y), text, 1, critical, 100 }, typeof(MonoBehaviour));
		}
		// Death is checked after the HP bar and the floating text are updated.
		if (activeCharacter.hP<=0)
			Die();
	}

	public virtual void DisarmParticles(Vector3 position)
	{
		// The counter goes up even when no prefab is assigned.
		DisarmParticlesCamCount++;
		if (disarmParticlesPrefab)
			Instantiate(disarmParticlesPrefab, position, Quaternion.identity);
	}

	/// <summary>
	/// Explodes only when a prefab exists and the roll is below headExplodeRate. At 0.5, a roll of
	/// 0.3 explodes the head and 0.7 does not; the head object is then destroyed.
	/// </summary>
	public virtual void MaybeMakeHeadExplode(GameObject headObj)
	{
		if (!globalGameControls.headExploderPrefab || UnityEngine.Random.value >= headExplodeRate)
			return;
		Instantiate(globalGameControls.headExploderPrefab, headObj.transform.position, headObj.transform.rotation);
		Destroy(headObj);
	}
}
