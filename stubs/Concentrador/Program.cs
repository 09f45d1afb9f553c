/*
 * Stand-in for the pump-automation concentrator, the TCP device the program sends prices to.
 * Usage: Concentrador.exe [port] [nozzle codes...]; it listens on 127.0.0.1 (port 1771 by default)
 * and answers each command in one write:
 *   (&S)                              -> (S + one "L" (free) per known nozzle + )
 *   (&U<code>00<price 4><checksum 2>) -> (U?r) on a wrong checksum, (U?b) for an unknown code,
 *                                        else prints the nozzle and price and answers (U<code>)
 * The checksum is the last two hex digits of the ASCII sum of the text between "(" and it.
 * With RESPOSTA_EM_PARTES=1 in its environment, each answer goes in two writes, 50 ms apart.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Concentrador
{
    static class Program
    {
        static void Main(string[] args)
        {
            int porta = args.Length > 0 ? int.Parse(args[0]) : 1771;
            string[] bicos = args.Skip(1).ToArray();
            TcpListener servidor = new TcpListener(IPAddress.Loopback, porta);
            servidor.Start();
            Console.WriteLine("Concentrador em 127.0.0.1:" + porta + ", bicos: " + string.Join(" ", bicos));
            while (true)
            {
                using (TcpClient cliente = servidor.AcceptTcpClient())
                {
                    try
                    {
                        Atender(cliente.GetStream(), bicos);
                    }
                    catch (System.IO.IOException) { }
                }
            }
        }

        static void Atender(NetworkStream stream, string[] bicos)
        {
            StringBuilder recebido = new StringBuilder();
            byte[] buffer = new byte[1024];
            int lidos;
            while ((lidos = stream.Read(buffer, 0, buffer.Length)) > 0)
            {
                recebido.Append(Encoding.ASCII.GetString(buffer, 0, lidos));
                int fim;
                while ((fim = recebido.ToString().IndexOf(')')) >= 0)
                {
                    string comando = recebido.ToString(0, fim + 1);
                    recebido.Remove(0, fim + 1);
                    string resposta = Responder(comando.Substring(Math.Max(comando.IndexOf('('), 0)), bicos);
                    if (resposta != null)
                    {
                        byte[] saida = Encoding.ASCII.GetBytes(resposta);
                        if (Environment.GetEnvironmentVariable("RESPOSTA_EM_PARTES") == "1")
                        {
                            stream.Write(saida, 0, 2);
                            System.Threading.Thread.Sleep(50);
                            stream.Write(saida, 2, saida.Length - 2);
                        }
                        else
                            stream.Write(saida, 0, saida.Length);
                    }
                }
            }
        }

        static string Responder(string comando, string[] bicos)
        {
            if (comando == "(&S)")
                return "(S" + new string('L', bicos.Length) + ")";
            if (!comando.StartsWith("(&U") || comando.Length < 3 + 2 + 4 + 2 + 1)
                return null;

            string texto = comando.Substring(1, comando.Length - 4);
            string soma = texto.Sum(c => (int)c).ToString("X2");
            if (comando.Substring(comando.Length - 3, 2) != soma.Substring(soma.Length - 2))
                return "(U?r)";

            string codigo = texto.Substring(2, texto.Length - 2 - 6);
            string preco = texto.Substring(texto.Length - 4);
            if (!bicos.Contains(codigo))
                return "(U?b)";
            Console.WriteLine("Bico " + codigo + " preco " + preco);
            return "(U" + codigo + ")";
        }
    }
}
