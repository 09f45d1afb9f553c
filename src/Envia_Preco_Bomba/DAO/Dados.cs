/*
 * Reads the point-of-sale database through the shared connection and maps rows to plain objects:
 * installation entries, nozzles with their current price, and per-machine settings. Each method
 * except Versao_BaseDados opens the connection, runs its commands one after another, then closes
 * it. Every reader must be closed before the next command reuses the same connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Npgsql;
using System.Windows.Forms;
using Envia_Preco_Bomba.DAO.Objetos;

namespace Envia_Preco_Bomba.DAO
{
    public class Dados
    {
        /// <summary>
        /// Returns one entry per row of the installation control table; the list is empty, never
        /// null, when there are no rows.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<ControleInstalacao> ListaControle()
        {
            List<ControleInstalacao> Lista_Controle = new List<ControleInstalacao>();

            // Needed before ExecuteReader, because FecharConexao leaves the shared connection
            // closed after every method.
            ConexaoBranolixSql.Ativa_Testar_Conexao();
            String Query = "select * from sis_controle_instalacao";
            using (NpgsqlCommand Comando = new NpgsqlCommand(Query, ConexaoBranolixSql.Conexao))
            using (NpgsqlDataReader Read_Controle = Comando.ExecuteReader())
            {
                //Lê todos os resultados se encontrados
                if (Read_Controle.HasRows)
                {
                    while (Read_Controle.Read())
                    {
                        ControleInstalacao Controle = new ControleInstalacao();
                        Controle.NomeComputador = Read_Controle["nome_computador"].ToString();
                        Controle.NomePrograma = Read_Controle["programa"].ToString();
                        Lista_Controle.Add(Controle);
                    }
                }
            }

            //Fecha a conexão a cada execução completa
            ConexaoBranolixSql.FecharConexao();
            return Lista_Controle;
        }


        /// <summary>
        /// Lists nozzles not marked deleted, ordered by nozzle number. Inner joins drop any nozzle
        /// whose tank, tank product or pump row is missing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<Bico> Lista_Bicos()
        {
            List<Bico> Lista_Bico = new List<Bico>();

            ConexaoBranolixSql.Ativa_Testar_Conexao();
            // The CASE takes the item price column that matches the nozzle's level 1 to 5. Any
            // other level yields NULL, which ToString turns into an empty string.
            String Query = @"select 
			            bc.numero, bc.codigo_bico_automacao, bc.denominacao,  
			            it.codigo as codigo_produto, it.descricao as descricao_produto, 
						bc.nivel_preco,
						case 
						 when bc.nivel_preco = 1 then it.preco
						 when bc.nivel_preco = 2 then it.preco_2
						 when bc.nivel_preco = 3 then it.preco_3
						 when bc.nivel_preco = 4 then it.preco_4
						 when bc.nivel_preco = 5 then it.preco_5
						END as  preco,						 
			            le.numero_tanque, le.denominacao as tanque_descricao,
			            bomba.numero as bomba_combustivel, bomba.fabricante

			            from bico_combustivel bc

			            inner join local_estoque le
			            on bc.id_tanque = le.id_local_estoque

			            inner join item it
			            on le.id_item_tanque = it.id_item

			            inner join bomba_combustivel bomba
			            on bc.id_bomba_combustivel = bomba.id_bomba_combustivel

			            where
			            bc.registro_excluido = 'N' and
			            it.registro_excluido = 'N'

			            order by 
			            bc.numero";
            using (NpgsqlCommand Comando = new NpgsqlCommand(Query, ConexaoBranolixSql.Conexao))
            using (NpgsqlDataReader Read_Bico = Comando.ExecuteReader())
            {
                //Lê todos os resultados se encontrados
                if (Read_Bico.HasRows)
                {
                    while (Read_Bico.Read())
                    {
                        Bico bico = new Bico();
                        // The mixed-case names still match the lower-case result columns, because
                        // the reader's name lookup falls back to a case-insensitive match.
                        bico.numero = Read_Bico["numero"].ToString();
                        bico.Codigo_Bico_Automacao = Read_Bico["Codigo_Bico_Automacao"].ToString();
                        bico.Denominacao = Read_Bico["Denominacao"].ToString();
                        bico.Codigo_Produto = Read_Bico["Codigo_Produto"].ToString();
                        bico.Descricao_Produto = Read_Bico["Descricao_Produto"].ToString();
                        bico.Nivel = Read_Bico["nivel_preco"].ToString();
                        bico.Preco = Read_Bico["preco"].ToString();
                        bico.Numero_Tanque = Read_Bico["Numero_Tanque"].ToString();
                        bico.Tanque_Descricao = Read_Bico["Tanque_Descricao"].ToString();
                        bico.Bomba_combustivel = Read_Bico["bomba_combustivel"].ToString();
                        bico.Fabricante = Read_Bico["fabricante"].ToString();

                        // Removes the decimal comma and left-pads with zeros to at least four
                        // characters: "5,49" becomes "0549", "5,499" stays "5499", and a NULL
                        // price becomes "0000". Only a comma is removed, so a period-separated
                        // culture would keep its separator.
                        bico.Preco = bico.Preco.Replace(",", "").PadLeft(4, '0');
                        Lista_Bico.Add(bico);
                    }
                }
            }

            //Fecha a conexão a cada execução completa
            ConexaoBranolixSql.FecharConexao();
            return Lista_Bico;
        }

        /// <summary>
        /// Reads three settings rows into one object. The serial port and concentrator IP keys end
        /// with this machine's name, so each workstation keeps its own values. If a row is missing,
        /// that property stays unset; if several rows match, the last one read wins.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Sis_Parametros Configuracao_Atual()
        {
            Sis_Parametros Confg = new Sis_Parametros();

            ConexaoBranolixSql.Ativa_Testar_Conexao();

            string Query = "select valor_alfanumerico from sis_parametro where id_parametro = @id_parametro";
            using (NpgsqlCommand Comando = new NpgsqlCommand(Query, ConexaoBranolixSql.Conexao))
            {
                // The key is a fixed prefix plus the lowercased machine name, so a machine named
                // CAIXA01 reads the key ending in caixa01.
                Comando.Parameters.AddWithValue("id_parametro", "companytec.porta_serial." + Environment.MachineName.ToLower());
                NpgsqlDataReader Read_Confg = Comando.ExecuteReader();
                if (Read_Confg.HasRows)
                {
                    while (Read_Confg.Read())
                    {
                        Confg.Porta_COM_Companytec = Read_Confg["valor_alfanumerico"].ToString();
                    }
                }

                // This reader is outside a using block, so it is closed explicitly before the next
                // command reuses the connection.
                Read_Confg.Close();
            }

            // The company name key is fixed rather than per machine.
            Query = "select valor_alfanumerico from sis_parametro where id_parametro = 'razao_social_empresa'";
            using (NpgsqlCommand Comando = new NpgsqlCommand(Query, ConexaoBranolixSql.Conexao))
            {
                NpgsqlDataReader Read_Confg = Comando.ExecuteReader();
                if (Read_Confg.HasRows)
                {
                    while (Read_Confg.Read())
                    {
                        Confg.Empresa = Read_Confg["valor_alfanumerico"].ToString();
                    }
                }

                Read_Confg.Close();
            }

            Query = "select valor_alfanumerico from sis_parametro where id_parametro = @id_parametro";
            using (NpgsqlCommand Comando = new NpgsqlCommand(Query, ConexaoBranolixSql.Conexao))
            {
                Comando.Parameters.AddWithValue("id_parametro", "companytec.ip_concentrador." + Environment.MachineName.ToLower());
                NpgsqlDataReader Read_Confg = Comando.ExecuteReader();
                if (Read_Confg.HasRows)
                {
                    while (Read_Confg.Read())
                    {
                        Confg.IP_Companytec = Read_Confg["valor_alfanumerico"].ToString();
                    }
                }

                Read_Confg.Close();
            }

            //Fecha a conexão a cada execução completa
            ConexaoBranolixSql.FecharConexao();
            return Confg;
        }

        /// <summary>
        /// Returns the last label read, or an empty string when the table has no rows. It neither
        /// opens nor closes the connection, so the caller must have it open.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public String Versao_BaseDados()
        {
            String Valor = "";

            String Query = "select label_versao_atual from sis_controle_versao";
            using (NpgsqlCommand Comando = new NpgsqlCommand(Query, ConexaoBranolixSql.Conexao))
            {
                NpgsqlDataReader Read_Confg = Comando.ExecuteReader();
                if (Read_Confg.HasRows)
                {
                    while (Read_Confg.Read())
                    {
                        // If a row fails to read, Valor keeps the value from the previous row.
                        try
                        {
                            Valor = Read_Confg["label_versao_atual"].ToString();
                        }
                        catch
                        {
                        }
                    }
                }
                Read_Confg.Close();
            }
            return Valor;
        }

    }
}
