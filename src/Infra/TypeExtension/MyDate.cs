/*
 * Date helpers in three groups. Parsing reads day-first pt-BR text and falls back to MinValue,
 * null or an empty string instead of throwing. Calendar arithmetic gives month ends, differences
 * in days and months, and due dates. Working-day and half-month adjustments treat only Saturday
 * and Sunday as non-working. The Format/Parse pairs strip slashes and pass the digits with the
 * mask ##/##/#### to StringExtension.Format before parsing. The working-day, week and half-month
 * helpers are instance members, and AdicionaDiasUteis and DiaUtil build on IsDiaUtil.
 */
using System;
using System.Globalization;
using Infra.TypeExtension;

namespace Infra.TypeExtension
{
    public class MyDate 
    {

        #region Conversões

        public static DateTime Parse(string value)
        {
            // Sets the calling thread's culture to pt-BR and leaves it set, so TryParse reads day
            // before month. Later culture-dependent formatting and parsing on that thread also use
            // pt-BR.
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-BR");
            DateTime result;

            return DateTime.TryParse(value, out result) ? result : DateTime.MinValue;
        }

        public static DateTime? ParseNull(string value)
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-BR");
            DateTime result;

            return DateTime.TryParse(value, out result) ? result : (DateTime?)null;
        }

        /// <summary>
        /// This uses the thread's current culture as it stands, which may be pt-BR only if Parse or
        /// ParseNull ran earlier on this thread.
        /// </summary>
        public static bool IsValidDate(string value)
        {
            try
            {
                DateTime dateValue;
                return DateTime.TryParse(value, out dateValue);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Obtém uma data válida e preenche de acordo com:
        /// OS Dias = 29,30 ou 31
        /// ou
        /// meses = a até 12
        /// e
        /// ano = inteiro positivo
        /// </summary>
        public static DateTime GetNewDate(int day, int month, int year)
        {
            // An impossible date falls back to the month's last day: day 31 of month 2 gives 28 or
            // 29, and day 0 also gives the last day. An invalid month or year throws from
            // UltimoDiaDoMes.
            try
            {
                var dt = new DateTime(year, month, day);
                return dt.Date;
            }
            catch (Exception)
            {
                return UltimoDiaDoMes(month, year).Date;
            }
        }

        public static DateTime FormatAndParse(string value)
        {
            // Removing slashes first lets input typed with or without them reach the mask as bare
            // digits. Null input throws on Replace.
            value = value.Replace("/", "");
            var formattedDate = StringExtension.Format(value, "##/##/####");
            return Parse(formattedDate);
        }

        public static DateTime? FormatAndParseNull(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return null;

            value = value.Replace("/", "");
            var formattedDate = StringExtension.Format(value, "##/##/####");
            // Blank input and a non-blank invalid date both give null.
            return ParseNull(formattedDate);
        }

        public static string ParseAndFormat(string rawDate)
        {
            // Null gives an empty string, as does text that does not parse.
            if (rawDate == null)
                return string.Empty;

            rawDate = rawDate.Replace("/", string.Empty);
            var formattedDate = StringExtension.Format(rawDate, "##/##/####");
            var myDate = ParseNull(formattedDate);
            // The short date uses the current culture, which ParseNull has just set to pt-BR.
            return myDate == null ? string.Empty : myDate.Value.ToShortDateString();
        }

        #endregion

        public static DateTime UltimoDiaDoMes(int mes, int ano)
        {
            // The first of the month plus one month minus one day gives the last day at midnight;
            // month 2 of a leap year gives day 29.
            var data = new DateTime(ano, mes, 1);
            var ultimoDia = data.AddMonths(1).AddDays(-1);
            return ultimoDia;
        }

        public static DateTime ToDateTime(object value)
        {
            if (value == null)
                return DateTime.MinValue;
            
            DateTime dt;
            try
            {
                // Strings are read in the current culture. Null or anything unconvertible gives
                // MinValue.
                dt = Convert.ToDateTime(value);
            }
            catch (Exception)
            {
                dt = DateTime.MinValue;
            }
            return dt;
        }

        public static DateTime? FromString(string value)
        {
            if (string.IsNullOrEmpty(value))
                return null;

            // A fresh DateTimeFormatInfo with pattern dd/MM/yyyy replaces pt-BR's date format.
            // Null or empty input gives null, and so does any value that fails to convert.
            var formatInfo = new DateTimeFormatInfo();
            formatInfo.ShortDatePattern = "dd/MM/yyyy";
            var culture = new CultureInfo("pt-BR");
            culture.DateTimeFormat = formatInfo;
            try
            {
                return Convert.ToDateTime(value, culture);
            }
            catch
            {
                return null;
            }
        }

        public static bool Between(DateTime data, DateTime? dataInicial, DateTime? dataFinal)
        {
            // With only one bound the date must equal that bound. With neither, the lifted
            // comparisons are false.
            if (dataInicial.HasValue && !dataFinal.HasValue)
                return dataInicial == data;

            if (!dataInicial.HasValue && dataFinal.HasValue)
                return dataFinal == data;
            
            // Both bounds are inclusive, and the time of day counts.
            return data >= dataInicial && data <= dataFinal;
        }

        public static int SemanaDoAno(DateTime data, DayOfWeek primeiroDiaDaSemana)
        {
            var calendar = CultureInfo.CurrentCulture.Calendar;
            // Uses the current culture's calendar. With FirstDay, week 1 is the week that contains
            // January 1.
            return calendar.GetWeekOfYear(data, CalendarWeekRule.FirstDay, primeiroDiaDaSemana);
        }

        public static DateTime UltimoDiaUtilDoMes(int mes, int ano)
        {
            // Starts at day 1 as the fallback and walks each later day of the month, keeping the
            // last weekday seen.
            var ultimoDiaUtil = new DateTime(ano, mes, 1);
            var dataCorrente = new DateTime(ano, mes, 1);

            while (true)
            {
                dataCorrente = dataCorrente.AddDays(1);
                if (dataCorrente.Month != mes)
                    break;

                if (dataCorrente.DayOfWeek != DayOfWeek.Saturday && dataCorrente.DayOfWeek != DayOfWeek.Sunday)
                    ultimoDiaUtil = dataCorrente;
            }
            return ultimoDiaUtil;
        }

        public static DateTime UltimoDiaUtil(DateTime data)
        {
            // Returns the input, time included, if it is a weekday; otherwise steps back to the
            // Friday before.
            var paraTras = data;
            while (true)
            {
                //se não é sábado nem domingo hoje retornar
                if (paraTras.DayOfWeek != DayOfWeek.Saturday && paraTras.DayOfWeek != DayOfWeek.Sunday)
                    return paraTras;

                paraTras = paraTras.AddDays(-1);
            }
        }

        public static DateTime DiaUtilAnterior(DateTime data)
        {
            // Walks back exactly as UltimoDiaUtil does, returning a weekday input unchanged.
            var paraTras = data;
            while (true)
            {
                //se não é sábado nem domingo hoje retornar
                if (paraTras.DayOfWeek != DayOfWeek.Saturday && paraTras.DayOfWeek != DayOfWeek.Sunday)
                    return paraTras;

                paraTras = paraTras.AddDays(-1);
            }
        }

        public static DateTime ProximoDiaUtil(DateTime data)
        {
            // Steps forward to the next Monday from a weekend; a weekday input is returned
            // unchanged.
            var paraFrente = data;
            while (true)
            {
                //se não é sábado nem domingo hoje retornar
                if (paraFrente.DayOfWeek != DayOfWeek.Saturday && paraFrente.DayOfWeek != DayOfWeek.Sunday)
                    return paraFrente;

                paraFrente = paraFrente.AddDays(1);
            }
        }

        public static int DiferencaEmDias(DateTime dataInicial, DateTime dataFinal)
        {
            // Returns 0 when the start is after the end; otherwise whole days, with partial days
            // dropped.
            if (DateTime.Compare(dataInicial, dataFinal) > 0)
                return 0;
            
            return (dataFinal.Subtract(dataInicial)).Days;
        }

        public static int DiferencaEmMeses(DateTime dataInicial, DateTime dataFinal)
        {
            if (DateTime.Compare(dataInicial, dataFinal) > 0)
                return 0;
            
            // A start at or before MinValue also gives 0.
            if (DateTime.Compare(dataInicial, DateTime.MinValue) <= 0)	            
                return 0;
            
            var result = 0;
            // Counts calendar months touched, both ends inclusive: the same month gives 1, and
            // January to March of one year gives 3.
            var final = Convert.ToInt32(dataFinal.ToString("yyyyMM"));
            var inicial = Convert.ToInt32(dataInicial.ToString("yyyyMM"));

            var mes = dataInicial;
            while (inicial <= final)
            {
                result++;
                mes = mes.AddMonths(1);
                inicial = Convert.ToInt32(mes.ToString("yyyyMM"));
            }

            return result;
        }

        public static int DiferencaAbsolutaEmDias(DateTime dataInicial, DateTime dataFinal)
        {
            // The result is the same in either order.
            var resultado = DateTime.Compare(dataInicial, dataFinal) > 0
                                ? dataFinal.Subtract(dataInicial)
                                : dataInicial.Subtract(dataFinal);

            return Math.Abs(resultado.Days);
        }

        public static DateTime? Max(DateTime? date1, DateTime? date2)
        {
            if (!date1.HasValue && !date2.HasValue)
                return null;

            if (!date1.HasValue)
                return date2;

            if (!date2.HasValue)
                return date1;

            // A null is ignored in favour of the other value. On a tie date1 is returned, as in
            // Min.
            return date1.Value >= date2.Value ? date1 : date2;
        }

        public static DateTime? Min(DateTime? date1, DateTime? date2)
        {
            if (!date1.HasValue && !date2.HasValue)
                return null;

            if (!date1.HasValue)
                return date2;

            if (!date2.HasValue)
                return date1;

            if (date1.Value <= date2.Value)
                return date1;

            return date2;
        }

        public static DateTime Min(DateTime date1, DateTime date2)
        {
            return date1 <= date2 ? date1 : date2;
        }

        public static TimeSpan ToTimeSpan(object value)
        {
            // DateTime.Today is midnight, so null or unconvertible input gives a zero TimeSpan.
            if (value == null)
                return DateTime.Today.TimeOfDay;

            TimeSpan time;
            try
            {
                var dt = Convert.ToDateTime(value);
                time = dt.TimeOfDay;
            }
            catch (Exception)
            {
                var dt = DateTime.Today;
                time = dt.TimeOfDay;
            }
            return time;
        }

        public static DateTime ProximoVencimento(int dia, DateTime vencimento)
        {
            // Resets to the first of the month, moves one month ahead, and caps dia at that
            // month's length: dia 31 into a 30-day month gives day 30. A dia of 0 or less throws.
            vencimento = new DateTime(vencimento.Year, vencimento.Month, 1);
            vencimento = vencimento.AddMonths(1);
            var diasNoMes = DateTime.DaysInMonth(vencimento.Year, vencimento.Month);
            return dia > diasNoMes
                ? new DateTime(vencimento.Year, vencimento.Month, diasNoMes)
                : new DateTime(vencimento.Year, vencimento.Month, dia);
        }

        public static DateTime ProximoVencimento(int dia, DateTime vencimento, int meses)
        {
            vencimento = new DateTime(vencimento.Year, vencimento.Month, 1);
            // Same as the overload above but meses ahead; meses 0 keeps the same month.
            vencimento = vencimento.AddMonths(meses);
            var diasNoMes = DateTime.DaysInMonth(vencimento.Year, vencimento.Month);
            return dia > diasNoMes
                ? new DateTime(vencimento.Year, vencimento.Month, diasNoMes)
                : new DateTime(vencimento.Year, vencimento.Month, dia);
        }


        public DateTime AdicionaDiasUteis(DateTime dateTime, int days)
        {
            // Each step adds one day and then skips any weekend, so Friday plus 1 gives Monday. A
            // days value of 0 or less returns the input unchanged.
            for (var i = 0; i < days; i++)
            {
                dateTime = dateTime.AddDays(1);
                while (!IsDiaUtil(dateTime.DayOfWeek))
                    dateTime = dateTime.AddDays(1);
            }
            return dateTime;
        }

        public bool IsDiaUtil(DayOfWeek diaDaSemana)
        {
            return diaDaSemana != DayOfWeek.Saturday && diaDaSemana != DayOfWeek.Sunday;
        }

        public bool IsDiaUtil(DateTime data)
        {
            return IsDiaUtil(data.DayOfWeek);
        }

        public DateTime DiaUtil(int dia, int mes, int ano)
        {
            // Finds the dia-th weekday of the month, counting from 1; a dia of 1 or less gives the
            // first weekday. A dia larger than the month's weekdays carries into the next month.
            var data = new DateTime(ano, mes, 1);
            int count = 1;
            while (true)
            {
                if (!IsDiaUtil(data))
                {
                    data = data.AddDays(1);
                    continue;
                }

                if (count >= dia) break;
                data = data.AddDays(1);
                count++;
            }
            return data;
        }

        public DateTime AjustaParaInicioDaSemana(DateTime data)
        {
            // Drops the time and walks back to Monday, so weeks run Monday to Sunday.
            var novaData = new DateTime(data.Year, data.Month, data.Day);
            while (novaData.DayOfWeek != DayOfWeek.Monday)
                novaData = novaData.AddDays(-1);
            return novaData;
        }

        public DateTime AjustaParaFimDaSemana(DateTime data)
        {
            var novaData = new DateTime(data.Year, data.Month, data.Day);
            // Drops the time and walks forward to Sunday.
            while (novaData.DayOfWeek != DayOfWeek.Sunday)
                novaData = novaData.AddDays(1);
            return novaData;
        }

        public DateTime AjustaParaInicioDaQuinzena(DateTime data)
        {
            // Day 16 onward belongs to the second half, matching Quinzena. The time is dropped.
            return data.Day >= 16 ? new DateTime(data.Year, data.Month, 16) : new DateTime(data.Year, data.Month, 1);
        }

        public DateTime AjustaParaInicioDaProximaQuinzena(DateTime data)
        {
            if (data.Day < 16)
                return new DateTime(data.Year, data.Month, 16);
            
            // From day 16 the next half starts on the 1st of the following month. AddMonths only
            // supplies the year and month here.
            var inicioDaQuinzena = data.AddMonths(1);
            return new DateTime(inicioDaQuinzena.Year, inicioDaQuinzena.Month, 1);
        }

        public DateTime AjustaParaFimDaQuinzena(DateTime data)
        {
            // Day 15 or the month's last day, the same ends as Quinzena.DataFinal.
            return data.Day <= 15 ? new DateTime(data.Year, data.Month, 15) : UltimoDiaDoMes(data.Month, data.Year);
        }
    }
}
