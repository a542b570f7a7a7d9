/*
 * Returns a fixed list of waypoints for the walking character for a chosen sign index. Indices 0
 * to 3 each have their own path, and any other index leaves the result null.
 */
using UnityEngine;

public class BurationPathMove : MonoBehaviour {

    public Vector3[] SelectPath(int index)
    {
        Vector3[] path = null;
        // Paths 0 and 1 start from one shared point, and paths 2 and 3 from another.
        if (index == 0)
        {
            path = new Vector3[] { new Vector3(0.8512377f, -0.02019304f, 0f), new Vector3(1.965412f, 3.863943f, 0f), new Vector3(3.915217f, 3.848468f, 0f), new Vector3(5.663852f, 3.600874f, 0f) };
        }
        if (index == 1)
        {
            path = new Vector3[] { new Vector3(0.8512377f, -0.02019304f, 0f), new Vector3(1.804259f, 1.448413f, 0f), new Vector3(6.096637f, 1.448413f, 0f) };
        }
        if (index == 2)
        {
            path = new Vector3[] { new Vector3(0.5691091f, 0.02011079f, 0f), new Vector3(1.925171f, -1.151196f, 0f), new Vector3(6.600439f, -1.171348f, 0f)};
        }
        if (index == 3)
        {
            path = new Vector3[] { new Vector3(0.5691091f, 0.02011079f, 0f), new Vector3(2.046083f, -3.952326f, 0f), new Vector3(6.721351f, -4.09339f, 0f) };
        }

        return path;
    }

}
