/*
 * Spins its object around local Z at 50 degrees a second in the negative direction, and after
 * PopUp scales it along curve over half a second.
 */
using UnityEngine;

[System.Serializable]
public class SkillbookSelectedCircle : MonoBehaviour
{
    private float timer = -1;
    private float popUpTime = 0.5F;
    public AnimationCurve curve;
    
    private float rotationSpeed = -50;
    
    public virtual void PopUp()
    {
        // Any non-negative timer runs the animation, and -1 marks it idle.
        timer = 0.001F;
    }
    
    public virtual void Update()
    {
        if(timer >= 0)
        {
            transform.localScale = Vector3.one * curve.Evaluate(timer / popUpTime);

            timer += Time.deltaTime;
            if(timer > popUpTime)
                timer = -1;
        }

        transform.Rotate(new Vector3(0, 0, 1) * rotationSpeed * Time.deltaTime);
    }
}
