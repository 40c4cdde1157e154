/*
 * Extension helpers for DateTime: a Portuguese long-date string built from a fixed month-name
 * table, weekend checks, relabelling of the Kind as UTC, and stepping to the nearest weekday
 * forwards or backwards. The weekday tests compare DayOfWeek directly and share no state.
 */
using System;

namespace Infra.TypeExtension
{
  public static class DateTimeExtension
  {
    /// <summary>
    /// Indexed by Month - 1, so position 0 holds the name for month 1.
    /// </summary>
    private static readonly string[] MesPorExtenso = new string[]{
      "Janeiro","Fevereiro","Março","Abril",
      "Maio","Junho","Julho","Agosto",
      "Setembro","Outubro","Novembro","Dezembro"
    };

    public static string ToStringWithMonthName(this DateTime value)
    {
      // Day 5 of month 3 gives "5 de Março de" followed by the year, with no zero padding on the
      // day.
      return string.Format("{0} de {1} de {2}",
        value.Day,
        MesPorExtenso[value.Month - 1],
        value.Year);
    }
    public static bool IsSabado(this DateTime value)
    {
      return value.DayOfWeek == DayOfWeek.Saturday;
    }
    public static bool IsDomingo(this DateTime value)
    {
      return value.DayOfWeek == DayOfWeek.Sunday;
    }
    public static bool IsSabadoOuDomingo(this DateTime value)
    {
      return IsSabado(value) || IsDomingo(value);
    }

    public static DateTime ToUtc(this DateTime value)
    {
      // Only the Kind flag changes; the clock value is kept as is, not converted from local time.
      return DateTime.SpecifyKind(value, DateTimeKind.Utc);
    }

    public static DateTime? ToUtc(this DateTime? value)
    {
      if (value == null) return null;
      return DateTime.SpecifyKind((DateTime) value, DateTimeKind.Utc);
    }

    public static DateTime ProximoDiaUtil(this DateTime value)
    {
      DateTime result = value;
      // Saturday moves two days to Monday and Sunday one; a weekday is returned unchanged, time of
      // day included.
      while (result.DayOfWeek == DayOfWeek.Saturday || result.DayOfWeek == DayOfWeek.Sunday)
      {
        result = result.AddDays(1);
      }

      return result;
    }

    public static DateTime DiaUtilAnterior(this DateTime value)
    {
      DateTime result = value;
      // Walks backwards, so both Saturday and Sunday end on the preceding Friday.
      while (result.DayOfWeek == DayOfWeek.Saturday || result.DayOfWeek == DayOfWeek.Sunday)
      {
        result = result.AddDays(-1);
      }

      return result;
    }    
    
  }
}
