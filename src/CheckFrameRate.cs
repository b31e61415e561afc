/*
 * Measures frame rate over 0.5-second windows and folds some of the samples into a running
 * average. Twenty seconds after Start it stores a graphics tier under "advanced0", shows a toast,
 * and four seconds later destroys its own object.
 */
using UnityEngine;
using System.Collections;
using System;

public class CheckFrameRate : MonoBehaviour {

    public float m_refreshTime = 0.5f;

    int m_frameCounter;
    float m_timeCounter;
    public float m_lastFramerate;
	public float m_Average=30f;
	int average_count=1;
    void Start()
    {

        StartCoroutine(changeSetting());
    }


    void Update()
    {
        if (m_timeCounter < m_refreshTime)
        {
            m_timeCounter += Time.deltaTime;
            m_frameCounter++;
        }
        else
        {
            m_lastFramerate = m_frameCounter / m_timeCounter;

            m_frameCounter = 0;
            m_timeCounter = 0.0f;
			// Range with int bounds returns 0 to 99, so 59 of the 100 values pass and about 59% of
			// samples count.
			if (UnityEngine.Random.Range (0, 100) > 40)
				calculateAverage (m_lastFramerate);
        }
    }
	public void calculateAverage(float val)
	{
		// An incremental mean weighted by sample count. Example: an average of 30 with a count of
		// 1 and a sample of 50 gives (30 + 50) / 2 = 40, and the count becomes 2.
		m_Average=(m_Average*average_count+val)/(average_count+1);
		average_count++;
	}
    IEnumerator changeSetting()
    {
        yield return new WaitForSeconds(20);

		// Above 43 selects tier 2, below 30 tier 0, and anything in between tier 1.
		if (m_Average>43f)
		{
			PlayerPrefs.SetInt("advanced0",2);
			AndroidToast.ShowToastNotification("Graphics set to High");
		}
		else if (m_Average<30f)
		{
			PlayerPrefs.SetInt("advanced0",0);
			AndroidToast.ShowToastNotification("Graphics set to Low");
		}
		else
		{
			PlayerPrefs.SetInt("advanced0",1);
			AndroidToast.ShowToastNotification("Graphics set to Medium");
		}

		yield return new WaitForSeconds (4);
		Destroy (this.gameObject);
    }
}
