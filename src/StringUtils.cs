/*
 * Static helpers that turn numbers, prices and time spans into display strings. Integers get
 * space-separated thousands groups, floating values use .NET numeric format strings, and time
 * spans become colon-separated fields with two-digit padding.
 */
using UnityEngine;
using System.Text;
using System;

public class StringUtils
{
    public static string GetFormatedInt(int value)
    {
        StringBuilder sb = new StringBuilder(value.ToString());
        int n = 0;
        // Walks from the last digit leftwards and inserts a space before every third digit that
        // isn't the first: 1234567 becomes 1 234 567.
        for (int i = sb.Length - 1; i >= 0; i--)
        {
            n++;
            if (n == 3 && i > 0)
            {
                n = 0;
                sb.Insert(i, ' ');
            }
        }
        return sb.ToString();
    }

    public static string GetFormatedLong(long value)
    {
        // Same grouping as GetFormatedInt, applied to long values.
        StringBuilder sb = new StringBuilder(value.ToString());
        int n = 0;
        for (int i = sb.Length - 1; i >= 0; i--)
        {
            n++;
            if (n == 3 && i > 0)
            {
                n = 0;
                sb.Insert(i, ' ');
            }
        }
        return sb.ToString();
    }

    public static string GetFormatetFloat(float value)
    {
        // N1 gives one decimal place with the current culture's group and decimal separators; the
        // zero alignment adds no padding.
        return String.Format("{0,0:N1}", value);
    }
    
    public static string GetFormatedDouble(double value)
    {
        return String.Format("{0,0:N2}", value);
    }
    
    public static string GetFormatetPrice(float price, string currency)
    {
        if (currency == "USD")
        {
            currency = "$";
        }
        else
        {
            // Only USD gets a symbol; other codes are followed by a space, so ("EUR", 4.5f) gives
            // EUR 4.50 under a culture using those separators.
            currency = currency + " ";
        }
 
        return String.Format("{0}{1,0:N2}", currency, price);
    }
    
    public static string GetFormatedTimeSpan(TimeSpan span)
    {
        // Hours come from TotalHours, so they are not capped at 24; minutes and seconds are the
        // within-hour components.
        int h = (int)span.TotalHours;
        int m = span.Minutes;
        int s = span.Seconds;
        
        string all = string.Empty;
        bool noOutput = true;
        if(h > 0)
        {
            string _h = h.ToString();
            if(_h.Length == 1)
                _h = "0" + _h;
            all += _h;
            noOutput = false;
        }
        // Leading zero fields are dropped: 0h 5m 3s gives 05:03, 1h 0m 0s gives 01:00:00, and a
        // zero span gives an empty string.
        if(!noOutput || m > 0)
        {
            string _m = m.ToString();
            if(_m.Length == 1)
                _m = "0" + _m;
            if(!noOutput)
                all += ":";
            all += _m;
            noOutput = false;
        }
        if(!noOutput || s > 0)
        {
            string _s = s.ToString();
            if(_s.Length == 1)
                _s = "0" + _s;
            if(!noOutput)
                all += ":";
            all += _s;
        }
        
        return all;
    }
    
    public static string GetFullFormatedTimeSpan(TimeSpan span)
    {
        int h = (int)span.TotalHours;
        int m = span.Minutes;
        int s = span.Seconds;
        
        string hourStr = h.ToString();
        string minStr = m.ToString();
        string secStr = s.ToString();
        
        if(hourStr.Length == 1) hourStr = "0" + hourStr;
        if(minStr.Length == 1) minStr = "0" + minStr;
        if(secStr.Length == 1) secStr = "0" + secStr;
        
        // Always shows all three fields; a span of 26 h 4 m gives 26:04:00.
        return hourStr + ":" + minStr + ":" + secStr;
    }
    
    public static string GetFullFormatedTimeSpanWithDays(TimeSpan span)
    {
        // Spans under one whole day fall back to the hh:mm:ss form.
        if((int)span.TotalDays == 0)
            return GetFullFormatedTimeSpan(span);
        
        int d = (int)span.TotalDays;
        int h = (int)span.Hours;
        int m = span.Minutes;
        int s = span.Seconds;
        
        string dayStr = d.ToString();
        string hourStr = h.ToString();
        string minStr = m.ToString();
        string secStr = s.ToString();
        
        if(hourStr.Length == 1) hourStr = "0" + hourStr;
        if(minStr.Length == 1) minStr = "0" + minStr;
        if(secStr.Length == 1) secStr = "0" + secStr;
        
        // Days are not padded: 1 day 2 h gives 1:02:00:00.
        return dayStr + ":" + hourStr + ":" + minStr + ":" + secStr;
    }
}
