/*
 * Sweeps a searchlight's X rotation back and forth between 270 and 340 degrees, turning around at
 * each end.
 */
using UnityEngine;

public class SearcLightLeft : MonoBehaviour
{
    public int speed;
    private Vector3 curPos;
    private Vector3 toPos;
    private bool goRight = true;

    void Start ()
    {
        curPos = new Vector3(270, 270, 0);
        transform.eulerAngles = curPos;
    }
   
    void Update ()
    {
        if (goRight)
        {
            if (curPos.x < 340)
            {
                toPos = new Vector3(curPos.x + speed, curPos.y, curPos.z);
                // Lerping toward a point speed degrees ahead by deltaTime moves speed degrees per
                // second. With speed 20, the 70-degree arc takes 3.5 seconds.
                curPos = Vector3.Lerp(curPos, toPos, Time.deltaTime);
                transform.eulerAngles = curPos;
            }
            else
            {
                goRight = false;
            }
        }
        else
        {
            if (curPos.x > 270)
            {
                toPos = new Vector3(curPos.x - speed, curPos.y, curPos.z);
                curPos = Vector3.Lerp(curPos, toPos, Time.deltaTime);
                transform.eulerAngles = curPos;
            }
            else
            {
                goRight = true;
            }
        }        
    }
}
