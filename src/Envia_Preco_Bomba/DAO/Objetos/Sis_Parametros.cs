/*
 * Property bag of system settings: COM port names for ECF, thermal printer and Companytec, plus
 * Companytec IP, identifier type and configuration, and Empresa; each property starts null.
 */
namespace Envia_Preco_Bomba.DAO.Objetos
{
	public class Sis_Parametros
	{
		public string Porta_COM_ECF
		{
			get;
			set;
		}

		public string Porta_COM_Impressora_Termica
		{
			get;
			set;
		}

		public string Porta_COM_Companytec
		{
			get;
			set;
		}

		public string IP_Companytec
		{
			get;
			set;
		}

		public string Tipo_Identificador_Online_Companytec
		{
			get;
			set;
		}

		public string Configuracao_Companytec
		{
			get;
			set;
		}

		public string Empresa
		{
			get;
			set;
		}

		public Sis_Parametros()
		{
		}
	}
}
