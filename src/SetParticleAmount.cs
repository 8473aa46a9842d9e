/*
 * Raises particle intensity in steps. Increase turns on every base object plus one more extra
 * object per call. Reset hides the extras and the max-intensity object, and DoMaxIntensity
 * replaces everything else with the max-intensity object.
 */
using UnityEngine;

[System.Serializable]
public class SetParticleAmount : MonoBehaviour
{

	public GameObject[] extraParticles;
	public GameObject[] baseParticles;
	int extraParticlesActive = 0;
	public GameObject maxIntensityGO;
	
	public void Reset()
	{
		for (var i=0; i<extraParticles.Length; i++)
		{
			extraParticles[i].SetActive(false);
		}
		extraParticlesActive = 0;
		maxIntensityGO.SetActive(false);
	}
	
	public void Increase()
	{
		for (var i=0; i<baseParticles.Length; i++)
		{
			baseParticles[i].SetActive(true);
		}
		extraParticles[extraParticlesActive].SetActive(true);
		extraParticlesActive ++;
		// With 3 extras, calls enable indices 0, 1, 2 and then 2 again, because the index is
		// capped at the last entry. DoMaxIntensity does not reset this count.
		if (extraParticlesActive>extraParticles.Length-1) extraParticlesActive = extraParticles.Length-1;
	}
	
	public void DoMaxIntensity()
	{
		for (var i=0; i<extraParticles.Length; i++)
		{
			extraParticles[i].SetActive(false);
		}
		for (var i=0; i<baseParticles.Length; i++)
		{
			baseParticles[i].SetActive(false);
		}
		maxIntensityGO.SetActive(true);
	}
}
