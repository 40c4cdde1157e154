/*
 * Represents a Sunday-to-Saturday week with start, end and number, and maps a date to its week.
 * CalculaSemana finds the first Sunday of the date's year and builds that year's weeks, or the
 * previous year's if the date is earlier. It then returns the week whose range holds the date.
 * Setters raise PropertyChanged only on a real change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

namespace Infra.Type
{
    public class Semana : INotifyPropertyChanged
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        DateTime dataInicial;
        public DateTime DataInicial
        {
            get => dataInicial;
            set
            {
                // Equal values return early, so bound views get no change event.
                if (DateTime.Equals(dataInicial, value)) return;

                dataInicial = value;
                RaisePropertyChanged(PropertyChangeArgs.DataInicial);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        DateTime dataFinal;
        public DateTime DataFinal
        {
            get => dataFinal;
            set
            {
                if (DateTime.Equals(dataFinal, value)) return;

                dataFinal = value;
                RaisePropertyChanged(PropertyChangeArgs.DataFinal);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int numero;
        public int Numero
        {
            get => numero;
            set
            {
                if (numero == value) return;

                numero = value;
                RaisePropertyChanged(PropertyChangeArgs.Numero);
            }
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }

        public static Semana CalculaSemana(DateTime data)
        {
            // A throwaway instance reaches the private helpers, which use no instance state.
            return new Semana().calculaSemana(data);
        }

        private List<Semana> geraSemanas(int ano)
        {
            var semanas = new List<Semana>();

            //Primeiro Domingo do ano
            var primeiroDomingo = calculaPrimeiroDomingoDoAno(ano);

            var i = 1;

            //Quando o domingo for de outro ano então pára, pois é a primeira semana desse ano.
            while (primeiroDomingo.Year == ano)
            {
                // The last week starts on the year's final Sunday and may end in the next year, so
                // the rest of the year is covered.
                Semana semana = new Semana
                {
                    DataFinal = primeiroDomingo.AddDays(6),
                    DataInicial = primeiroDomingo,
                    Numero = i
                };

                semanas.Add(semana);

                primeiroDomingo = primeiroDomingo.AddDays(7);

                i++;
            }

            return semanas;
        }

        private DateTime calculaPrimeiroDomingoDoAno(int ano)
        {
            // The loop advances at most six days, so the result is between the 1st and 7th of
            // January.
            var data = new DateTime(ano, 1, 1);

            while (data.DayOfWeek != DayOfWeek.Sunday)
            {
                data = data.AddDays(1);
            }

            return data;
        }

        private Semana calculaSemana(DateTime data)
        {
            DateTime primeiroDomingo = calculaPrimeiroDomingoDoAno(data.Year);

            // If a year starts on a Friday, its first Sunday is the 3rd, so the 1st and 2nd fall
            // in the previous year's last week.
            List<Semana> semanas = primeiroDomingo > data ? geraSemanas(data.Year - 1) : geraSemanas(data.Year);

            // DataFinal is Saturday at midnight, so comparing it with data.Date keeps any time on
            // that Saturday inside the week.
            return semanas.Where(s => s.DataInicial <= data && s.DataFinal >= data.Date).FirstOrDefault();
        }
    }
}
