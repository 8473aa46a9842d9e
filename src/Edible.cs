/*
 * Makes an object consumable. Interact passes the HP, MP, time and flags to
 * CharacterData.ConsumeFood, marks the linked world object used, counts eaten critters, spawns
 * particles and an optional corpse, and then destroys baseObject. Carnivore-only food removes its
 * tag, its InteractionHandler and itself at Start when the character can't eat corpses.
 */
using UnityEngine;

[System.Serializable]
public class Edible : MonoBehaviour
{
	public float baseHPAdded;
	public float baseMPAdded;
	public float time;
	public bool onlyIfCarnivore;
	public bool isDrink;
	public bool isCritter;
	public bool isSpider;
	
	CharacterData cD;
	
	WOIHolder wOIHolder;
	
	public GameObject[] particlesPrefabs;
	
	public GameObject baseObject;
	public GameObject deadPrefab;
	
	public void Start()
	{
		cD = GameObject.Find("GlobalFunctions").GetComponent<CharacterData>();
		if (this.baseObject.GetComponent<WOIHolder>())
			wOIHolder = this.baseObject.GetComponent<WOIHolder>();
		
		if (onlyIfCarnivore && !cD.CanConsumeCorpse())
		{
			this.gameObject.tag = "";
			DestroyObject(this.gameObject.GetComponent<InteractionHandler>());
			DestroyObject(this);
		}
	}
	
	public void Interact()
	{
		int particlesIndex = 0;
		if (onlyIfCarnivore)
		{
			// The BodyDisposalEffects result is floored at 0 and capped at the last particle
			// index. A result of exactly 1 also moves the whole HP gain into MP, so 4 HP and 2 MP
			// become 0 HP and 6 MP.
			particlesIndex = Mathf.Max(cD.BodyDisposalEffects(baseObject.transform.position), 0);
			if (particlesIndex == 1)
			{
				baseMPAdded += baseHPAdded;
				baseHPAdded = 0;
			}
			particlesIndex = Mathf.Min(particlesIndex, particlesPrefabs.Length-1);
		}
		
		cD.ConsumeFood(baseHPAdded, baseMPAdded, time, isDrink, isSpider);
		
		if (wOIHolder)
			wOIHolder.wOI.used = true;
		
		if (isCritter)
			GameObject.Find("GlobalFunctions").GetComponent<GlobalGameControls>().cheever.IncStat(StatVonSteam.STT_CRITTERSEATEN, 1);
		
		Instantiate(particlesPrefabs[particlesIndex], this.gameObject.transform.position, this.transform.rotation);
		
		if (deadPrefab)
		{
			GameObject o = (GameObject)Instantiate(deadPrefab, baseObject.transform.position, baseObject.transform.rotation);
			o.transform.parent = baseObject.transform.parent;
			if (o.GetComponent<Rigidbody>())
			{
				o.GetComponent<Rigidbody>().AddForce(Vector3.up * 100);
				o.GetComponent<Rigidbody>().AddTorque(new Vector3 (Random.Range (-30, 30), 0, 0));
			}
		}
		
		Destroy(baseObject);
	}
}
