using System;
using UnityEngine;
using UnityEngine.UI;

// this script handles the date and time
public class GetTimeDateMonthDay : MonoBehaviour
{
    public Text timeText;
    
    // this update function updates the time text with each frame
    void Update()
    {
        // Day abbreviation, 12-hour time and AM/PM in the device culture, e.g. "Mon 3:07 PM".
        string time = DateTime.Now.ToString("ddd h:mm tt");
        timeText.text = time;
    }
}
