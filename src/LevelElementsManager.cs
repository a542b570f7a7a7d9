/*
 * Counts bread-tagged objects under this object, passes the level's right edge to the camera, and
 * switches the castle door between its open and closed children.
 */
using EduUtils.Visual;
using UnityEngine;

public class LevelElementsManager : MonoBehaviour
{
    public ObjectSequence CastleDoor;
    public FollowerCam cam;
    public Transform[] ResetPoints;
    [ReadOnly]
    public int breadsCount = 0;
    public GameObject[] Breads;
    public float levelMax_X;

    public void GetIndex()
    {
        // GetComponentsInChildren also returns this object's own Transform. breadsCount is never
        // reset, so each call adds to the previous count.
        Transform[] tr = gameObject.GetComponentsInChildren<Transform>();
        for (int i = 0; i < tr.Length; i++)
        {
            if (tr[i].gameObject.tag == "bread")
            {
                breadsCount++;
            }
        }
        cam.maxX = levelMax_X;
    }

    public void OpenDoor(bool open)
    {
        // Open shows child 0 and closed shows child 1.
        CastleDoor.setCurrentChildIndex(open ? 0 : 1);
    }
}
