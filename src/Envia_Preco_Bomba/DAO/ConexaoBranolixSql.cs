/*
 * Keeps one static PostgreSQL connection shared by the whole program. CriarConexao builds it once,
 * and each data method calls Ativa_Testar_Conexao before querying and FecharConexao afterwards.
 * CriarConexao must run first, because the other methods use the connection without a null check.
 */
using System;
using Npgsql;
using System.Windows.Forms;
using DatabaseCredentials;

namespace Envia_Preco_Bomba.DAO
{
    public static class ConexaoBranolixSql
    {
        /// <summary>
        /// Created once and reused; only Close is called on it, never Dispose, so it can be
        /// reopened for the next query.
        /// </summary>
        private static NpgsqlConnection _conexao;
        private static String _stringConexao;

        private static string _nomeEmpresa;
        public static string NomeEmpresa
        {
            set { _nomeEmpresa = value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _nomeEmpresa; }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void CriarConexao()
        {
            // Later calls do nothing once the connection exists, so a host changed afterwards is
            // not picked up.
            if (_conexao == null)
            {
                // An empty host falls back to the local machine and is written back through
                // SetDbHost, so later reads see the same value.
                if (string.IsNullOrEmpty(DbCredentials.GetDbHost()))
                    DbCredentials.SetDbHost("127.0.0.1");

                _stringConexao = "Server=" + DbCredentials.GetDbHost() + ";Port=5432;User Id=postgres;Password=" + DbCredentials.GetDbPassword() + ";Database=frentecaixa_db";
                _conexao = new NpgsqlConnection(_stringConexao);

            }
        }

        //Permite acesar os métodos de conexão através da classe de Conexão
        public static NpgsqlConnection Conexao
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _conexao; }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void Ativa_Testar_Conexao()
        {
            // Open is attempted only when the state is neither Open nor Executing: Closed opens,
            // while Open is left alone.
            bool Fechada = _conexao.State != System.Data.ConnectionState.Open;
            bool naoEmExecucao = _conexao.State != System.Data.ConnectionState.Executing;

            try
            {
                if ((Fechada == true) && (naoEmExecucao == true))
                {
                    ConexaoBranolixSql._conexao.Open();
                }
            }
            catch (Exception ex)
            {
                // Rethrows as a plain Exception with the driver message appended to a fixed
                // prefix.
                throw new Exception("Erro ao Abrir ou Testar Conexão... " + ex.Message);
            }
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void FecharConexao()
        {
            try
            {
                // Close errors are swallowed so every data method can call this unconditionally at
                // its end.
                _conexao.Close();
            }
            catch
            {

            }
        }

    }
}
