using Envia_Preco_Bomba;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

[Collection("Programa")]
public class TelaTests
{
    static Tela_Principal Conectada(ConcentradorSimulado concentrador)
    {
        Ambiente.Configuracao(concentrador.Porta);
        var tela = Ambiente.NovaTela();
        Ambiente.Clicar(tela, "buttonOpenPort_Click");
        return tela;
    }

    [Fact]
    public void Conectar_lista_os_bicos_do_banco()
    {
        Ambiente.PrepararBanco();
        using (var concentrador = new ConcentradorSimulado("01", "02", "03", "04"))
        using (var tela = Conectada(concentrador))
        {
            string lista = Ambiente.Campo<Label>(tela, "labelCombustivel").Text;
            // The product line and its first nozzle are joined by "\n" in the label.
            Assert.Contains("Produto: 1 - GASOLINA - Tanque: TANQUE 1\nBico: 01 - Nivel: 1 - Preço: 0549", lista);
            Assert.Contains("Bico: 02 - Nivel: 2 - Preço: 0559", lista);
            Assert.Contains("Bico: 04 - Nivel: 7 - Preço: 0000", lista);
            // The status command (&S) goes out on connecting.
            Assert.Contains("TX: (&S)", Ambiente.Log());
            Assert.Equal("Conexão Estabelecida", Ambiente.Campo<Button>(tela, "buttonOpenPort").Text);
        }
    }

    [Fact]
    public void Conectar_sem_concentrador_ou_sem_bicos_avisa()
    {
        Ambiente.PrepararBanco();
        // Nothing listens on port 1, so the connection fails.
        Ambiente.Configuracao(1);
        using (var tela = Ambiente.NovaTela())
        {
            Ambiente.Clicar(tela, "buttonOpenPort_Click");
            Assert.Contains("Erro conexão com o concentrador", Ambiente.Log());
            Assert.NotEqual("Conexão Estabelecida", Ambiente.Campo<Button>(tela, "buttonOpenPort").Text);
        }

        Ambiente.Sql("delete from bico_combustivel");
        using (var concentrador = new ConcentradorSimulado("01"))
        using (var tela = Conectada(concentrador))
            Assert.Contains("Não houve nenhum resultado de bicos e automação", Ambiente.Log());
    }

    [Fact]
    public void Enviar_precos_manda_cada_preco_com_checksum_e_pula_0000()
    {
        Ambiente.PrepararBanco();
        using (var concentrador = new ConcentradorSimulado("01", "02", "03", "04"))
        using (var tela = Conectada(concentrador))
        {
            // Yes answers the confirmation box that the send asks.
            Ambiente.Clicar(tela, "btn_Enviar_Precos_e_Cartoes_Click", DialogResult.Yes);

            // Nozzle 04's "0000" is skipped, so only three prices arrive.
            Assert.Equal(new[] { "Bico 01 preco 0549", "Bico 02 preco 0559", "Bico 03 preco 0399" }, concentrador.Precos(3));
            string log = Ambiente.Log();
            // The checksum is worked from "&U01000549": its ASCII sum is 526, which is 0x20E, and
            // the last two hex digits give "0E".
            Assert.Contains("TX: (&U010005490E)", log);
            Assert.DoesNotContain("(&U04", log);
            Assert.Contains("Preços enviados com sucesso!", log);
            Assert.Contains("é de sua responsabilidade CONFERIR", log);
            // After a successful send, tmrAtt runs every 600000 ms, which is ten minutes.
            Assert.True(Ambiente.Campo<Timer>(tela, "tmrAtt").Enabled);
            Assert.Equal(600000, Ambiente.Campo<Timer>(tela, "tmrAtt").Interval);
        }
    }

    [Fact]
    public void Conectar_e_enviar_com_respostas_em_partes()
    {
        Ambiente.PrepararBanco();
        using (var concentrador = new ConcentradorSimulado(true, "01", "02", "03", "04"))
        using (var tela = Conectada(concentrador))
        {
            // The status answer is logged whole, so the two parts were joined before logging.
            Assert.Contains("RX: (SLLLL)", Ambiente.Log());
            Ambiente.Clicar(tela, "btn_Enviar_Precos_e_Cartoes_Click", DialogResult.Yes);

            string log = Ambiente.Log();
            // The line ends right after "(U03)", so no part of another answer was logged with it.
            Assert.Contains("RX: (U03)" + Environment.NewLine, log);
            Assert.Contains("Preços enviados com sucesso!", log);
        }
    }

    [Fact]
    public void Enviar_precos_com_Comando2A2E_corta_o_preco()
    {
        Ambiente.PrepararBanco();
        // The folder is relative to the current directory, where the window looks for it.
        Directory.CreateDirectory("Windows Manager");
        File.WriteAllText(Path.Combine("Windows Manager", "Comando2A2E.txt"), "");
        try
        {
            using (var concentrador = new ConcentradorSimulado("01", "02", "03", "04"))
            using (var tela = Conectada(concentrador))
            {
                Ambiente.Clicar(tela, "btn_Enviar_Precos_e_Cartoes_Click", DialogResult.Yes);
                // Each price loses its last digit and gains a leading zero: "0549" goes out as
                // "0054".
                Assert.Equal(new[] { "Bico 01 preco 0054", "Bico 02 preco 0055", "Bico 03 preco 0039" }, concentrador.Precos(3));
            }
        }
        finally
        {
            // Removing the folder lets later tests send full prices.
            Directory.Delete("Windows Manager", true);
        }
    }

    [Fact]
    public void Enviar_precos_a_bico_desconhecido_marca_falha()
    {
        Ambiente.PrepararBanco();
        using (var concentrador = new ConcentradorSimulado("01", "02", "04"))
        using (var tela = Conectada(concentrador))
        {
            Ambiente.Clicar(tela, "btn_Enviar_Precos_e_Cartoes_Click", DialogResult.Yes);

            string log = Ambiente.Log();
            Assert.Contains("RX: (U?b)", log);
            // The expected message keeps its two spaces before the level.
            Assert.Contains("Erro envio de preço nivel  1 do Bico 3 Código 03", log);
            Assert.Contains("Atenção, infelizmente não foi todos bicos receberam os novos preços", log);
            Assert.DoesNotContain("Preços enviados com sucesso!", log);
        }
    }

    [Fact]
    public void Ajuda_mostra_a_informacao()
    {
        Ambiente.PrepararBanco();
        Ambiente.Configuracao(1);
        // The single caption shows that exactly one message box was answered.
        using (var tela = Ambiente.NovaTela())
            Assert.Equal(new[] { "Informação Importante" }, Ambiente.Clicar(tela, "btnAjuda_Click"));
    }

    [Fact]
    public void Endereco_do_concentrador_vem_do_banco_ou_do_Configuracao_ini()
    {
        Ambiente.Configuracao(4321);
        Ambiente.PrepararBanco("127.0.0.1");
        using (var tela = Ambiente.NovaTela())
        {
            // The title shows 1.0.0, not 1.0.2, the database's latest version.
            Assert.Equal("Envia Preço versão: 1.0.0", tela.Text);
            Assert.Equal(4321, Ambiente.Campo<int>(tela, "Porta_Le_Set"));
        }

        Ambiente.PrepararBanco("concentrador.local");
        using (var tela = Ambiente.NovaTela())
        {
            Assert.Equal("concentrador.local", Ambiente.Campo<TextBox>(tela, "txtEndereco").Text);
            Assert.Equal(1771, Ambiente.Campo<int>(tela, "Porta_Le_Set"));
        }

        new LerGravarArquivoIni(Ambiente.Ini).WriteString("Automacao", "Configuracao Ativa", "SIM");
        using (var tela = Ambiente.NovaTela())
        {
            // With "Configuracao Ativa" set to SIM, both the IP and the port come from
            // Configuracao.ini.
            Assert.Equal("127.0.0.1", Ambiente.Campo<TextBox>(tela, "txtEndereco").Text);
            Assert.Equal(4321, Ambiente.Campo<int>(tela, "Porta_Le_Set"));
        }
    }

    [Fact]
    public void Fechar_renomeia_o_log_e_envia_por_ftp()
    {
        Ambiente.PrepararBanco();
        Ambiente.Configuracao(1);
        string log;
        using (var tela = Ambiente.NovaTela())
        {
            // Show and Close run the window's closing path, which renames the log and uploads it.
            tela.Show();
            tela.Close();
            log = Ambiente.CaminhoLog();
        }

        // The renamed log starts with the company name from sis_parametro.
        Assert.StartsWith("Posto Teste Log Cartoes ", Path.GetFileName(log));
        string linhas = File.ReadAllText(log);
        Assert.Contains("Programa encerrado", linhas);
        // The FTP server's root is FTP_ROOT, or /srv/ftp when that variable is unset.
        string servidor = Path.Combine(Environment.GetEnvironmentVariable("FTP_ROOT") ?? "/srv/ftp", "Cartões Identfid", Path.GetFileName(log));
        Assert.Equal(linhas, File.ReadAllText(servidor));

        // The folder exists now: MKD fails, and the upload still goes through.
        File.AppendAllText(log, "mais uma linha\n");
        new FTP().EnviarArquivo("Cartões Identfid", log);
        // The server copy now includes the appended line, so the second upload replaced the first.
        Assert.Equal(File.ReadAllText(log), File.ReadAllText(servidor));
    }
}
