/*
 * Formats a value's string form as a date. An empty string, DBNull included, gives "". Anything
 * else goes through DateTime.Parse with the current culture, which throws on unparseable text, and
 * a null argument throws before any check. FormatDt and FormatShortDt give the same yyyy-MM-dd
 * output.
 */
using System;

public class DtHelper
{




    

    public static string FormatDt(Object dt)
    {
        string date = dt.ToString();

        if (date == "") return "";
        else
            return DateTime.Parse(date).ToString("yyyy-MM-dd");


    }

    public static string FormatDate(Object dt)
    {
        string date = dt.ToString();

        if (date == "") return "";
        else
            return DateTime.Parse(date).ToString("yyyy-MM-dd HH:mm");

    }
    public static string FormatShortDt(Object dt)
    {
        string date = dt.ToString();

        if (date == "") return "";
        else
            return DateTime.Parse(date).ToString("yyyy-MM-dd");

    }

    public static string FormatDateNoYear(Object dt)
    {
        string date = dt.ToString();

        if (date == "") return "";
        else
            return DateTime.Parse(date).ToString("MM-dd");

    }

	public DtHelper()
	{
	}
}
