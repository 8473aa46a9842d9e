using UnityEngine;

[System.Serializable]
public class NewBehaviourScript : MonoBehaviour
{
    // Use this for initialization
    virtual public void Start()
    {

    }

    // Update is called once per frame
    virtual public void Update()
    {

    }

    virtual public void Main () {}
}
