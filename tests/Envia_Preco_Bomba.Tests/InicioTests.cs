/*
 * Runs Envia_Preco_Bomba.exe under mono, in a temporary folder of its own, and judges each start
 * by the files it leaves. Those are the Configuracao.ini of a normal first start, the log line
 * when the PostgreSQL service or the database is missing, and no log folder at all when the start
 * stops before the window. The constructor copies the binaries and fills the database, a test
 * calls Iniciar with its case, and Dispose ends the process before deleting the folder.
 */
using Envia_Preco_Bomba;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

// The start runs in a process of its own, since its checks end the process they run in.
[Collection("Programa")]
public class InicioTests : IDisposable
{
    /// <summary>
    /// A GUID gives each test instance a folder no other run has touched.
    /// </summary>
    readonly string pasta = Path.Combine(Path.GetTempPath(), "envia-preco-" + Guid.NewGuid().ToString("N"));
    Process programa;

    public InicioTests()
    {
        Directory.CreateDirectory(pasta);
        // Takes every DLL and any file whose name holds Envia_Preco_Bomba.exe, so files named
        // after the exe come along too.
        foreach (string arquivo in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory).Where(a => a.EndsWith(".dll") || a.Contains("Envia_Preco_Bomba.exe")))
            File.Copy(arquivo, Path.Combine(pasta, Path.GetFileName(arquivo)));
        Ambiente.PrepararBanco();
    }

    void Iniciar(bool comAdaptive = true, string servicos = null)
    {
        // Leaving Adaptive.ini out gives the program no database credentials.
        if (comAdaptive)
            File.Copy(Ambiente.Adaptive, Path.Combine(pasta, "Adaptive.ini"));
        var inicio = new ProcessStartInfo("mono", "Envia_Preco_Bomba.exe") { WorkingDirectory = pasta, UseShellExecute = false };
        if (servicos != null)
            inicio.EnvironmentVariables["SERVICES_DIR"] = servicos;
        programa = Process.Start(inicio);
    }

    // The log's text once it holds the given line, or after twenty seconds.
    string Log(string linha)
    {
        string texto = "";
        // 200 tries of 100 ms give twenty seconds; only the first file in the log folder is read.
        for (int i = 0; i < 200 && !texto.Contains(linha); i++)
        {
            Thread.Sleep(100);
            string logs = Path.Combine(pasta, "Log Envia Preco");
            // The folder can exist before any file is in it, so both are checked.
            if (Directory.Exists(logs) && Directory.GetFiles(logs).Length > 0)
                texto = File.ReadAllText(Directory.GetFiles(logs)[0]);
        }
        return texto;
    }

    [Fact]
    public void Primeiro_inicio_abre_a_janela_e_grava_Configuracao_ini()
    {
        // A serial-port installation: the database has no concentrator IP for this machine.
        Ambiente.Sql("delete from sis_parametro where id_parametro like 'companytec.ip_concentrador.%'");
        Iniciar();
        string ini = Path.Combine(pasta, "Configuracao.ini");
        for (int i = 0; i < 200 && !File.Exists(ini); i++)
            Thread.Sleep(100);
        Thread.Sleep(500);

        // Exactly one log file must exist, and its name must match this digit pattern.
        Assert.Matches(@"Log Cartoes \d\d \d\d \d{4} \d{6}\.txt$", Directory.GetFiles(Path.Combine(pasta, "Log Envia Preco")).Single());
        Assert.Contains("Programa Iniciado", Log("Caminho encontrado"));
        var arquivo = new LerGravarArquivoIni(ini);
        Assert.Equal("NAO", arquivo.ReadString("Automacao", "Configuracao Ativa"));
        // With no concentrator IP for this machine in the database, the first start writes this IP
        // and port 1771.
        Assert.Equal("192.168.0.91", arquivo.ReadString("Automacao", "IP"));
        Assert.Equal(1771, arquivo.ReadInteger("Automacao", "Porta"));
        // The process is still running, so the window stayed open.
        Assert.False(programa.HasExited);
    }

    [Fact]
    public void Sem_servico_PostgreSQL_avisa_e_nao_abre()
    {
        // The temporary folder holds only the copied binaries, so no service named postgresql is
        // listed.
        Iniciar(servicos: pasta);
        Assert.Contains("Serviço PostgreSQL não encontrado no computador", Log("PostgreSQL"));
        // No Configuracao.ini means the start stopped before the window.
        Assert.False(File.Exists(Path.Combine(pasta, "Configuracao.ini")));
    }

    [Fact]
    public void Sem_acesso_ao_banco_avisa_e_nao_abre()
    {
        Iniciar(comAdaptive: false);
        Assert.Contains("Serviço PostgreSQL encontrado, porém não foi possivel conectar a base de dados", Log("PostgreSQL"));
        Assert.False(File.Exists(Path.Combine(pasta, "Configuracao.ini")));
    }

    [Fact]
    public void Com_Windows_config_a_licenca_recusa_antes_da_janela()
    {
        // On Unix a path starting "C:\" is not rooted, so Path.Combine keeps pasta and makes a
        // file literally named "C:\Windows.config" inside it.
        File.WriteAllText(Path.Combine(pasta, @"C:\Windows.config"), "");
        Iniciar();
        Thread.Sleep(10000);
        // After ten seconds no log folder exists, so the run stopped before the log was started.
        Assert.False(Directory.Exists(Path.Combine(pasta, "Log Envia Preco")));
    }

    public void Dispose()
    {
        if (!programa.HasExited)
            programa.Kill();
        programa.WaitForExit();
        // The folder is deleted only after the process has exited.
        Directory.Delete(pasta, true);
    }
}
