/*
 * In play mode, waits delay seconds (skipped when 0), then flips the sequence between children 0
 * and 1 every colorSwitchRate seconds before running the base update.
 */
using UnityEngine;
using EduUtils.Visual;
public class LaserActivity : ObjectSequence {

    public float colorSwitchRate;

    public float delay = 0;
    private float c_time = 0;

    private bool doDelay = true;

	// Update is called once per frame
	void Update () {
        if (Application.isPlaying)
        {
            c_time += Time.deltaTime;
            // c_time is not reset when the delay ends: with delay 2 and rate 1, the first switch
            // comes on the next frame.
            if (doDelay && delay != 0)
            {
                if (c_time >= delay)
                {
                    doDelay = false;
                }
            }
            else if (c_time >= colorSwitchRate)
            {
                ChangeColor();
                c_time = 0;
            }
        }
        base.Update();
    }

    void ChangeColor()
    {
        setCurrentChildIndex(CurrentChildIndex == 0 ? 1 : 0);
    }


}
