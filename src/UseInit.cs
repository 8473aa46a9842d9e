/*
 * Opens the secret book on interaction: triggers its animation and sound, stops the sparkles,
 * replaces the cobwebs with a particle effect and removes itself.
 */
using UnityEngine;

[System.Serializable]
public class UseInit : MonoBehaviour
{
	public Animator animat; public GameObject cobwebs; public GameObject cobwebParticles; public SecretBookMain secretBookMain; public ParticleSystem sparkleParticles; 
	
	public virtual void Interact ()
	{
		animat.SetTrigger("open");
		secretBookMain.PlaySoundOpen();
		sparkleParticles.Stop();
		Instantiate(cobwebParticles, cobwebs.transform.position, cobwebs.transform.rotation);
		Destroy(cobwebs); //particles live on.
		Destroy(this.gameObject);
	}
}
