using System;
using System.Globalization;
using System.Threading;

namespace Tests
{
    /// <summary>
    /// Sets pt-BR as the thread's culture for a using block and restores the previous one.
    /// </summary>
    public sealed class PtBr : IDisposable
    {
        readonly CultureInfo culture = Thread.CurrentThread.CurrentCulture;
        readonly CultureInfo uiCulture = Thread.CurrentThread.CurrentUICulture;

        public PtBr()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-BR");
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("pt-BR");
        }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = uiCulture;
        }
    }
}
