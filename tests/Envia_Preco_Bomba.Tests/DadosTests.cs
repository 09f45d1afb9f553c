/*
 * Tests the data layer against the rows that Ambiente.PrepararBanco inserts. The first test loads
 * the Adaptive.ini fixture through ConfigFileReader, checks the host and password that
 * DbCredentials then returns, and opens and closes a connection. The other tests call that test as
 * their setup before reading nozzles, parameters, installations and versions through Dados.
 */
using DatabaseCredentials;
using Envia_Preco_Bomba.DAO;
using EncryptedConfig;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

[Collection("Programa")]
public class DadosTests
{
    [Fact]
    public void Adaptive_ini_leva_as_credenciais_ate_a_conexao()
    {
        new ConfigFileReader().LoadConfigFile(Ambiente.Adaptive);
        Assert.Equal("127.0.0.1", DbCredentials.GetDbHost());
        Assert.Equal("frentecaixa", DbCredentials.GetDbPassword());

        ConexaoBranolixSql.CriarConexao();
        ConexaoBranolixSql.Ativa_Testar_Conexao();
        Assert.Equal(System.Data.ConnectionState.Open, ConexaoBranolixSql.Conexao.State);
        ConexaoBranolixSql.FecharConexao();
    }

    [Fact]
    public void Lista_Bicos_traz_os_precos_sem_virgula_e_deixa_fora_os_excluidos()
    {
        Ambiente.PrepararBanco();
        // The first test runs here as a plain method, so the fixture's credentials are loaded
        // before Dados reads anything.
        Adaptive_ini_leva_as_credenciais_ate_a_conexao();
        // Under pt-BR the decimal separator is a comma, yet the prices are expected with no
        // separator: 5.49 becomes "0549".
        Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-BR");

        var bicos = new Dados().Lista_Bicos();

        // Nozzle 05 is marked deleted, and nozzle 06 sits on tank 3, whose item is deleted, so
        // only 01 to 04 remain.
        Assert.Equal(new[] { "01", "02", "03", "04" }, bicos.Select(b => b.Codigo_Bico_Automacao));
        // Nozzle 02 has level 2 and shows preco_2 (5.59); nozzle 04 has level 7 and gets "0000".
        Assert.Equal(new[] { "0549", "0559", "0399", "0000" }, bicos.Select(b => b.Preco));
        // Index 1 is nozzle 02, on tank 1, which holds item 1.
        Assert.Equal("GASOLINA", bicos[1].Descricao_Produto);
        Assert.Equal("TANQUE 2", bicos[2].Tanque_Descricao);
    }

    [Fact]
    public void Configuracao_Atual_le_as_chaves_desta_maquina_e_a_empresa()
    {
        Ambiente.PrepararBanco("concentrador.local");
        // This row is keyed to another machine and must not replace this machine's
        // concentrador.local.
        Ambiente.Sql("insert into sis_parametro values ('companytec.ip_concentrador.outra', 'outra.local')");
        Adaptive_ini_leva_as_credenciais_ate_a_conexao();

        var parametros = new Dados().Configuracao_Atual();

        Assert.Equal("COM3", parametros.Porta_COM_Companytec);
        Assert.Equal("concentrador.local", parametros.IP_Companytec);
        Assert.Equal("Posto Teste", parametros.Empresa);
    }

    [Fact]
    public void ListaControle_e_Versao_BaseDados_leem_suas_tabelas()
    {
        Ambiente.PrepararBanco();
        Adaptive_ini_leva_as_credenciais_ate_a_conexao();

        var controle = new Dados().ListaControle();
        Assert.Equal("CAIXA01", controle.Single().NomeComputador);
        Assert.Equal("Envia Preco", controle.Single().NomePrograma);

        ConexaoBranolixSql.Ativa_Testar_Conexao();
        // sis_controle_versao holds 1.0.1 and 1.0.2, and the expected value is the second.
        Assert.Equal("1.0.2", new Dados().Versao_BaseDados());
        ConexaoBranolixSql.FecharConexao();
    }
}
