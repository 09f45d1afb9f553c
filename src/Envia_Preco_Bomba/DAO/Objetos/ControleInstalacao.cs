/*
 * Holds one row of the installation control table: the computer name and the program column, both
 * as text filled by ListaControle. A NULL column arrives as an empty string, because the reader
 * value is converted with ToString.
 */
using System;

namespace Envia_Preco_Bomba.DAO.Objetos
{
    public class ControleInstalacao
    {
        private String _nomeComputador;
        private String _nomePrograma;

        public String NomeComputador
        {
            get { return _nomeComputador; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { _nomeComputador = value; }
        }

        public String NomePrograma
        {
            get { return _nomePrograma; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { _nomePrograma = value; }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ControleInstalacao()
        {
            
        }

    }
}
