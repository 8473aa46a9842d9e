/*
 * Sweeps a raycast beam across a region near a given position, driving a line renderer, a
 * stretched collider and an impact marker from each frame's hit, and scattering decals along the
 * hit path. Ice is the entry point. After the precast delay it starts BeamAppearAndVanish in
 * parallel and then runs the sweep loop itself. Both coroutines poll the shared stopPlz flag.
 * Stop, or the enemy ceasing to attack, cuts both short, and Ice always hides the beam objects
 * when its loop ends.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using System.Collections;

[Serializable()]
public class IceBeam : MonoBehaviour
{
    public Transform nmeBaseTransform;
    public EnemyGeneralBehaviour eGB;
    public LineRenderer lR;
    private Ray ray;
    private RaycastHit hit;
    private Vector3 target;
    private int layerMask;
    public AnimationCurve curve;
    private float breadth;
    private float reach;
    public Transform collTrans;
    public Transform testTransform;
    public Transform impact;
    public GameObject decalPrefab;
    /// <summary>
    /// This flag is shared by both coroutines. Stop sets it, and each call to Ice clears it at the
    /// start.
    /// </summary>
    private bool stopPlz;

    /// <summary>
    /// breadth is the total sideways sweep width, and reach is the largest pull back along the
    /// enemy's forward axis.
    /// </summary>
    public IceBeam()
    {
        layerMask = 16384;
        breadth = 150;
        reach = 120;
    }

    public virtual void Stop()
    {
        stopPlz = true;
    }

    /// <summary>
    /// Sets the line width from 0 up to 11 over 0.3 s, holds it for time minus 0.5 s, then shrinks
    /// it to 0 over 0.2 s. For example, time = 5 holds for 4.5 s. If time is below 0.5, the hold
    /// loop is skipped.
    /// </summary>
    public virtual IEnumerator BeamAppearAndVanish(float time)
    {
        float init = 11;
        float current = init;
        float appearTime = 0.3f;
        float vanishTime = 0.2f;
        float t;
        float width;
        for (t = 0; !(t >= appearTime) && !stopPlz; t += Time.deltaTime)
        {
            width = t / appearTime * init;
            lR.SetWidth(width, width);
            yield return new WaitForEndOfFrame();
        }

        // The appear loop exits before t reaches appearTime exactly, so the width is snapped to
        // full here. The SetWidth call for full width happens only through the vanish loop.
        width = init;
        current = width;
        float intermissionTime = time - appearTime - vanishTime;
        for (t = 0; !(t >= intermissionTime) && !stopPlz; t += Time.deltaTime)
        {
            yield return new WaitForEndOfFrame();
        }

        // If stopPlz is set, this phase is skipped too, and the width stays at its last value.
        for (t = 0; !(t >= vanishTime) && !stopPlz; t += Time.deltaTime)
        {
            width = (1 - t / vanishTime) * current;
            lR.SetWidth(width, width);
            yield return new WaitForEndOfFrame();
        }
    }

    public virtual IEnumerator Ice(Vector3 playerPos, float time, float precastTime)
    {
        // The flag is cleared so a Stop from an earlier cast does not cancel this one. A Stop
        // during the precast wait still aborts before anything is shown.
        stopPlz = false;
        yield return new WaitForSeconds(precastTime);
        if (stopPlz) yield break;
        StartCoroutine_Auto(BeamAppearAndVanish(time));
        collTrans.gameObject.SetActive(true);
        lR.gameObject.SetActive(true);
        impact.gameObject.SetActive(true);
        Vector3 pos = playerPos;
        ray = default(Ray);
        // The aim point is pushed 50 units past playerPos, along the line from this transform
        // through it.
        target = pos + (pos - transform.position).normalized * 50;
        Vector3 targetActual = default(Vector3);
        // Both axes are captured once, so the sweep plane stays fixed even if the enemy turns
        // mid-cast.
        Vector3 forwardDir = nmeBaseTransform.forward;
        Vector3 rightDir = nmeBaseTransform.right;
        float evalu = default(float);
        float scaleBase = 10;
        Quaternion impactRotation = default(Quaternion);
        Vector3 previousHitPoint = default(Vector3);
        GameObject decalGO = null;
        float tempDis = 0;
        float t;
        for (t = 0; !(t >= time) && !stopPlz; t += Time.deltaTime)
        {
            // Calling Stop also ends BeamAppearAndVanish through the shared flag.
            if (!eGB.attacking)
            {
                Stop();
                break;
            }

            evalu = 1 - curve.Evaluate(t / time);
            // At t = 0 the offset is -75 along rightDir, and at the end it is +75. The pull back
            // is reach times evalu, so a curve value of 0 pulls the full 120 units and a value of
            // 1 pulls none.
            targetActual = target + rightDir * breadth * (t / time - 0.5f) - forwardDir * reach * evalu;
            ray.origin = transform.position;
            ray.direction = (targetActual - transform.position).normalized;
            // When the ray misses, nothing is updated, and the visuals keep the previous frame's
            // placement.
            if (Physics.Raycast(ray, out hit, 100000, layerMask))
            {
                collTrans.LookAt(targetActual);
                Vector3 collScale = collTrans.localScale;
                collScale.z = hit.distance;
                collTrans.localScale = collScale;
                lR.SetPosition(0, transform.position);
                lR.SetPosition(1, hit.point);
                // Tiling scales with beam length; for example, a hit distance of 150 gives 10 ×
                // 0.5 = 5.
                float textureScaleX = scaleBase * (hit.distance / 300);
                Vector2 textureScale = lR.material.mainTextureScale;
                textureScale.x = textureScaleX;
                lR.material.mainTextureScale = textureScale;
                impact.position = hit.point;
                impactRotation = Quaternion.LookRotation(hit.normal);
                impact.rotation = impactRotation;
                // This sums squared steps between successive hits and places a decal once the sum
                // exceeds 15. previousHitPoint starts at the world origin, so the first hit
                // usually spawns one.
                tempDis += (hit.point - previousHitPoint).sqrMagnitude;
                if (!(tempDis <= 15f))
                {
                    tempDis = 0;
                    decalGO = (GameObject)(GameObject.Instantiate(decalPrefab, hit.point, impactRotation));
                    decalGO.transform.localScale = Vector3.one;
                    decalGO.transform.Rotate(0, 0, UnityEngine.Random.Range(0, 360));
                    // Parenting to the hit object makes the decal move with it.
                    decalGO.transform.parent = hit.transform;
                }

                previousHitPoint = hit.point;
            }

            yield return new WaitForEndOfFrame();
        }

        // These run however the loop ended: time elapsed, Stop, or the attack ended.
        collTrans.gameObject.SetActive(false);
        impact.gameObject.SetActive(false);
        lR.gameObject.SetActive(false);
    }

    public virtual void Redo()
    {
        // Casts at testTransform for 5 s after a 0.5 s precast.
        StartCoroutine_Auto(Ice(testTransform.position, 5, 0.5f));
    }

    public virtual void Start()
    {}

    public virtual void Main()
    {}
}
