/*
 * Compares two date strings and writes a Chinese message saying whether the first is later than,
 * equal to or earlier than the second.
 */
using System;
using UnityEngine;

public class Time_Size : MonoBehaviour {
    public string msg;
	// Use this for initialization
	void Start () {
        DateTime dt = System.DateTime.Now;
        dt = dt.ToLocalTime();
    }
    /// <summary>
    /// The ref parameter msg hides the field of the same name, so only the caller's variable is
    /// written. Convert.ToDateTime parses with the current culture and throws FormatException on
    /// text it cannot read. DateTime.Compare returns a positive, zero or negative result, and
    /// exactly one branch matches it.
    /// </summary>
    public  void CompanyDate(string dateStr1, string dateStr2,ref string msg)
    {

        DateTime dt1 = System.Convert.ToDateTime(dateStr1);
        DateTime dt2 = System.Convert.ToDateTime(dateStr2);
        int result = System.DateTime.Compare(dt1, dt2);

        if (result > 0)
        {
            msg = "t1:(" + dateStr1 + ")大于t2(" + dateStr2 + ")";
        }
        else if (result == 0)
        {
            msg = "t1:(" + dateStr1 + ")等于t2(" + dateStr2 + ")";
        }
        else if (result < 0)
        {
            msg = "t1:(" + dateStr1 + ")小于t2(" + dateStr2 + ")";
        }
    }
    // Update is called once per frame
    void Update () {
		
	}
}
