// Shared test helpers: the database that the tests fill, the main window built as the program
// builds it, the concentrator stand-in as a child process, and a dismisser for message boxes.
using Envia_Preco_Bomba;
using Npgsql;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

// One collection, so no two tests share the database or the window's statics at once; at its end
// the files that the tests laid beside the test host's "exe" are removed.
[Xunit.CollectionDefinition("Programa")]
public class Programa : Xunit.ICollectionFixture<Programa>, IDisposable
{
    public void Dispose()
    {
        File.Delete(Path.Combine(Ambiente.Pasta, "Adaptive.ini"));
        File.Delete(Ambiente.Ini);
        if (Directory.Exists(Path.Combine(Ambiente.Pasta, "Log Envia Preco")))
            Directory.Delete(Path.Combine(Ambiente.Pasta, "Log Envia Preco"), true);
    }
}

static class Ambiente
{
    // The password that .ci/run gives postgres, as the Adaptive.ini fixture holds it.
    public const string Banco = "Server=127.0.0.1;Port=5432;User Id=postgres;Password=frentecaixa;Database=frentecaixa_db";
    public static readonly string Maquina = Environment.MachineName.ToLower();
    public static readonly string Pasta = Application.StartupPath;
    public static readonly string Ini = Path.Combine(Pasta, "Configuracao.ini");
    public static readonly string Adaptive = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Dados", "Adaptive.ini");

    public static void Sql(string sql)
    {
        using (var conexao = new NpgsqlConnection(Banco))
        {
            conexao.Open();
            new NpgsqlCommand(sql, conexao).ExecuteNonQuery();
        }
    }

    // Nozzles 01 to 03 are live (5.49, 5.59 and 3.99); nozzle 04 has level 7 and so price "0000";
    // nozzle 05 and the item of nozzle 06 are deleted.
    public static void PrepararBanco(string ipConcentrador = "127.0.0.1")
    {
        Sql("truncate sis_controle_instalacao, bico_combustivel, local_estoque, item, bomba_combustivel, sis_parametro, sis_controle_versao restart identity;" +
            "insert into item (codigo, descricao, preco, preco_2, registro_excluido) values ('1', 'GASOLINA', 5.49, 5.59, 'N'), ('2', 'ETANOL', 3.99, null, 'N'), ('3', 'DIESEL', 6.19, null, 'S');" +
            "insert into local_estoque (numero_tanque, denominacao, id_item_tanque) values (1, 'TANQUE 1', 1), (2, 'TANQUE 2', 2), (3, 'TANQUE 3', 3);" +
            "insert into bomba_combustivel (numero, fabricante) values (1, 'Wayne');" +
            "insert into bico_combustivel (numero, codigo_bico_automacao, denominacao, nivel_preco, id_tanque, id_bomba_combustivel, registro_excluido) values " +
            "(1, '01', 'B1', 1, 1, 1, 'N'), (2, '02', 'B2', 2, 1, 1, 'N'), (3, '03', 'B3', 1, 2, 1, 'N'), (4, '04', 'B4', 7, 2, 1, 'N'), (5, '05', 'B5', 1, 1, 1, 'S'), (6, '06', 'B6', 1, 3, 1, 'N');" +
            "insert into sis_parametro values ('razao_social_empresa', 'Posto Teste'), ('companytec.porta_serial." + Maquina + "', 'COM3'), ('companytec.ip_concentrador." + Maquina + "', '" + ipConcentrador + "');" +
            "insert into sis_controle_instalacao values ('CAIXA01', 'Envia Preco');" +
            "insert into sis_controle_versao values ('1.0.1'), ('1.0.2');");
    }

    public static void Configuracao(int porta)
    {
        File.WriteAllText(Ini, "[Automacao]\nConfiguracao Ativa=NAO\nIP=127.0.0.1\nPorta=" + porta + "\n");
    }

    // Builds the main window as Startup does, after the program's files are laid beside the "exe".
    public static Tela_Principal NovaTela()
    {
        Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-BR");
        File.Copy(Adaptive, Path.Combine(Pasta, "Adaptive.ini"), true);
        // The log path is static and one window per process: each test starts it afresh.
        typeof(Tela_Principal).GetField("Nome_Arquivo_Log_LOCAL", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, Path.Combine(Pasta, "Log Envia Preco"));
        return new Tela_Principal();
    }

    public static string CaminhoLog()
    {
        return (string)typeof(Tela_Principal).GetField("Nome_Arquivo_Log_LOCAL", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
    }

    public static string Log()
    {
        return File.ReadAllText(CaminhoLog());
    }

    public static T Campo<T>(object tela, string nome)
    {
        return (T)tela.GetType().GetField(nome, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tela);
    }

    // Runs a handler of the window, answering every message box it shows with the given button;
    // returns the captions of the boxes shown.
    public static List<string> Clicar(Tela_Principal tela, string manipulador, DialogResult resposta = DialogResult.OK)
    {
        var caixas = new List<string>();
        var timer = new System.Windows.Forms.Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != tela).ToList())
            {
                caixas.Add(f.Text);
                f.DialogResult = resposta;
            }
        };
        timer.Start();
        try
        {
            tela.GetType().GetMethod(manipulador, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tela, new object[] { null, EventArgs.Empty });
        }
        finally
        {
            timer.Stop();
        }
        return caixas;
    }
}

// The concentrator stand-in, run as the README runs it, with what it prints.
sealed class ConcentradorSimulado : IDisposable
{
    public readonly int Porta = 17710 + new Random().Next(1000);
    readonly Process processo;
    readonly List<string> saida = new List<string>();

    public ConcentradorSimulado(params string[] bicos) : this(false, bicos) { }

    // With emPartes, each answer reaches the program in two TCP segments.
    public ConcentradorSimulado(bool emPartes, params string[] bicos)
    {
        var inicio = new ProcessStartInfo("mono", "Concentrador.exe " + Porta + " " + string.Join(" ", bicos))
        {
            WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
            UseShellExecute = false,
            RedirectStandardOutput = true,
        };
        inicio.EnvironmentVariables["RESPOSTA_EM_PARTES"] = emPartes ? "1" : "0";
        processo = Process.Start(inicio);
        processo.OutputDataReceived += (s, e) => { lock (saida) if (e.Data != null) saida.Add(e.Data); };
        processo.BeginOutputReadLine();
        for (int i = 0; i < 100 && Saida.Count == 0; i++)
            Thread.Sleep(100);
    }

    public List<string> Saida
    {
        get { lock (saida) return saida.ToList(); }
    }

    // The prices it printed, once their count is reached or after five seconds.
    public List<string> Precos(int quantos)
    {
        for (int i = 0; i < 50 && Saida.Count(l => l.StartsWith("Bico")) < quantos; i++)
            Thread.Sleep(100);
        return Saida.Where(l => l.StartsWith("Bico")).ToList();
    }

    public void Dispose()
    {
        processo.Kill();
        processo.WaitForExit();
    }
}
