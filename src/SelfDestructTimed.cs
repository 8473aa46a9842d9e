using UnityEngine;

[System.Serializable]
public class SelfDestructTimed : MonoBehaviour
{
    public float timeToLive = 5F; 	//destroys itself after this many seconds
    private float timer; //references to time the object has been alive.
    
    public virtual void Update()
    {
        if(timer >= timeToLive)
        {	Destroy(gameObject);	}
        else
        {	timer += Time.deltaTime;	}
    }
}
