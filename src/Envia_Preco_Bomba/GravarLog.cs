/*
 * Appends time-stamped lines to one log file whose path is fixed at construction. Each Gravar call
 * deletes the file once it exceeds 42065920 bytes. It then either starts a new file, whose first
 * line also carries the machine name, or appends a plain line. Every error is swallowed, so
 * logging never throws to the caller.
 */
using System;
using System.IO;

namespace Envia_Preco_Bomba
{
    public class GravarLog
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public GravarLog(string Caminho_Arquivo)
        {
            this.GravarLog_Caminho_Arquivo = Caminho_Arquivo;
        }

        private string GravarLog_Caminho_Arquivo;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Gravar(string texto)
        {
            string value = string.Empty;
            try
            {
                // If the size check or the delete fails, the error is ignored and the existing
                // file is appended to.
                if (File.Exists(this.GravarLog_Caminho_Arquivo))
                {
                    try
                    {
                        FileInfo fileInfo = new FileInfo(this.GravarLog_Caminho_Arquivo);
                        if (fileInfo.Length > 42065920L)
                        {
                            File.Delete(this.GravarLog_Caminho_Arquivo);
                        }
                    }
                    catch
                    {
                    }
                }
                if (!File.Exists(this.GravarLog_Caminho_Arquivo))
                {
                    // The empty file is created and closed first, then reopened by the writer,
                    // which overwrites it.
                    FileStream fileStream = new FileStream(this.GravarLog_Caminho_Arquivo, FileMode.Create);
                    fileStream.Close();
                    StreamWriter streamWriter = new StreamWriter(this.GravarLog_Caminho_Arquivo);
                    // Local time is formatted day first with a 24-hour clock, and only this first
                    // line gets the machine name prefix.
                    value = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                    value = Environment.MachineName + " " + value + " - " + texto;
                    streamWriter.WriteLine(value);
                    streamWriter.Flush();
                    streamWriter.Close();
                    return;
                }
                StreamWriter streamWriter2 = new StreamWriter(this.GravarLog_Caminho_Arquivo, true);
                value = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                value = value + " - " + texto;
                streamWriter2.WriteLine(value);
                streamWriter2.Flush();
                streamWriter2.Close();
            }
            catch
            {
            }
        }
    }
}
