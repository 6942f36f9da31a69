/*
 * Rebuilds a row of indicator points under this transform and highlights one of them.
 * InitLoopPoints must run before SetPointFocused, because SetPointFocused works only on the Points
 * list that InitLoopPoints fills.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoopPoints : MonoBehaviour
{
    //控制小红点个数是此脚本的功能
    private List<GameObject> Points = new List<GameObject>();

    public void InitLoopPoints(int Num)
    {
        //先删除全部子节点
        foreach (Transform child in this.transform)
        {
            if (child != null)
            {
                // Destroy takes effect at the end of the frame, so the old children still exist
                // while the new ones are added.
                GameObject.Destroy(child.gameObject);
            }
        }
        Points.Clear();

        //然后重新创建子节点
        RectTransform LoopPointRect = this.transform.GetComponent<RectTransform>();

        GameObject Point = Resources.Load("Prefabs/Activity/Point") as GameObject;
        for (int index = 0; index < Num; index++)
        {
            GameObject point = GameObject.Instantiate<GameObject>(Point) as GameObject;
            point.transform.SetParent(this.transform);
            point.transform.localEulerAngles = Vector3.zero;
            point.transform.localScale = Vector3.one;
            point.SetActive(true);

            RectTransform rt1 = point.transform.GetComponent<RectTransform>();
            // Points run leftwards from 10 units left of the container, 15 apart. With three
            // points, index 0 sits at x-10 and index 2 at x-40.
            rt1.position = new Vector3(LoopPointRect.position.x - 10f - index * 15f, LoopPointRect.position.y, LoopPointRect.position.z);

            Points.Add(point);
        }
    }

    public void SetPointFocused(int index)
    {
        // The index is mirrored, so focusing index 0 of three points highlights Points[2], the
        // leftmost one. An index outside the range highlights no point.
        int PointIndex = Points.Count - 1 - index;
        for (int i = 0; i < Points.Count; i++)
        {
            if (i == PointIndex)
            {
                // Each point prefab needs children named Normal and Choiced.
                Points[i].transform.FindChild("Normal").gameObject.SetActive(false);
                Points[i].transform.FindChild("Choiced").gameObject.SetActive(true);
            }
            else
            {
                Points[i].transform.FindChild("Normal").gameObject.SetActive(true);
                Points[i].transform.FindChild("Choiced").gameObject.SetActive(false);
            }
        }
    }
}
