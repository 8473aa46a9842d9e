using UnityEngine;

[System.Serializable]
public class SelfDestruct : MonoBehaviour
{
    public int framesToLive = 5; 	//destroys itself after spending this many frames alive.
    private int counter; //frame counter
    
    public virtual void FixedUpdate()
    {
        if(counter >= framesToLive)
        {	Destroy(gameObject);	}
        else
        {	counter++;	}
    }
}
