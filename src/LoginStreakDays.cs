/*
 * Wraps the array of login streak days read from XML. It looks up a day by number, finds the
 * highest day number, and searches forward for the next day flagged as a possible short-term goal.
 */
using System;
using System.Xml.Serialization;

[Serializable()]
[XmlTypeAttribute("LoginStreakDays")]
public class LoginStreakDays : Serializable<LoginStreakDays>
{
    [XmlElementAttribute("LoginStreakDay")]
    public LoginStreakDay[] Items;
    
    public LoginStreakDay GetByDay(int iDay)
    {
        foreach(LoginStreakDay item in Items)
        {
            if (item.Day == iDay)
            {
                return item;
            }
        }
        
        // Returns null when no item has that day; if two items share a day number, the first in
        // array order is returned.
        return null;
    }
    
    public int FinalDay()
    {
        // Starts at -1, so an empty Items array gives -1.
        int iReturn = -1;   
        foreach(LoginStreakDay item in Items)
        {
            if (item.Day > iReturn)
            {
                iReturn = item.Day;     
            }
        }
        return iReturn;
    }
    
    public LoginStreakDay GetNextPossibleShortTermGoalAfterDay(int iDay)
    {
        int iFinalDay = FinalDay(); 
        // For example, iDay 3 with a final day of 7 checks days 4 to 7 in order; missing day
        // numbers return null from GetByDay and are skipped.
        for(int i = iDay + 1;i <= iFinalDay;i++)
        {
            LoginStreakDay day = GetByDay(i);
            if (day != null && day.PossibleShortTermGoal)
            {
                return day;
            }
        }
        return null;
    }
}
