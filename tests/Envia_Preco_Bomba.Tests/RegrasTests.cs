/*
 * Tests two helpers on temporary files. LerGravarArquivoIni must replace, append and read keys
 * without regard to case, and GravarLog must start over a file that has grown past its limit.
 */
using Envia_Preco_Bomba;
using System;
using System.IO;
using Xunit;

[Collection("Programa")]
public class RegrasTests
{
    [Fact]
    public void LerGravarArquivoIni_troca_acrescenta_e_le_chaves()
    {
        string ini = Path.GetTempFileName();
        File.WriteAllText(ini, "[Automacao]\nConfiguracao Ativa=NAO\nIP=127.0.0.1\n\n[Outra]\nIP=x\n");
        var arquivo = new LerGravarArquivoIni(ini);

        arquivo.WriteString("Automacao", "IP", "concentrador.local");
        arquivo.WriteString("Automacao", "Porta", "1772");
        // Section Nova does not exist, so its header and key go at the end of the file.
        arquivo.WriteString("Nova", "Chave", "1");

        Assert.Equal("concentrador.local", arquivo.ReadString("automacao", "ip"));
        Assert.Equal("x", arquivo.ReadString("Outra", "IP"));
        Assert.Equal(1772, arquivo.ReadInteger("Automacao", "Porta"));
        Assert.Equal("", arquivo.ReadString("Automacao", "Falta"));
        Assert.Equal(0, arquivo.ReadInteger("Automacao", "Configuracao Ativa"));
        // Porta goes after IP, the last non-empty line of Automacao, and before the blank line;
        // the "\r" is stripped because WriteAllLines ends lines with Environment.NewLine.
        Assert.Equal("[Automacao]\nConfiguracao Ativa=NAO\nIP=concentrador.local\nPorta=1772\n\n[Outra]\nIP=x\n[Nova]\nChave=1\n", File.ReadAllText(ini).Replace("\r", ""));
        File.Delete(ini);
    }

    [Fact]
    public void GravarLog_recomeca_o_arquivo_que_passa_do_limite()
    {
        string log = Path.GetTempFileName();
        // The file starts larger than the limit, filled with zero bytes.
        File.WriteAllBytes(log, new byte[42065921]);

        new GravarLog(log).Gravar("depois do limite");
        new GravarLog(log).Gravar("segunda linha");

        string[] linhas = File.ReadAllLines(log);
        // Only the two new lines remain, so the old content was discarded.
        Assert.Equal(2, linhas.Length);
        Assert.StartsWith(Environment.MachineName + " ", linhas[0]);
        Assert.EndsWith(" - depois do limite", linhas[0]);
        Assert.EndsWith(" - segunda linha", linhas[1]);
        File.Delete(log);
    }
}
