/*
 * Uploads one local file to a folder on an FTP server. EnviarArquivo first tries to create
 * the folder with MKD and ignores any failure, then stores the whole file under its own file name
 * with STOR. Both methods read the same server and login from the program's config file
 * (appSettings FtpServidor, FtpUsuario and FtpSenha in Envia_Preco_Bomba.exe.config).
 */
using System;
using System.Configuration;
using System.IO;
using System.Net;

namespace Envia_Preco_Bomba
{
    public class FTP
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void MakeFTPDir(string dir)
        {
            string ftpserver = ConfigurationManager.AppSettings["FtpServidor"];
            string username = ConfigurationManager.AppSettings["FtpUsuario"];
            string password = ConfigurationManager.AppSettings["FtpSenha"];
            FtpWebRequest ftpWebRequest = (FtpWebRequest)WebRequest.Create(ftpserver + "/" + dir);
            ftpWebRequest.Method = "MKD";
            ftpWebRequest.Credentials = new NetworkCredential(username, password);
            // GetResponse sends the MKD command, and an error reply, such as one for a folder that
            // already exists, surfaces as a WebException.
            FtpWebResponse ftpWebResponse = (FtpWebResponse)ftpWebRequest.GetResponse();
            ftpWebResponse.Close();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void EnviarArquivo(string PastaDestino, string caminhoArquivo)
        {
            // Creating the folder is best effort, so a folder that already exists does not stop
            // the upload.
            try
            {
                this.MakeFTPDir(PastaDestino);
            }
            catch
            {
            }
            string ftpserver = ConfigurationManager.AppSettings["FtpServidor"];
            string username = ConfigurationManager.AppSettings["FtpUsuario"];
            string password = ConfigurationManager.AppSettings["FtpSenha"];
            FtpWebRequest ftpWebRequest = (FtpWebRequest)WebRequest.Create(ftpserver + "/" + PastaDestino + "/" + Path.GetFileName(caminhoArquivo));
            ftpWebRequest.Method = "STOR";
            ftpWebRequest.Credentials = new NetworkCredential(username, password);
            ftpWebRequest.UseBinary = true;
            ftpWebRequest.KeepAlive = false;
            FileInfo fileInfo = new FileInfo(caminhoArquivo);
            // The whole file is read into memory and sent in a single write, and any error from
            // reading or uploading reaches the caller.
            byte[] fileBytes = new byte[fileInfo.Length];
            using (FileStream fileStream = fileInfo.OpenRead())
            {
                fileStream.Read(fileBytes, 0, Convert.ToInt32(fileInfo.Length));
            }
            using (Stream requestStream = ftpWebRequest.GetRequestStream())
            {
                requestStream.Write(fileBytes, 0, fileBytes.Length);
            }
        }
    }
}
