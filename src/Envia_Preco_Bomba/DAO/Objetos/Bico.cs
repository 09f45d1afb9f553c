/*
 * Holds one fuel nozzle row from the nozzle query, with every column kept as text, plus two fields
 * for send state. The data layer fills only the text fields. Tentativas_Envios therefore starts at
 * zero and Preco_oK at false for every freshly read nozzle.
 */
using System;

namespace Envia_Preco_Bomba.DAO.Objetos
{
    public class Bico
    {

        /// <summary>
        /// Nozzle number as text; the list arrives ordered by this column, but as text it would not
        /// sort numerically if re-sorted here.
        /// </summary>
        private String _numero;
        /// <summary>
        /// Nozzle code from codigo_bico_automacao, kept separate from the nozzle number.
        /// </summary>
        private String _codigoBicoAutomacao;
        private String _denominacao;
        /// <summary>
        /// Code of the product stored in the nozzle's tank, reached through the tank join rather
        /// than from the nozzle itself.
        /// </summary>
        private String _codigoProduto;
        private String _descricaoProduto;
        /// <summary>
        /// Digits-only price of at least four characters: a read value of "5,49" is stored as
        /// "0549", and a missing price as "0000".
        /// </summary>
        private String _preco;
        /// <summary>
        /// Price level 1 to 5 that chose which item price column filled the price; any other value
        /// leaves the price at "0000".
        /// </summary>
        private String _nivel;
        /// <summary>
        /// Tank number and, in the next field, its description, both taken from the stock location
        /// the nozzle draws from.
        /// </summary>
        private String _numeroTanque;
        private String _tanqueDescricao;
        /// <summary>
        /// Pump number from the pump join; the next field holds that pump's manufacturer.
        /// </summary>
        private String _bombaCombustivel;
        private String _fabricante;
        /// <summary>
        /// Not set by the data layer, so it is zero for each newly read nozzle.
        /// </summary>
        private Int32 _tentativasEnvios;
        /// <summary>
        /// Likewise starts false, because nothing in the data layer sets it.
        /// </summary>
        private bool _precoOk;

        public String numero
        {
            set { _numero = value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _numero; }
        }

        public String Codigo_Bico_Automacao
        {
            set { _codigoBicoAutomacao = value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _codigoBicoAutomacao; }
        }

        public String Denominacao
        {
            set { _denominacao = value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _denominacao; }
        }

        public String Codigo_Produto
        {
            set { _codigoProduto = value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _codigoProduto; }
        }

        public String Descricao_Produto
        {
            set { _descricaoProduto = value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _descricaoProduto; }
        }

        public String Preco
        {
            set { _preco = value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _preco; }
        }

        public String Nivel
        {
            set { _nivel = value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _nivel; }
        }

        public String Numero_Tanque
        {
            set { _numeroTanque = value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _numeroTanque; }
        }

        public String Tanque_Descricao
        {
            set { _tanqueDescricao = value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _tanqueDescricao; }
        }

        public String Bomba_combustivel
        {
            set { _bombaCombustivel = value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _bombaCombustivel; }
        }

        public String Fabricante
        {
            set { _fabricante = value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _fabricante; }
        }

        public Int32 Tentativas_Envios
        {
            set { _tentativasEnvios = value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _tentativasEnvios; }
        }

        public bool Preco_oK
        {
            set { _precoOk = value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _precoOk; }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Bico()
        {
            
        }

    }
}
