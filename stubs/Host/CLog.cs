// Stand-in for the host's logger (Evritra.TVT.Core.Logging.CLog): appends each entry to a log
// file, SimpleTap.log in the temporary folder, or the file that SIMPLETAP_LOG names.
namespace Evritra.TVT.Core.Logging
{
    using System;
    using System.IO;

    /// <summary>The host's exception log.</summary>
    public static class CLog
    {
        private static readonly object m_Lock = new object();

        /// <summary>Gets the path of the log file.</summary>
        public static string LogPath
        {
            get { return Environment.GetEnvironmentVariable("SIMPLETAP_LOG") ?? Path.Combine(Path.GetTempPath(), "SimpleTap.log"); }
        }

        /// <summary>Writes an exception entry.</summary>
        public static void writeException(string message, string source, Exception ex)
        {
            writeException(message, source, ex, 0, null, null);
        }

        /// <summary>Writes an exception entry with a code and two optional details.</summary>
        public static void writeException(string message, string source, Exception ex, long code, object detail1, object detail2)
        {
            try
            {
                string entry = string.Format("{0:O}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}{7}", DateTime.Now, code, source, message,
                    detail1, detail2, ex == null ? string.Empty : ex.GetType().FullName, Environment.NewLine);
                lock (m_Lock)
                {
                    File.AppendAllText(LogPath, entry);
                }
            }
            catch (IOException)
            {
                // A log that cannot be written must not break the caller.
            }
        }
    }
}
