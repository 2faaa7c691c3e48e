/*
 * Formats numbers, durations, clock times and hex color text for display through one shared static
 * StringBuilder. Each method that uses it sets Length to 0 first and returns a new string, so the
 * builder's contents last only until the next call.
 */
using UnityEngine;
using System;
using System.Text;

static class STRING
{
    public static System.Text.StringBuilder Builder = new System.Text.StringBuilder();

    public static string ToProfitNumberString(int number)
    {
        string s = ToNumberString(number);
        // Only positive values gain a plus, so 1500 gives "+1,500", while 0 and negatives keep
        // ToNumberString's text.
        if (number > 0) s = "+" + s;
        return s;
    }
    
    public static string ToNumberString(uint number)
    {
        // Invariant culture fixes the group separator, so 1234567 gives "1,234,567".
        return number.ToString("#,0", System.Globalization.CultureInfo.InvariantCulture);
    }

    public static string ToNumberString(int number)
    {
        Builder.Length = 0;
        int num = Mathf.Abs(number);
        // Appending the absolute value only serves to count its digits; 0 counts as one digit and
        // prints "0".
        Builder.Append(num);
        
        int digit_count = Builder.Length;
        Builder.Length = 0;
        int digit_index = 0;
        while(true){
            if(digit_index >= digit_count) break;
            // Digits come off the right and are inserted at the front, with a comma before each
            // third digit after the first, so 1234567 builds "567", then ",567", and ends as
            // "1,234,567".
            int digit = num % 10;
            num = num / 10;
            if( ((digit_index % 3) == 0 && digit_index > 0) ){
                Builder.Insert(0, ",");   // for comma
            }
            Builder.Insert(0, digit);
            ++digit_index;
        }

        if(number < 0) Builder.Insert(0, "-");

        return Builder.ToString();
    }

    public static string ToTime(float totalSeconds)
    {
        // Minutes are not capped at 60, so 125.7 gives "02 : 05" and 3700 gives "61 : 40".
        int min = Mathf.FloorToInt(totalSeconds/60);
        int sec = Mathf.FloorToInt(totalSeconds - min*60);

        Builder.Length = 0;

        if(min < 10) Builder.Append("0");
        Builder.Append(min);
        Builder.Append(" : ");
        if(sec < 10) Builder.Append("0");
        Builder.Append(sec);
        
        return Builder.ToString();
    }

    public static string ToLeftTimeClock(float totalSeconds)
    {
        totalSeconds = Mathf.Max(totalSeconds, 0.0f);
        
        // Each unit is floored and subtracted before the next smaller one is taken, so 3725 s
        // becomes 0 d, 1 h, 2 min, 5 s and shows as "01:02:05"; 90000 s shows only "1 day(s)".
        int day = Mathf.FloorToInt(totalSeconds/(24*60*60));
        totalSeconds -= day*(24*60*60);
        int hour = Mathf.FloorToInt(totalSeconds/(60*60));
        totalSeconds -= hour*(60*60);
        int min = Mathf.FloorToInt(totalSeconds/60);
        totalSeconds -= min*60;
        int sec = Mathf.FloorToInt(totalSeconds);

        Builder.Length = 0;

        if(day > 0){
            Builder.Append(day);
            Builder.Append(" day(s)");

        } else{            
            if(hour < 10) Builder.Append("0");
            Builder.Append(hour);
            Builder.Append(":");
            if(min < 10) Builder.Append("0");
            Builder.Append(min);
            Builder.Append(":");
            if(sec < 10) Builder.Append("0");
            Builder.Append(sec);
        }
        
        return Builder.ToString();
    }

    public static string ToLeftTimeSeconds(float totalSeconds)
    {
        totalSeconds = Mathf.Max(totalSeconds, 0.0f);
        int sec = Mathf.FloorToInt(totalSeconds);

        Builder.Length = 0;
        if(sec < 10) Builder.Append("0");
        Builder.Append(sec);

        return Builder.ToString();
    }

    public static string ToCompleteTime(DateTime dateTime)
    {
        int hour = dateTime.Hour;
        int min = dateTime.Minute;

        Builder.Length = 0;
        if(hour < 10) Builder.Append("0");
        Builder.Append(hour);
        Builder.Append(":");
        if(min < 10) Builder.Append("0");
        Builder.Append(min);

        // Only the day of month is compared with the local clock, so a date in another month that
        // has today's day number gets no " (M.D)" suffix.
        if(DateTime.Now.Day != dateTime.Day){
            Builder.Append(" ");
            Builder.Append("(");
            Builder.Append(dateTime.Month);
            Builder.Append(".");        
            Builder.Append(dateTime.Day);
            Builder.Append(")");
        }

        return Builder.ToString();
    }

    public static string ToTimeSimply(float totalSeconds)
    {
        int hour = Mathf.FloorToInt(totalSeconds/3600);
        // min is the total number of minutes and only picks the unit and derives sec; the largest
        // non-zero unit is shown alone, so 3700 gives "1h", 125 gives "2m" and 45 gives "45s".
        int min = Mathf.FloorToInt(totalSeconds/60);
        int sec = Mathf.FloorToInt(totalSeconds - min*60);

        Builder.Length = 0;

        if(hour > 0){
            Builder.Append(hour);
            Builder.Append("h");
        } else if(min > 0){
            Builder.Append(min);
            Builder.Append("m");
        } else {
            Builder.Append(sec);
            Builder.Append("s");
        }

        return Builder.ToString();
    }

    /// <summary>
    /// Reads the first six characters as RRGGBB hex pairs and fixes alpha at 1, so "FF8000" gives r
    /// 1, g 128/255, b 0. Shorter text throws IndexOutOfRangeException, and a non-hex pair, such as
    /// one starting with '#', makes int.Parse throw FormatException.
    /// </summary>
    public static Color ToColor(string totalColorText)
    {
        Color color = new Color();
        color.a = 1;

	    for (int i = 0; i < 3; i++)
	    {
            Builder.Length = 0;
            Builder.Append(totalColorText[i*2]);
            Builder.Append(totalColorText[i*2+1]);
            
            int color_code = int.Parse(Builder.ToString(), System.Globalization.NumberStyles.AllowHexSpecifier);
            
            if(i == 0) color.r = color_code / 255.0f;
            if(i == 1) color.g = color_code / 255.0f;
            if(i == 2) color.b = color_code / 255.0f;
	    }

        return color;
    }

}
