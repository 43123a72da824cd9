/*
 * Draws a scene-view gizmo as a polyline through verts, lowered by 2 units on y.
 */
using UnityEngine;

public class WaterAreaSlopeGizmo : MonoBehaviour
{
    [SerializeField]
    public Vector3[] verts;

    void OnDrawGizmos()
    {
        Gizmos.color = new Color32(47,182,177,255);
        float scale = 0.01f;
        int steps = 1;
        float correct = -2;


        for(int i = 0;i<steps;i++)
        {
            for(int ii = 0;ii<verts.Length;ii++)
            {
                // With 6 verts, ii runs from 0 to 2 and draws the segments 0-1, 1-2 and 2-3; fewer
                // than 4 verts draws nothing.
                if(ii <= verts.Length-4)
                {
                    // Because steps is 1, only i = 0 runs, so height = 0.01*0 - (-2) = 2.
                    float height = (scale*i)-correct;
                    Vector3 from = verts[ii];
                    Vector3 to = verts[ii+1];
                    Gizmos.DrawLine(new Vector3(from.x,from.y-height,from.z),new Vector3(to.x,to.y-height,to.z));
                }
            }
        }
    }
}
