/*
 * Places num points evenly on a circle of radius l in the x-y plane, with angle 0 at the top, then
 * shuffles them by moving a random element from the unshuffled front to the end. A repeat call
 * with the same num skips rebuilding, so only the order changes and the earlier radius stays.
 */
using System.Collections.Generic;
using UnityEngine;

public class LetterPosition {
    private int vnum;
    public List<Vector3> position = new List<Vector3>();

    public void InitPosition(int num, float l)
    {
        if (vnum == num)
        {
            suiji();
            return;
        }
        vnum = num;
        if (position.Count!=0)
        {
            position.Clear();
        }

        float start = 0;
        float jiange = (float)System.Math.PI * 2 / num;
        // With num 2 this turns the pair from top and bottom into left and right.
        if (num % 2 == 0)//偶数要特殊处理
        {
            start = (float)-System.Math.PI/2;
        }
        Vector3 v = Vector3.zero;
        for (int i=0;i<num;i++)
        {
            float angle = start + jiange * i;
            float xx = Mathf.Sin(angle) * l;
            float yy = Mathf.Cos(angle) * l;
            v.x = xx;
            v.y = yy;

            position.Add(v);
        }

        suiji();
    }

    public void suiji()
    {
        for (int n=vnum;n>0;n--)
        {
            int num = Random.Range(0, n);
            Vector2 vec =position[num];
            position.RemoveAt(num);
            position.Add(vec);
        }
    }
}
