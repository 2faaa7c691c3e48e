/*
 * Builds a Catmull-Rom curve. Callers push control points, Build samples each segment into
 * curvedata, and Clear empties both lists before a new curve is started.
 */
using System.Collections.Generic;
using UnityEngine;

class Spline
{
    public List<Vector3> curvedata = new List<Vector3>();
    List<Vector3> controldata = new List<Vector3>();

    int step = 3;

    public Spline () {}

    public void Clear(){
        curvedata.Clear();
        controldata.Clear();
    }

    public void PushControlPoint(Vector3 position){
        controldata.Add(position);
    }

    /// <summary>
    /// Catmull-Rom basis weights for four points, halved at the end; t=0 returns cntrl1 and t=1
    /// returns cntrl2, so each segment runs between the two middle points.
    /// </summary>
    float CalcSpline (float u, float u_2, float u_3, float cntrl0, float cntrl1, float cntrl2, float cntrl3){
        float d = (-1.0f * u_3 + 2.0f * u_2 +-1.0f * u) * cntrl0  // u_3 - x
                + ( 3.0f * u_3 + -5.0f * u_2 + 0.0f * u + 2.0f) * cntrl1 //u_2 - y
                + (-3.0f * u_3 +  4.0f * u_2 + 1.0f * u) * cntrl2  // u  - z
                + ( 1.0f * u_3 + -1.0f * u_2 + 0.0f * u) * cntrl3; // 1  - w  
        return d * 0.5f;
    }

    public bool Build(int stepInPoint)
    {
        step = Mathf.Max(1, stepInPoint);
        int cnt = controldata.Count;
        if(cnt < 3){
            return false;
        }

        //add virtual last point
        Vector3 a = controldata[cnt - 2], b = controldata[cnt - 1];
        Vector3 last;

        // The extra point is b + (b − a), the second-to-last point mirrored through the last, so
        // that the final segment can reach b. It stays in controldata and curvedata is never
        // cleared here, so a second Build without Clear appends more.
        last.x = b.x + (b.x - a.x);
        last.y = b.y + (b.y - a.y);
        last.z = b.z + (b.z - a.z);
        controldata.Add(last);

        float t, t2, t3;
        Vector3 v;
        int loopcnt;

        // n pushed points give n−2 segments of step samples each. For example, 3 points with step
        // 4 give 4 samples at t 0.25 to 1 from the second point to the third, so the first pushed
        // point is never emitted.
        loopcnt = controldata.Count - 3;   // P의 갯수만큼 처리. P3
        for (int i0 = 0; i0 < loopcnt; ++i0)
        {
            for (int i1 = 1; i1 <= step; ++i1) // step/ 4.이면 25%, 50%, 75%, 100%를 위치 계산   // step = 근사점의 갯수
            {
                t = (float)i1 / step;
                t2 = t * t;
                t3 = t2 * t;
                v.x = CalcSpline(t, t2, t3, controldata[i0+0].x, controldata[i0+1].x, controldata[i0+2].x, controldata[i0+3].x);
                v.y = CalcSpline(t, t2, t3, controldata[i0+0].y, controldata[i0+1].y, controldata[i0+2].y, controldata[i0+3].y);
                v.z = CalcSpline(t, t2, t3, controldata[i0+0].z, controldata[i0+1].z, controldata[i0+2].z, controldata[i0+3].z);
                curvedata.Add(v);  // 계산된 지점 데이터 저장
            }
        }
        return true;
    }

}
