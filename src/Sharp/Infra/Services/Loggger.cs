using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace Sharp.Infra.Services
{
    public class Loggger
    {
        #region Attributes

        string mLogFile;
        DateTime mLastDate;
        Queue<string> _buffer = new Queue<string>();
        #endregion

        #region Constructor
        /// <summary>
        /// An empty path means the application base directory. For example, the defaults give
        /// "&lt;base&gt;\log.txt".
        /// </summary>
        public Loggger(string path="",string fileName="log")
        {
            if (path == "")
                path = AppDomain.CurrentDomain.BaseDirectory;

            mLogFile = path + "\\" + fileName + ".txt";

            // Apaga o arquivo anterior caso tenha ficado muito grande
            if (File.Exists(mLogFile))
                if (new FileInfo(mLogFile).Length > 1000000) //1MB
                    DeletaLog();

            mLastDate = DateTime.Now;

            Enable = true;
        }

        #endregion
        /// <summary>
        /// Open the log file with its associated program
        /// </summary>
        public void Abrir()
        {
            Process.Start(mLogFile);
        }

        public bool Enable { get; set; }

        /// <summary>
        /// Create a string with current date and for each log execution
        /// </summary>
        /// <param name="texto">Text to log</param>
        private string NovoEvento(string texto)
        {
            DateTime data_novo_evento = DateTime.Now;
            // Each line holds the timestamp, the milliseconds, and the time in ms elapsed since
            // the previous event, shown in brackets.
            var linha = string.Format("{0:} - {1}[{2}]: {3} ", data_novo_evento.ToString(),
                                            data_novo_evento.Millisecond.ToString(),
                                            (data_novo_evento - mLastDate).TotalMilliseconds.ToString(),
                                            texto);
            mLastDate = DateTime.Now;
            return linha;
        }

        /// <summary>
        /// Save string to file
        /// </summary>
        private void SalvaEvento(string s)
        {
            try
            {
                // Tenta salvar a string no arquivo
                File.AppendAllText(mLogFile, s + Environment.NewLine);
            }
            catch (Exception) // Guarda o evento até que possa salvar
            {
                _buffer.Enqueue(s);
            }
        }

        /// <summary>
        /// Queues the event without writing it; nothing reaches the file until RegistraEvento runs.
        /// Events are dropped while Enable is false.
        /// </summary>
        public void ArmazenaEvento(string texto)
        {
            if (Enable == false)
                return;

            var s = NovoEvento(texto);
            _buffer.Enqueue(s);
        }
        /// <summary>
        /// Registra o evento
        /// </summary>
        /// <param name="texto">Texto</param>
        public void RegistraEvento(string texto = null)
        {
            if (Enable == false)
                return;

            if (texto != null)
                ArmazenaEvento(texto);

            // Each queued event is tried once; one that fails waits for the next call.
            for (int n = _buffer.Count; n > 0; n--)
                SalvaEvento(_buffer.Dequeue());
        }

        /// <summary>
        /// Remove O log do disco
        /// </summary>
        public void DeletaLog()
        {
            File.Delete(mLogFile);
        }
    }
}
