/*
 * Measures wall-clock time since the instance was created and writes labelled messages to the
 * debug output, which receives Debug.WriteLine calls only in builds that define DEBUG.
 */
using System;
using System.Diagnostics;

namespace Infra.Service
{
    public class Tracer
    {
        private readonly DateTime horaInicio = DateTime.Now;

        public double TotalMilliseconds
        {
            get
            {
                return (DateTime.Now - horaInicio).TotalMilliseconds;
            }
        }

        public void Write(string text)
        {
            Debug.WriteLine(text);
        }

        public void WriteElapsedTime(string text)
        {
            var texto = $"{text}\t {TotalMilliseconds}";
            Debug.WriteLine(texto);
        }
    }
}
