/*
 * Reads and writes the keys of an INI file in managed code, so it runs under Mono as well. Section
 * and key names are matched without regard to case and may hold spaces; a missing key reads as an
 * empty string, or 0 as a number, and writing a missing key adds it to its section.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Envia_Preco_Bomba
{
    public class LerGravarArquivoIni
    {
        private string Caminho_Arquivo;

        public LerGravarArquivoIni(string Caminho_Arquivo)
        {
            this.Caminho_Arquivo = Caminho_Arquivo;
        }

        public string ReadString(string Secao, string Chave)
        {
            List<string> linhas = new List<string>(File.ReadAllLines(Caminho_Arquivo));
            int fimSecao;
            int linha = LinhaDaChave(linhas, Secao, Chave, out fimSecao);
            return linha < 0 ? "" : linhas[linha].Substring(linhas[linha].IndexOf('=') + 1).Trim();
        }

        public int ReadInteger(string Secao, string Chave)
        {
            int valor;
            return int.TryParse(ReadString(Secao, Chave), out valor) ? valor : 0;
        }

        public void WriteString(string Secao, string Chave, string Valor)
        {
            List<string> linhas = new List<string>(File.ReadAllLines(Caminho_Arquivo));
            int fimSecao;
            int linha = LinhaDaChave(linhas, Secao, Chave, out fimSecao);
            if (linha >= 0)
                linhas[linha] = Chave + "=" + Valor;
            else
            {
                if (fimSecao < 0)
                {
                    linhas.Add("[" + Secao + "]");
                    fimSecao = linhas.Count - 1;
                }
                linhas.Insert(fimSecao + 1, Chave + "=" + Valor);
            }
            File.WriteAllLines(Caminho_Arquivo, linhas);
        }

        // Returns the key's line in the section, or -1; fimSecao gets the section's last non-empty
        // line, or -1 when the section is missing.
        private static int LinhaDaChave(List<string> linhas, string Secao, string Chave, out int fimSecao)
        {
            string secaoAtual = null;
            fimSecao = -1;
            for (int i = 0; i < linhas.Count; i++)
            {
                string l = linhas[i].Trim();
                if (l.StartsWith("[") && l.EndsWith("]"))
                    secaoAtual = l.Substring(1, l.Length - 2).Trim();
                if (l.Length == 0 || !string.Equals(secaoAtual, Secao, StringComparison.OrdinalIgnoreCase))
                    continue;
                fimSecao = i;
                int igual = l.IndexOf('=');
                if (igual > 0 && string.Equals(l.Substring(0, igual).Trim(), Chave, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }
    }
}
