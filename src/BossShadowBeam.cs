/*
 * Draws a beam as a LineRenderer polyline from a start anchor toward an end anchor, bending it
 * with two animation curves. Start registers the component in
 * GlobalGameControls.bossRoomShadowBeam and disables it, so Update only reshapes the line after
 * other code enables it again. Terminate removes the beam one second after it is started.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class BossShadowBeam : MonoBehaviour
{
    public LineRenderer lR;
    public Transform startAnchor;
    public Transform endAnchor;
    public AnimationCurve curveHorizontal;
    public AnimationCurve curveVertical;
    public Vector2 width;
    /// <summary>
    /// Vertex count, which must be at least 2; Update rewrites vertex 0 and the interior vertices 1
    /// to count - 2.
    /// </summary>
    public int count;
    private Vector3 pos;
    private Vector2 disp;
    private int i;
    public BossShadowBeam()
    {
        this.width = new Vector2((float) 12, (float) 6);
        this.count = 20;
    }

    public virtual void Start()
    {
        this.lR.SetWidth(this.width.x, this.width.y);
        this.lR.SetVertexCount(this.count);
        // The last vertex is written only here, at the end anchor's position at start time.
        this.lR.SetPosition(this.count - 1, this.endAnchor.position);
        GlobalGameControls.bossRoomShadowBeam = this;
        this.enabled = false;
    }

    public virtual void Update()
    {
        this.lR.SetPosition(0, this.startAnchor.position);
        // For each interior vertex, t = i / (count - 1), which is 1/19 for i = 1 with count 20.
        // The body sets y from curveVertical and z linearly. The iterator clause then sets x
        // linearly, adds a sideways bulge of 200 * (1 - |dx| / 500) * curveHorizontal(t), writes
        // the vertex and moves on. An x gap of 100 gives 160 times the curve value, and a gap of
        // 500 gives no bulge.
        for (this.i = 1;
             this.i < this.count - 1;
             this.pos.x =
                 this.startAnchor.position.x +
                 (this.endAnchor.position.x - this.startAnchor.position.x)*
                 (UnityBuiltins.parseFloat(this.i)/UnityBuiltins.parseFloat(this.count - 1)),
                 this.pos.x = this.pos.x +
                 200*(1 - Mathf.Abs(this.endAnchor.position.x - this.startAnchor.position.x)/500)*
                 this.curveHorizontal.Evaluate(UnityBuiltins.parseFloat(this.i)/UnityBuiltins.parseFloat(this.count - 1)),
                 this.lR.SetPosition(this.i, this.pos), this.i++)
        {
            this.pos.y =
                this.startAnchor.position.y +
                (this.endAnchor.position.y - this.startAnchor.position.y)*
                this.curveVertical.Evaluate(UnityBuiltins.parseFloat(this.i)/UnityBuiltins.parseFloat(this.count - 1));
            this.pos.z =
                this.startAnchor.position.z +
                (this.endAnchor.position.z - this.startAnchor.position.z)*
                (UnityBuiltins.parseFloat(this.i)/UnityBuiltins.parseFloat(this.count - 1));
        }
    }

    public virtual System.Collections.IEnumerator Terminate()
    {
        // Waits one second, then destroys the renderer and the whole object.
        yield return new WaitForSeconds((float) 1);
        UnityEngine.Object.Destroy(this.lR);
        UnityEngine.Object.Destroy(this.gameObject);
    }

    public virtual void Main()
    {
    }
}
