/*
 * Mutable month-and-year value built from a DateTime, a "yyyyMM" string or two ints, and written
 * back as "MM/yyyy" or "yyyyMM" text. Ordering rests on the private asInt key, and BuildList
 * produces the inclusive run of months between two dates by cloning and advancing one instance at
 * a time.
 */
using System;
using System.Collections.Generic;

namespace Infra.TypeExtension
{
  public class MyMonthAndYear
  {
    private int month;
    private int year;

    public int Month
    {
      get { return month; }
      set { month = value; }
    }

    public int Year
    {
      get { return year; }
      set { year = value; }
    }

    public string Caption
    {
      get 
      {
        // Month 3 of year 2024 shows as "03/2024".
        return string.Format("{0}/{1}", MyInteger.Formatted(Month, "00"), MyInteger.Formatted(Year, "0000"));
      } 
    }

    public MyMonthAndYear Clone()
    {
      return new MyMonthAndYear(this.Month, this.Year);
    }

    public MyMonthAndYear(DateTime date)
    {
      this.month = date.Month;
      this.year = date.Year;
    }
    public MyMonthAndYear(string yyyymm)
    {
      // "202403" gives year 2024 and month 3; a string shorter than six characters makes Substring
      // throw.
      this.year = Convert.ToInt32(yyyymm.Substring(0,4));
      this.month = Convert.ToInt32(yyyymm.Substring(4, 2));
    }
    public MyMonthAndYear(int month, int year)
    {
      this.month = month;
      this.year = year;
    }

    public bool Equals(MyMonthAndYear value)
    {
      return this.Year == value.Year && this.month == value.month;
    }

    public bool IsBefore(MyMonthAndYear other)
    {
      return this.asInt() < other.asInt();
    }

    public void AddMonths(int months)
    {
      // Going through a DateTime carries the year, so month 12 plus one becomes month 1 of the
      // next year; a month outside 1 to 12 makes the DateTime constructor throw.
      DateTime dt = new DateTime(Year, Month, 1);

      dt = dt.AddMonths(months);

      this.Year = dt.Year;
      this.Month = dt.Month;
    }

    public string ToString()
    {
      return MyInteger.Formatted(this.Year, "0000") + MyInteger.Formatted(this.Month, "00");
    }

    public static List<MyMonthAndYear> BuildList(DateTime startDate, DateTime endDate)
    {
      List<MyMonthAndYear> result = new List<MyMonthAndYear>();

      MyMonthAndYear ds = new MyMonthAndYear(startDate);
      MyMonthAndYear de = new MyMonthAndYear(endDate);

      // Both ends are inclusive and the day of month is ignored; an end month before the start
      // month gives an empty list.
      while (ds.asInt() <= de.asInt())
      {
        result.Add(ds);

        // AddMonths mutates in place, so the instance just added is cloned first to keep each list
        // entry distinct.
        ds = ds.Clone();

        ds.AddMonths(+1);
      }

      return result;
    }

    private int asInt()
    {
      string y = Convert.ToString(this.year);
      string m = MyInteger.Formatted(this.month, "00");
      // Year digits followed by a two-digit month, so 2024 and 3 give 202403, which orders above
      // 202312.
      string yyyymm = y + m;
      return Convert.ToInt32(yyyymm);
    }
  }
}
