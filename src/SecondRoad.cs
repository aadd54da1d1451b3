/*
 * Every 2 seconds, after a 2 s delay, it adds one SecondRoad prefab copy under this object, 700
 * units ahead of the camera at Y 180 with its collider off, until there are five. From then on,
 * each tick moves the first copy that trails the camera by at least 960 units back to 700 ahead,
 * one copy per tick.
 */
using UnityEngine;
using System.Collections.Generic;

public class SecondRoad : MonoBehaviour {

    void Start()
    {
        InvokeRepeating("CreateSecondRoad", 2, 2);
    }

    private List<GameObject> SRoad = new List<GameObject>();

    void CreateSecondRoad()
    {
        if (SRoad.Count != 5)
        {
            GameObject go = getGameObj("PreFab/road/SecondRoad", this.gameObject);
            go.transform.GetComponent<BoxCollider>().enabled = false;
            SRoad.Add(go);
        }
        else
        {
            foreach (GameObject o in SRoad)
            {
                if (Camera.main.transform.localPosition.x - o.transform.localPosition.x >= 960)
                {
                    o.transform.localPosition = new Vector3(700f + Camera.main.transform.localPosition.x, 180f, 0f);
                    break;
                }
            }
        }

    }

    GameObject getGameObj(string path, GameObject parentObj)
    {
        GameObject go = Instantiate(Resources.Load(path)) as GameObject;
        go.transform.parent = parentObj.transform;
        go.transform.localScale = new Vector3(192, 64, 100);
        go.transform.localPosition = new Vector3(700f + Camera.main.transform.localPosition.x, 180f, 0f);
        return go;
    }
}
