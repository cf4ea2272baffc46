/*
 * Shows the frame rate of the latest frame on a Text component on the same object and, while
 * counting is switched on, tallies each frame into one of six frame-rate bands. Start fills all
 * six bands with zero, which GetFPSCounts and SetFPSCount need before they run. bStartCal turns
 * counting on or off, and CalFPSType sums the bands and takes the share of frames below 40.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
public class FPSCounter : MonoBehaviour {

	private short[] asCounts_ = null;
	public static bool bShowFPS = true;
	private Text FPSLabel;
	private float lastT;
	private float lastN;

	private float count;

	/// <summary>
	/// Keys 0 to 5 of eFPSRate, one count per band.
	/// </summary>
	private Dictionary<eFPSRate, short> dicFPSCount = new Dictionary<eFPSRate, short>();

	public short[] GetFPSCounts
	{
		get
		{
			// The array is made on the first read and refilled with the latest counts on each read.
			// Start must have filled the dictionary before this read.
			if (asCounts_ == null)
			{
				asCounts_ = new short[6];
			}
			for (int idx = 0; idx <= 5; idx++)
			{
				asCounts_[idx] = dicFPSCount[(eFPSRate)idx];
			}
			return asCounts_;
		}
	}

	int frames;

	// Use this for initialization
	void Start () 
	{
		for (int idx = 0; idx <= 5; idx++)
		{
			dicFPSCount.Add((eFPSRate)idx, 0);
		}
		FPSLabel = this.transform.GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
		// Without a Text on this object, nothing is timed or counted.
		if (this.FPSLabel == null)
			return;

		// lastN holds the previous frame's time stamp, so lastT is this frame's length in seconds;
		// on the first frame lastN is 0, so lastT is the whole time since startup.
		lastT = Time.realtimeSinceStartup - lastN;
		lastN = Time.realtimeSinceStartup;
		count += 1/lastT;
		frames++;

		if(bCal_)
		{
			SetFPSCount(1 / lastT);
		}

		// count and frames are cleared every frame, so this is just 1/lastT: a 20 ms frame shows
		// as 50.00.
		float fpsRate = count/frames;
		FPSLabel.text = fpsRate.ToString("f2");
		count=0;
		frames = 0;
	}

	/// <summary>
	/// 狀態別 新增一筆
	/// </summary>
	/// <param name="fFPS">F ps.</param>
	private void SetFPSCount(float fFPS)
	{
		// Bands are half-open; for example 1/0.025 = 40 lands in e40_50, and exactly 60 lands in
		// eMoreThan60.
		if (fFPS < 24)
		{
			dicFPSCount[eFPSRate.eLessThan24] += 1;
		}
		else if (fFPS >= 24 && fFPS < 30)
		{
			dicFPSCount[eFPSRate.e24_30] += 1;
		}
		else if (fFPS >= 30 && fFPS < 40)
		{
			dicFPSCount[eFPSRate.e30_40] += 1;
		}
		else if (fFPS >= 40 && fFPS < 50)
		{
			dicFPSCount[eFPSRate.e40_50] += 1;
		}
		else if (fFPS >= 50 && fFPS < 60)
		{
			dicFPSCount[eFPSRate.e50_60] += 1;
		}
		else
		{
			dicFPSCount[eFPSRate.eMoreThan60] += 1;
		}
	}

	private bool bCal_ = false;
	public bool bStartCal
	{
		set
		{
			bCal_ = value;
		}
	}

	private short sSongID_ =  0;

	public short sSongID
	{
		get
		{
			return sSongID_;
		}
		set
		{
			sSongID_ = value;
		}
	}

	/// <summary>
	/// 結束。各區間總結報表
	/// </summary>
	public void CalFPSType()
	{
		int iCount = dicFPSCount[eFPSRate.eLessThan24] + dicFPSCount[eFPSRate.e24_30] + dicFPSCount[eFPSRate.e30_40] 
			+ dicFPSCount[eFPSRate.e40_50] + dicFPSCount[eFPSRate.e50_60] + dicFPSCount[eFPSRate.eMoreThan60];

		//利用 < 40 FPS的占比當作判斷
		int iLess30 = dicFPSCount[eFPSRate.eLessThan24] + dicFPSCount[eFPSRate.e24_30] + dicFPSCount[eFPSRate.e30_40];
		// With 3 of 100 samples below 40, fRate is 0.03.
		float fRate = (float)iLess30 / (float)iCount;
		if (fRate >= 0.05f)
		{
		}
		else if (fRate >= 0.01f)
		{
		}
	}

}
