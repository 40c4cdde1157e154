using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Infra.Type
{
    public class MyBindable : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Metodo que traz o nome da propriedade da classe que foi alterada.
        /// </summary>
        /// <param name="info"></param>
        protected void NotifyPropertyChanged(string info)
        {
            // Skips raising when nobody subscribed; handlers receive info unchanged.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
    }
}
