/*
 * Models a half-month period: a year, a month, and half 1 (days 1–15) or half 2 (day 16 to month
 * end). Each setter ignores an unchanged value; otherwise it raises PropertyChanged for its own
 * property and for every derived property that reads it, so bound views refresh. ToString writes
 * the fixed-width text yyyyMMn, which the string constructor reads back. ToInteger turns that text
 * into a number, and the comparison methods compare those numbers.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using Infra.TypeExtension;

namespace Infra.Type
{
    public class Quinzena : INotifyPropertyChanged
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _Ano;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _Mes;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _Numero;

        /// <summary>
        /// Assigning the current value raises nothing. A changed year affects the description and
        /// both dates but not the month or half names, so only those are notified before Ano
        /// itself.
        /// </summary>
        public int Ano
        {
            get { return _Ano; }
            set
            {
                if (_Ano == value)
                    return;
                this._Ano = value;
                this.RaisePropertyChanged(PropertyChangeArgs.Descricao);
                this.RaisePropertyChanged(PropertyChangeArgs.DataInicial);
                this.RaisePropertyChanged(PropertyChangeArgs.DataFinal);
                this.RaisePropertyChanged(PropertyChangeArgs.Ano);
            }
        }

        /// <summary>
        /// A month change also renames the month, so NomeDoMes is notified too.
        /// </summary>
        public int Mes
        {
            get { return _Mes; }
            set
            {
                if (_Mes == value)
                    return;
                this._Mes = value;
                this.RaisePropertyChanged(PropertyChangeArgs.NomeDoMes);
                this.RaisePropertyChanged(PropertyChangeArgs.Descricao);
                this.RaisePropertyChanged(PropertyChangeArgs.DataInicial);
                this.RaisePropertyChanged(PropertyChangeArgs.DataFinal);
                this.RaisePropertyChanged(PropertyChangeArgs.Mes);
            }
        }

        public int Numero
        {
            get { return _Numero; }
            set
            {
                if (_Numero == value)
                    return;
                this._Numero = value;
                this.RaisePropertyChanged(PropertyChangeArgs.NomeDaQuinzena);
                this.RaisePropertyChanged(PropertyChangeArgs.Descricao);
                this.RaisePropertyChanged(PropertyChangeArgs.DataInicial);
                this.RaisePropertyChanged(PropertyChangeArgs.DataFinal);
                this.RaisePropertyChanged(PropertyChangeArgs.Numero);
            }
        }

        /// <summary>
        /// Mes 3, Ano 2020 and Numero 2 give "2020032", so 2020032. For in-range fields a later
        /// period gives a larger number, which IgualA and MaiorQue rely on.
        /// </summary>
        public int ToInteger
        {
            get
            {
                return Convert.ToInt32(ToString());
            }
        }

        public string NomeDaQuinzena
        {
            get
            {
                // Any Numero other than 1 or 2, including the default 0, gives an empty name.
                if (Numero == 1)
                    return "Primeira Quinzena";
                else if (Numero == 2)
                    return "Segunda Quinzena";
                else
                    return String.Empty;
            }
        }

        public string NomeDoMes
        {
            get 
            {
                if  (Mes == 1)
                    return "Jan";
                else if  (Mes == 2)
                    return "Fev";
                else if  (Mes == 3)
                    return "Mar";
                else if (Mes == 4)
                    return "Abr";
                else if (Mes == 5)
                    return "Mai";
                else if (Mes == 6)
                    return "Jun";
                else if (Mes == 7)
                    return "Jul";
                else if (Mes == 8)
                    return "Ago";
                else if (Mes == 9)
                    return "Set";
                else if (Mes == 10)
                    return "Out";
                else if (Mes == 11)
                    return "Nov";
                else if (Mes == 12)
                    return "Dez";
                else
                    return String.Empty;
            }
        }

        public string Descricao
        {
            get
            {
                // Mes 3, Ano 2020 and Numero 1 give "Mar/2020 - Primeira Quinzena".
                return String.Format("{0}/{1} - {2}", NomeDoMes, Ano, NomeDaQuinzena);
            }
        }

        public DateTime DataInicial
        {
            get
            {
                // Any Numero but 1 starts on day 16. An out-of-range Ano or Mes, as in a default
                // instance, makes the DateTime constructor throw.
                int dia = Numero == 1 ? 1 : 16;
                return new DateTime(Ano, Mes, dia);
            }
        }

        public DateTime DataFinal
        {
            get
            {
                // The first half ends on day 15; otherwise the period ends on the month's last
                // day, such as 29 for February of a leap year.
                return Numero == 1 ? new DateTime(Ano, Mes, 15) : MyDate.UltimoDiaDoMes(Mes, Ano);
            }
        }

        public Quinzena()
        {
        }

        public Quinzena(int ano, int mes, int numero)
        {
            // The values go through the setters, but a new object has no subscribers yet, so no
            // handlers run.
            Ano = ano;
            Mes = mes;
            Numero = numero;
        }

        public Quinzena(string quinzenaAsString)
        {
            try
            {
                // Reads the layout that ToString writes: four digits of year, two of month, one of
                // half. "2020032" gives 2020, 3 and 2.
                Ano = Convert.ToInt32(quinzenaAsString.Substring(0,4));
                Mes = Convert.ToInt32(quinzenaAsString.Substring(4,2));
                Numero = Convert.ToInt32(quinzenaAsString.Substring(6,1));
            }
            catch
            {
                // Null, short or non-numeric text ends here, and all three parts become 0 even if
                // some were already set.
                Ano = 0;
                Mes = 0;
                Numero = 0;
            }
        }

        public Quinzena(DateTime data)
        {
            try
            {
                Ano = data.Year;
                Mes = data.Month;
                Numero = data.Day > 15 ? 2 : 1;
            }
            catch
            {
                Ano = 0;
                Mes = 0;
                Numero = 0;
            }
        }

        public override string ToString()
        {
            // Zero-padding to four, two and one digits keeps the width fixed at seven characters
            // for the string constructor and ToInteger.
            return String.Format("{0:0000}{1:00}{2:0}", Ano, Mes, Numero);
        }

        public static void Copia(Quinzena origem, Quinzena destino)
        {
            // Assigning through the setters notifies destino's subscribers of each part that
            // differs. A null argument throws NullReferenceException.
            destino.Ano = origem.Ano;
            destino.Mes = origem.Mes;
            destino.Numero = origem.Numero;
        }

        public Quinzena Clona()
        {
            Quinzena quinzena = new Quinzena();
            Copia(this, quinzena);
            return quinzena;
        }

        public void Valida()
        {
            // Every field is checked before throwing, so one exception lists each failure on its
            // own line. The year must lie from 1900 up to the current year.
            StringBuilder motivoDaFalha = new StringBuilder();
            if (Ano < 1900 || Ano > DateTime.Today.Year)
                motivoDaFalha.AppendLine("Ano incorreto!");

            if (Mes < 1 || Mes > 12)
                motivoDaFalha.AppendLine("Mês incorreto!");

            if (Numero < 1 || Numero > 2)
                motivoDaFalha.AppendLine("Número da quinzena incorreto!");

            if (motivoDaFalha.Length > 0)
                throw new Exception(motivoDaFalha.ToString());
        }

        public bool IgualA(Quinzena outraQuinzena)
        {
            // A null argument is never equal.
            return outraQuinzena != null && ToInteger == outraQuinzena.ToInteger;
        }

        public bool MaiorQue(Quinzena outraQuinzena)
        {
            // Null counts as smaller, so every instance is greater than null, and MaiorOuIgualA
            // also returns true for null.
            return outraQuinzena == null || ToInteger > outraQuinzena.ToInteger;
        }

        public bool MaiorOuIgualA(Quinzena outraQuinzena)
        {
            return MaiorQue(outraQuinzena) || IgualA(outraQuinzena);
        }

        public void Incrementa(int numeroDeQuinzenas)
        {
            // Each step advances the half and carries into month and year. Mes 12 with Numero 2
            // plus one gives the next Ano, Mes 1, Numero 1. Zero or negative counts change
            // nothing, and every step raises events.
            for (int i = 1; i <= numeroDeQuinzenas; i++)
            {
                Numero++;
                if (Numero <= 2)
                    continue;

                Numero = 1;
                Mes++;
                if (Mes <= 12) continue;
                Mes = 1;
                Ano++;
            }
        }

        /// <summary>
        /// The delegate's backing field is excluded from serialization, so handlers are not
        /// serialized with the period.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, eventArgs);
            }
        }

    }
}
