/*
 * Holds inspector-assigned texture, prefab and audio arrays; it has no behaviour of its own.
 */
using UnityEngine;

[System.Serializable]
public class SharedAssetsAux : MonoBehaviour
{
	public Texture2D[] linkedTextures  ;
	public Texture2D[] moreLinkedTextures  ;
	public Texture2D[] evenMore  ;
	public GameObject[] somePrefabs  ;
	public AudioClip[] someAudio  ;
}
