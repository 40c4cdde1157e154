/*
 * Moves a date forward by one step of a frequency given by name, or by a multiplied step of a
 * frequency enum value.
 */
using Constants.Enumeration;
using System;

namespace Infra.Service
{
    public class DateTimeService
    {
        public DateTime Incrementa(DateTime data, string frequencia) 
        {
            switch (frequencia) 
            {
                case "Diária": return data.AddDays(1);
                case "Semanal": return data.AddDays(7);
                case "Quinzenal": return data.AddDays(15);
                // AddMonths keeps the day when it exists in the target month and otherwise uses
                // that month's last day, so day 31 becomes day 30 in a 30-day month.
                // MensalTrintaDias adds a flat 30 days instead.
                case "Mensal": return data.AddMonths(1);
                case "MensalTrintaDias": return data.AddDays(30);
                case "Bimestral": return data.AddMonths(2);
                case "Trimestral": return data.AddMonths(3);
                case "Semestral": return data.AddMonths(6);
                case "Anual": return data.AddMonths(12);
                // An unknown name does not advance the date and returns it at midnight, while
                // every listed branch keeps the time of day.
                default: return new DateTime(data.Year, data.Month, data.Day);
            }
        }

        public DateTime Incrementa(DateTime data, FrequenciasDeVencimentosEnum frequencia, int coeficiente)
        {
            switch (frequencia)
            {
                case FrequenciasDeVencimentosEnum.Quinzenal: return data.AddDays(15 * coeficiente);
                case FrequenciasDeVencimentosEnum.Mensal: return data.AddMonths(coeficiente);
                case FrequenciasDeVencimentosEnum.MensalTrintaDias: return data.AddDays(30 * coeficiente);
                // Only the three listed members advance the date, for example Quinzenal with
                // coeficiente 3 adds 45 days. Any other member returns the same day at midnight.
                default: return new DateTime(data.Year, data.Month, data.Day);
            }
        }
    }
}
