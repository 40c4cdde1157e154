/*
 * Shared, read-only argument instances to pass to PropertyChanged handlers instead of making a new
 * one per notification. Each carries its property name as a string literal, so renaming a property
 * without changing its literal here makes notifications carry the old name.
 */
using System.ComponentModel;

namespace Infra.Type
{
    /// <summary>
    /// Um PropertyChangedEventArgs por propriedade anunciada, criado uma vez só.
    /// </summary>
    public static class PropertyChangeArgs
    {
        /// <summary>
        /// Handlers compare these names as exact text, case included.
        /// </summary>
        public static readonly PropertyChangedEventArgs Ano = new PropertyChangedEventArgs("Ano");
        public static readonly PropertyChangedEventArgs Mes = new PropertyChangedEventArgs("Mes");
        public static readonly PropertyChangedEventArgs Numero = new PropertyChangedEventArgs("Numero");
        public static readonly PropertyChangedEventArgs NomeDoMes = new PropertyChangedEventArgs("NomeDoMes");
        public static readonly PropertyChangedEventArgs NomeDaQuinzena = new PropertyChangedEventArgs("NomeDaQuinzena");
        public static readonly PropertyChangedEventArgs Descricao = new PropertyChangedEventArgs("Descricao");
        public static readonly PropertyChangedEventArgs DataInicial = new PropertyChangedEventArgs("DataInicial");
        public static readonly PropertyChangedEventArgs DataFinal = new PropertyChangedEventArgs("DataFinal");
    }
}
