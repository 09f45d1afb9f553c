using Envia_Preco_Bomba.DAO;
using Envia_Preco_Bomba.DAO.Objetos;
using Npgsql;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace Envia_Preco_Bomba
{
    public partial class Tela_Principal : Form
    {
        /// <summary>
        /// Filled in the constructor with the serial port names the machine reports; PortCount
        /// holds how many there are.
        /// </summary>
        public static string[] PortNames;
        public static int PortCount;
        /// <summary>
        /// Current state of the SimpleFrame_Tick state machine; 0 restarts discovery and 100 is the
        /// idle wait.
        /// </summary>
        public static int StateMachine;
        /// <summary>
        /// Counts timer ticks since the last command was sent. EnviaAuto resets it, and
        /// SimpleFrame_Tick treats a value above 100 as no reply.
        /// </summary>
        public static int RxTimeOut;
        /// <summary>
        /// Counts idle ticks in state 100; after 150 of them the state machine starts over at 0.
        /// </summary>
        public static int WaitTimeOut;
        /// <summary>
        /// Shared receive buffer for both serial and TCP replies. The readers always leave one slot
        /// free so RecebeResposta can write a terminating '\0' at RxBuf[RxLen].
        /// </summary>
        public static char[] RxBuf = new char[1000];
        /// <summary>
        /// Number of valid chars in RxBuf. EnviaAuto resets it to 0 so each reply starts at index
        /// 0, where RecebeResposta looks for '('.
        /// </summary>
        public static int RxLen;
        /// <summary>
        /// Set by ConectarIP after a TCP connection succeeds and cleared by buttonFechar_Click.
        /// ProcuraPorta reads nothing while it is false.
        /// </summary>
        public static bool IsConnected;
        /// <summary>
        /// Static connection and stream shared by every method that sends or reads. stream is only
        /// assigned once Connect has succeeded.
        /// </summary>
        public static TcpClient tcpConnection;
        public static NetworkStream stream;

        /* diversas Variaveis */
        string RespostaComando;
        /// <summary>
        /// TCP port used by ConectarIP; CarregamentoIP91 replaces it with the ini value when that
        /// configuration is applied.
        /// </summary>
        int Porta_Le_Set = 1771;
        /// <summary>
        /// Folder where the optional price-format file is looked for; it is also the first
        /// candidate folder for the config search in IniciarLog.
        /// </summary>
        static string Caminho_Sistema_Frente_de_Caixa = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), "Windows Manager");
        /// <summary>
        /// Starts as the log directory. IniciarLog turns it into the full log file path, and
        /// FrmPrincipal_FormClosing points it at the renamed file.
        /// </summary>
        static string Nome_Arquivo_Log_LOCAL = Path.Combine(System.Windows.Forms.Application.StartupPath, "Log Envia Preco");
        /// <summary>
        /// Name of the first service whose name contains "POSTGRE", in any case, found by
        /// PegaServicos_no_PC; it stays empty when none is found.
        /// </summary>
        static string ServicoPostgres = "";
        static string caminho_arquivo_INI = Path.Combine(System.Windows.Forms.Application.StartupPath, "Configuracao.ini");
        /// <summary>
        /// Whether this file exists decides how ComandosEnviarPrecos formats a 4-digit price.
        /// </summary>
        static string caminho_Arquivo2A2E = Path.Combine(Caminho_Sistema_Frente_de_Caixa, "Comando2A2E.txt");
        /// <summary>
        /// Exact service name compared in CarregaVariaveis; a match sets tem_companytec.
        /// </summary>
        static string ServicoCompanytec = "Solralor - Automação de Bombas CompanyTec - Frente de Caixa";
        /// <summary>
        /// Exact service name compared in CarregaVariaveis; a match sets tem_novo.
        /// </summary>
        static string ServicoNovo = "Solralor - Automação de Bombas - Frente de Caixa";

        /// <summary>
        /// These two flags are set from the installed services and are used to write log lines in
        /// ComandosEnviarPrecos.
        /// </summary>
        bool tem_companytec = false;
        bool tem_novo = false;
        
        /// <summary>
        /// Nozzle list loaded from dados on connect; ListarPrecosAtuais and ComandosEnviarPrecos
        /// walk it in this order.
        /// </summary>
        private List<Bico> Todos_Bicos;
        /// <summary>
        /// Created in IniciarLog; Gravar_Arq and every log call depend on it existing.
        /// </summary>
        GravarLog gravarLog;
        Sis_Parametros ParametrosCNFe;
        /// <summary>
        /// Set true by ConectarIP once the TCP connection is up; buttonOpenPort_Click decides
        /// success only from this flag.
        /// </summary>
        bool Conectar_Concentrador_OK = false;
        /// <summary>
        /// Set true when at least one nozzle is listed, and set false after a fully successful
        /// send.
        /// </summary>
        bool Comandos_Retorno_OK = false;
        Dados dados;

        /// <summary>
        /// The order matters: InitializeComponent must create the controls before CarregaVariaveis
        /// hides and fills them.
        /// </summary>
        public Tela_Principal()
        {
            InitializeComponent();
            // Runs before CriaArquivoIniPadrao, so on a first run the ini read in
            // LoadParametrosFromDB finds no file. That read is wrapped in try/catch, and the
            // defaults written afterwards keep the configuration inactive anyway.
            CarregaVariaveis();
            CriaArquivoIniPadrao();

            this.Text = "Envia Preço versão: " + System.Windows.Forms.Application.ProductVersion;

            /* pega a lista de portas seriais que existe no micro. */
            PortNames = SerialPort.GetPortNames();
            PortCount = PortNames.Length;
            // Created up front so the tcpConnection.Connected checks in EnviaAuto and
            // SimpleFrame_Tick don't hit null before any connection.
            tcpConnection = new TcpClient();
        }

        /// <summary>
        /// Writes a default ini only when none exists: configuration inactive ("NAO"), a default
        /// address and port 1771. Any failure is ignored, so the program runs without the file.
        /// </summary>
        private void CriaArquivoIniPadrao()
        {
            if (!File.Exists(caminho_arquivo_INI))
            {
                try
                {
                    FileStream fs = new FileStream(caminho_arquivo_INI, FileMode.Create);
                    fs.Close();
                    var ini = new LerGravarArquivoIni(caminho_arquivo_INI);
                    ini.WriteString("Automacao", "Configuracao Ativa", "NAO");
                    ini.WriteString("Automacao", "IP", "192.168.0.91");
                    ini.WriteString("Automacao", "Porta", "1771");
                }
                catch { }
            }
        }

        /// <summary>
        /// Copies the ini IP into txtEndereco and the ini port into Porta_Le_Set, which ConectarIP
        /// uses next. LoadParametrosFromDB calls it only when the ini says "SIM" or the database IP
        /// is loopback or contains ':'. A read failure leaves both values as they were.
        /// </summary>
        private void CarregamentoIP91()
        {
            try
            {
                var ini = new LerGravarArquivoIni(caminho_arquivo_INI);
                string ip = ini.ReadString("Automacao", "IP");
                int Porta = ini.ReadInteger("Automacao", "Porta");
                txtEndereco.Text = ip;
                Porta_Le_Set = Porta;
            }
            catch { }
        }

        /// <summary>
        /// Sends a command over serial if that port is open, else over TCP. It returns true once
        /// the command is written and false when neither link is up or the write throws.
        /// </summary>
        private bool EnviaAuto(string cmd)
        {
            /* envia os comando e seta a maquina de estados */
            try
            {
                if (serialPort.IsOpen)
                {
                    // Drops stale bytes so the next reply read into RxBuf belongs to this command.
                    serialPort.DiscardInBuffer();
                    serialPort.Write(cmd);
                    // Resetting both counters restarts the reply timeout and makes the reply fill
                    // RxBuf from index 0.
                    RxTimeOut = 0;
                    RxLen = 0;
                    return true;
                }
                else if (tcpConnection.Connected)
                {
                    // Bytes are ASCII-encoded; the count passed is the string length.
                    stream.Write(Encoding.ASCII.GetBytes(cmd), 0, cmd.Length);
                    RxTimeOut = 0;
                    RxLen = 0;
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                /* deu erro envia o comando, entao fecha a serial */
                try { serialPort.Close(); } catch (Exception) { }
                // Any write error closes the serial port, so later sends go over TCP or fail.
                return false;
            }
        }

        /// <summary>
        /// Returns true only when RxBuf holds a reply that starts with '(' and ends with ')'. It
        /// then stores it in RespostaComando and logs it. If the reply is not yet complete, it
        /// pulls in whatever has arrived through ProcuraPorta and returns false, so callers poll it
        /// in a loop. When no framed reply arrives, RespostaComando keeps its earlier value.
        /// </summary>
        private bool RecebeResposta()
        {
            /* espera uma resposta que comece com '(' e termina com ')', os comando PAlink comecao e terminao com '(' e ')' */
            if (RxLen > 0 && RxLen < RxBuf.Length)
            {
                /* nao deu o timeout esperando pela resposta, da uma conferida */
                if (RxBuf[0] == '(' && RxBuf[RxLen - 1] == ')')
                {
                    /* recebeu uma resposta valida */
                    RxBuf[RxLen] = '\0';
                    // Only the first RxLen chars become the reply; stray '\0' chars are then
                    // removed.
                    string localBuf = new string(RxBuf, 0, RxLen);
                    RespostaComando = localBuf.Replace("\0", "");
                    Gravar_Arq("RX: " + RespostaComando);

                    return true;
                }
                else
                {
                    /* essa nao eh a resposta esperada pode ser o echo do comando ou parte da resposta, le o resto */
                    ProcuraPorta(null, null);
                    return false;
                }
            }
            else
            {
                /* ainda nao chegou resposta, le os dados recebidos */
                ProcuraPorta(null, null);
                return false;
            }
        }

        /// <summary>
        /// Uses the text in txtEndereco as a serial port name, opens it at 9600 baud and enables
        /// the ProcuraPorta polling timer. DTR is raised only after Open, and if raising it throws
        /// it is set back to false.
        /// </summary>
        private void serialPort_SelectionChangeCommitted(object sender, EventArgs e)
        {
            /* poe as variaveis necessarias no estado inicial e tenta abrir a porta serial */
            /* fecha a porta serial caso esteja aberta */
            if (serialPort.IsOpen) serialPort.Close();
            // Stops the frame timer and resets the state machine before reopening, so no tick runs
            // against a half-configured port.
            StateMachine = 0;
            tmr_ReadSerialPort.Enabled = false;

            try
            {
                serialPort.PortName = txtEndereco.Text.Trim();
                serialPort.BaudRate = 9600;
                serialPort.DtrEnable = false;
                serialPort.Open();
                try { serialPort.DtrEnable = true; } catch (Exception) { serialPort.DtrEnable = false; }
                statusLabel.Text = "Status: Porta Aberta!";
                timer.Enabled = true;
            }
            catch (Exception)
            {
                MessageBox.Show("Erro, a porta " + txtEndereco.Text.Trim() + " não pode ser aberta, talvez esteja ocupada...");
            }
        }

        /// <summary>
        /// Closes the serial port, resets the state machine and starts SimpleFrame_Tick every 10
        /// ms; in this file this is the only place that timer is turned on.
        /// </summary>
        private void buttonClosePort_Click(object sender, EventArgs e)
        {
            /* fecha a porta serial e poe as variaveis no estado inicial */
            if (serialPort.IsOpen) serialPort.Close();
            serialPort.DtrEnable = false;
            statusLabel.Text = "Status: Porta Fechada.";
            StateMachine = 0;
            tmr_ReadSerialPort.Enabled = true;
            tmr_ReadSerialPort.Interval = 10;
        }

        /// <summary>
        /// State machine run by the timer. States 0 and 1 send "(&amp;S)" and wait for any framed
        /// reply. State 2 sends "(&amp;A)" and moves to 5, which waits for a reply. State 99 starts
        /// the idle wait and state 100 counts 150 ticks before starting over. A wait state that
        /// sees more than 100 ticks with no reply goes back to its send state.
        /// </summary>
        private void SimpleFrame_Tick(object sender, EventArgs e)
        {
            /* maquina de estado para envio/recepcao de comando */
            if ((serialPort.IsOpen == false) && (tcpConnection.Connected == false)) return;

            // Example: 0 sends "(&S)" and moves to 1; a framed reply moves it to 2. Sending "(&A)"
            // moves it to 5, a reply moves it to 99, and after 150 idle ticks it is back at 0.
            switch (StateMachine)
            {
                case 0: /* envia (&S) detecta controlador no endereco */
                    if (EnviaAuto("(&S)"))
                    {
                        StateMachine = 1;
                    }
                    break;

                case 1: /* caso controlador nao responda envia o comando de descoberta novamente */
                    if (RecebeResposta())
                    {
                        StateMachine = 2;
                    }
                    else if (RxTimeOut > 100)
                    {
                        /* caso nao tenha sido detectado da Timeout e tenta novamente */
                        StateMachine = 0; RxLen = 0; RxTimeOut = 0;
                    }
                    break;
                case 2: /* envia (&A) para detectar o controlador automatico */
                    if (EnviaAuto("(&A)"))
                    {
                        StateMachine = 5;
                    }
                    break;
                case 3:
                    /* Recebe a resposta do (&A) para ver com o controlador eh automatico e da o inicio */
                    if (RecebeResposta())
                    {
                        // Checks the first three chars for the exact reply "(0)".
                        if (RxBuf[0] == '(' && RxBuf[1] == '0' && RxBuf[2] == ')')
                        {
                            StateMachine = 99;
                        }
                        else
                            StateMachine = 5;
                    }
                    else if (RxTimeOut > 100)
                    {
                        StateMachine = 2; RxLen = 0; RxTimeOut = 0;
                    }
                    break;
                case 4:
                    if (EnviaAuto("(&I)"))
                    {
                        StateMachine = 2;
                    }
                    break;
                case 5: /* pega a resposta do teste para ver se o controlador autorizou o uso da automacao... */
                    // Whatever the reply is, this state moves to 99.
                    if (RecebeResposta())
                    {
                        string GlobalBuf = new string(RxBuf);
                        if (GlobalBuf != "(0)")
                        {
                            StateMachine = 99;
                        }
                        else StateMachine = 99;
                    }
                    else if (RxTimeOut > 100)
                    {
                        /* caso nao de resposta etxa o timeout e tenta novamente */
                        StateMachine = 2; RxLen = 0; RxTimeOut = 0;
                    }
                    break;
                case 99:
                    WaitTimeOut = 0;
                    StateMachine = 100;
                    break;
                case 100: /* Maquina de estado parada, aguarda para reiniciar */
                    // At the designer's 10 ms interval, 150 ticks is a nominal 1.5 s pause before
                    // rediscovery.
                    WaitTimeOut++;

                    if (WaitTimeOut > 150)
                    {
                        StateMachine = 0;
                    }
                    break;
            }
            /* incrementa o Timout global usado para repetir os comandos */
            RxTimeOut++;
        }

        /// <summary>
        /// Appends waiting serial bytes to RxBuf, capped at RxBuf.Length - 1 - RxLen. Example: with
        /// RxLen at 995 and 20 bytes waiting, it reads 4 and keeps slot 999 free for the '\0'.
        /// </summary>
        private void serialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            /* sempre que recebe um byte da porta serial */
            int dataLength = Math.Min(serialPort.BytesToRead, RxBuf.Length - 1 - RxLen);
            if (dataLength > 0)
            {
                RxLen += serialPort.Read(RxBuf, RxLen, dataLength);
            }
        }

        /// <summary>
        /// Tears down any earlier link, then connects to txtEndereco:Porta_Le_Set over TCP. Connect
        /// blocks the UI thread until it succeeds or throws, and a failure is only logged. On
        /// success it takes the stream, marks the link connected, starts the ProcuraPorta timer and
        /// sets Conectar_Concentrador_OK.
        /// </summary>
        private void ConectarIP(object sender, EventArgs e)
        {
            tmr_ReadSerialPort.Enabled = false;

            if (IsConnected == true)
            {
                //Desconecta Primeiro
                if (serialPort.IsOpen == true)
                    serialPort.Close();
                else
                {
                    //closes the connection.
                    tcpConnection.Close();
                }
            }
            IsConnected = false;

            try
            {
                // A new client is needed on every attempt because a closed TcpClient cannot
                // connect again.
                tcpConnection = new TcpClient();
                tcpConnection.Connect(txtEndereco.Text, Porta_Le_Set);
            }
            catch (Exception)
            {
                Gravar_Arq("Error :" + txtEndereco.Text);
            }

            if (tcpConnection.Connected)
            {
                /* Conectado, inicia maquina de estado */
                stream = tcpConnection.GetStream();
                IsConnected = true;
                timer.Enabled = true;
                Conectar_Concentrador_OK = true;
            }
        }

        /// <summary>
        /// Reads whatever has arrived into RxBuf after the RxLen chars already there. It does
        /// nothing unless IsConnected is set, and it is called both by the timer and directly by
        /// RecebeResposta.
        /// </summary>
        private void ProcuraPorta(object sender, EventArgs e)
        {
            /* le os dados recebidos do concentrador pela serial ou pela conexao IP */
            byte[] RxBufTemp = new byte[1024];

            //Se Nao esta conectado sai...
            if (IsConnected == false) return;

            if (serialPort.IsOpen == true) //Caso a Conexao seja por Serial
            {
                // The cap leaves one free slot in RxBuf for the '\0' that RecebeResposta writes.
                int dataLength = Math.Min(serialPort.BytesToRead, RxBuf.Length - 1 - RxLen);
                if (dataLength > 0)
                {
                    RxLen += serialPort.Read(RxBuf, RxLen, dataLength);
                }
            }
            else //Caso a Conexao seja por IP
            {
                // Reads at most the bytes already available, so the Read below does not wait for
                // more data.
                int dataLength = Math.Min(tcpConnection.Available, RxBuf.Length - 1 - RxLen);

                if (dataLength > 0)
                {
                    // TCP bytes go into a scratch array first and are then decoded to chars; for
                    // ASCII replies one byte gives one char, so RxLen grows by the byte count.
                    int lidos = stream.Read(RxBufTemp, 0, dataLength);

                    /* Atualizar o Array Principal de Recebimento, depois do que ja chegou */
                    RxLen += System.Text.Encoding.UTF8.GetChars(RxBufTemp, 0, lidos, RxBuf, RxLen);

                }
            }
        }

        /// <summary>
        /// Stops both timers, closes the stream and the client, and sets tcpConnection to null. An
        /// exception is logged and shown to the user instead of being passed on.
        /// </summary>
        private void buttonFechar_Click(object sender, EventArgs e)
        {
            try
            {
                tmr_ReadSerialPort.Enabled = false;
                timer.Enabled = false;
                IsConnected = false;
                tcpConnection.GetStream().Close();
                tcpConnection.Close();
                tcpConnection = null;

                gravarLog.Gravar("Fechar Conexão TPC IP");
            }
            catch (Exception ex)
            {
                gravarLog.Gravar("Fechar Conexão TPC IP Exceção: " + ex.Message);
                System.Windows.Forms.MessageBox.Show("Exceção: " + ex.Message);
            }
        }

        /// <summary>
        /// If the reply does not start with "(0)", it reads four 2-char hex fields at offsets 5, 7,
        /// 9 and 11 and logs them as dotted decimals; for example "1F" becomes 31. A short reply or
        /// bad hex is caught and logged.
        /// </summary>
        private void ConverterHexDecIP()
        {
            try
            {
                if (RespostaComando.Substring(0, 3) != "(0)")
                {
                    string strPart1 = RespostaComando.Substring(5, 2);
                    int p1 = Convert.ToInt32(strPart1, 16);
                    string strPart2 = RespostaComando.Substring(7, 2);
                    int p2 = Convert.ToInt32(strPart2, 16);
                    string strPart3 = RespostaComando.Substring(9, 2);
                    int p3 = Convert.ToInt32(strPart3, 16);
                    string strPart4 = RespostaComando.Substring(11, 2);
                    int p4 = Convert.ToInt32(strPart4, 16);

                    Gravar_Arq("IP Concentrador: " + p1.ToString() + "." + p2.ToString() + "." + p3.ToString() + "." + p4.ToString() + "\r\n");
                }
            }
            catch (Exception ex)
            {
                Gravar_Arq("Erro Converter Hexa para Decimal. " + ex.Message);

            }
        }

        /// <summary>
        /// Sends a command and busy-waits for its reply on the UI thread. It calls RecebeResposta
        /// directly rather than relying on the timers, whose ticks cannot run during the loop. The
        /// reply is left in RespostaComando for the caller.
        /// </summary>
        private void ComandosRespostas(string Comando)
        {
            // Commands carrying "KK" get a checksum in place of it. The parentheses and every "KK"
            // are removed, the ASCII codes of what remains are summed, and the last two hex digits
            // of the sum are appended. Example: "(&SKK)" becomes "&S", 38 + 83 = 121 = 0x79, and
            // the command sent is "(&S79)".
            if (Comando.Contains("KK"))
            {
                int comandTot = 0;
                Comando = Comando.Replace("(", "");
                Comando = Comando.Replace(")", "");
                Comando = Comando.Replace("KK", "");

                byte[] bytesComando = Encoding.ASCII.GetBytes(Comando);

                foreach (byte c in bytesComando)
                {
                    comandTot = comandTot + c;
                }
                string Retorno2Digitos = comandTot.ToString("X2");
                // "X2" gives at least two digits; a sum of 256 or more has more. For example 300
                // is "12C", of which "2C" is kept.
                if (Retorno2Digitos.Length > 2)
                {
                    try
                    {
                        Retorno2Digitos = Retorno2Digitos.Substring(Retorno2Digitos.Length - 2, 2);
                    }
                    catch
                    {
                        Retorno2Digitos = "KK";
                    }
                }
                Comando = "(" + Comando + Retorno2Digitos + ")";
            }

            Gravar_Arq("TX: " + Comando);
            if (EnviaAuto(Comando))
            {

                int i = 0;
                // Stops at the first framed reply or after about a million polls, whichever comes
                // first. The send itself is not retried.
                while (true)
                {
                    if (RecebeResposta())
                    {
                        Gravar_Arq("Recepção: " + i.ToString());
                        break;
                    }
                    if (i++ > 1000000) { break; }
                }
            }
            else
            {
                Gravar_Arq("Erro enviar comando " + Comando);
            }
        }

        /// <summary>
        /// Clears and hides the price view until a connection succeeds, then sets up logging, the
        /// data object, the PostgreSQL check and the parameters. Last, it scans the installed
        /// services for the two exact names, stopping early once both are found.
        /// </summary>
        private void CarregaVariaveis()
        {
            labelCombustivel.Text = "";
            Painel_Precos.Visible = false;
            btn_Enviar_Precos_e_Cartoes.Visible = false;
            try
            {
                // If IniciarLog throws before gravarLog is created, later Gravar_Arq calls will
                // throw as well.
                IniciarLog();
                dados = new Dados();                
            }
            catch { }

            try
            {
                PegaServicos_no_PC();
            }
            catch { }

            // Runs outside any try here; its own catch handles database failures.
            LoadParametrosFromDB();

            System.ServiceProcess.ServiceController[] servicosPC = System.ServiceProcess.ServiceController.GetServices();
            foreach (var s in servicosPC)
            {
                try
                {
                    if (s.ServiceName == ServicoCompanytec)
                    {
                        tem_companytec = true;
                        if (tem_companytec && tem_novo)
                        {
                            break;
                        }
                    }
                    if (s.ServiceName == ServicoNovo)
                    {
                        tem_novo = true;
                        if (tem_companytec && tem_novo)
                        {
                            break;
                        }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Keeps the first service whose name contains "POSTGRE", in any case. If none is found it
        /// logs, tells the user and kills the process, so the code after it never runs without one.
        /// </summary>
        private void PegaServicos_no_PC()
        {
            //Vendo os Registros dos Servicos
            System.ServiceProcess.ServiceController[] servicosPC = System.ServiceProcess.ServiceController.GetServices();
            foreach (var s in servicosPC)
            {
                if (s.ServiceName.ToUpper().Contains("POSTGRE"))
                {
                    ServicoPostgres = s.ServiceName;
                    break;
                }
            }

            if (ServicoPostgres == "")
            {
                Gravar_Arq("Serviço PostgreSQL não encontrado no computador");
                MessageBox.Show("Serviço PostgreSQL não encontrado no computador");
                Process.GetCurrentProcess().Kill();
            }
        }

        /// <summary>
        /// Loads parameters and chooses the address shown in txtEndereco. A non-empty IP overrides
        /// a non-empty COM value, and the ini values override both when the ini says "SIM" or the
        /// IP is loopback or contains ':'. If anything fails and a PostgreSQL service was found, it
        /// shows the error and ends the process.
        /// </summary>
        private void LoadParametrosFromDB()
        {
            //Testanto Conexao
            ConexaoBranolixSql.CriarConexao();

            try
            {
                //Busca os Parametros
                ConexaoBranolixSql.Ativa_Testar_Conexao();
                // ParametrosCNFe is used later by FrmPrincipal_FormClosing for the log name, so it
                // must be loaded here.
                ParametrosCNFe = dados.Configuracao_Atual();

                if (!string.IsNullOrEmpty(ParametrosCNFe.Porta_COM_Companytec))
                    txtEndereco.Text = ParametrosCNFe.Porta_COM_Companytec;

                if (!string.IsNullOrEmpty(ParametrosCNFe.IP_Companytec))
                    txtEndereco.Text = ParametrosCNFe.IP_Companytec;

                try
                {
                    var ini = new LerGravarArquivoIni(caminho_arquivo_INI);
                    string conf = ini.ReadString("Automacao", "Configuracao Ativa");
                    if (conf.ToUpper().Trim() == "SIM")
                    {
                        CarregamentoIP91();
                    }
                }
                catch { }

                if (!string.IsNullOrEmpty(ParametrosCNFe.IP_Companytec) && (ParametrosCNFe.IP_Companytec.Contains("127.0.0.1") || ParametrosCNFe.IP_Companytec.Contains(":")))
                {
                    CarregamentoIP91();
                }
            }
            catch (Exception ex)
            {
                if (ServicoPostgres != "")
                {
                    Gravar_Arq("Serviço PostgreSQL encontrado, porém não foi possivel conectar a base de dados");
                    MessageBox.Show("\nServiço PostgreSQL encontrado, porém não foi possivel conectar a base de dados.\n\n" + ex.Message, "Informação");
                    Process.GetCurrentProcess().Kill();
                }
            }
        }

        /// <summary>
        /// Creates the log directory if needed and points Nome_Arquivo_Log_LOCAL at a new file
        /// named with the start date and time. It then loads an Adaptive.ini: first from the
        /// program folder, else from the first of seven candidate folders whose file loads without
        /// throwing.
        /// </summary>
        private void IniciarLog()
        {
            if (!Directory.Exists(Nome_Arquivo_Log_LOCAL))
                Directory.CreateDirectory(Nome_Arquivo_Log_LOCAL);

            // From this line on, Nome_Arquivo_Log_LOCAL is a file path, not a folder.
            Nome_Arquivo_Log_LOCAL = Path.Combine(Nome_Arquivo_Log_LOCAL, "Log Cartoes " + DateTime.Now.ToString("dd MM yyyy HHmmss") + ".txt");
            gravarLog = new GravarLog(Nome_Arquivo_Log_LOCAL);
            gravarLog.Gravar("Programa Iniciado");

            //Buscando Adaptive.ini alternativo
            gravarLog.Gravar("Procurando caminho");

            //Caminho padrao, no mesmo local do exe do sistema
            string caminho_arquivo_Adaptive = Path.Combine(System.Windows.Forms.Application.StartupPath, "Adaptive.ini");
            if (File.Exists(caminho_arquivo_Adaptive))
            {
                try
                {
                    EncryptedConfig.ConfigFileReader INIAdaptive = new EncryptedConfig.ConfigFileReader();
                    INIAdaptive.LoadConfigFile(caminho_arquivo_Adaptive);
                }
                catch { }
            }
            else
            {
                List<string> CaminhosAdaptive = new List<string>();
                CaminhosAdaptive.Add(Caminho_Sistema_Frente_de_Caixa);
                CaminhosAdaptive.Add(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Adaptive\Launcher\Frente de Caixa"));
                CaminhosAdaptive.Add(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Adaptive\Frente de Caixa"));
                CaminhosAdaptive.Add(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), @"Adaptive\Launcher\Frente de Caixa"));
                CaminhosAdaptive.Add(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), @"Adaptive\Frente de Caixa"));
                CaminhosAdaptive.Add(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), @"Adaptive\Frente de Caixa"));
                CaminhosAdaptive.Add(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), @"Adaptive\Launcher\Frente de Caixa"));

                foreach (string c in CaminhosAdaptive)
                {
                    if (File.Exists(Path.Combine(c, @"Adaptive.ini")))
                    {
                        caminho_arquivo_Adaptive = Path.Combine(c, @"Adaptive.ini");

                        try
                        {
                            EncryptedConfig.ConfigFileReader INIAdaptive = new EncryptedConfig.ConfigFileReader();
                            INIAdaptive.LoadConfigFile(caminho_arquivo_Adaptive);
                            break;
                        }
                        catch { }

                    }
                }
            }

            // Writes "path found" only when a non-empty database password is available after
            // loading.
            if (DatabaseCredentials.DbCredentials.GetDbPassword() != "")
            {
                gravarLog.Gravar("Caminho encontrado");
            }


        }

        /// <summary>
        /// Hides the form right away, closes the TCP link when the button text shows a connection,
        /// then renames the log with the company name and uploads it. Rename and upload failures
        /// are ignored, so closing always finishes.
        /// </summary>
        private void FrmPrincipal_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.Visible = false;
            this.Refresh();
            // The button text, set on a successful connect, is the only sign of a live connection
            // checked here.
            if (buttonOpenPort.Text == "Conexão Estabelecida")
            {
                buttonFechar_Click(null, null);
            }
            Gravar_Arq("Programa encerrado");

            //renomeia o arquivo de log com o nome da empresa
            try
            {
                FileInfo f = new FileInfo(Nome_Arquivo_Log_LOCAL);

                String Name_Log_Renomeado = ParametrosCNFe.Empresa + " " + f.Name;

                // A rename done as copy, delete and then path update; if the copy fails, the
                // original name is kept and uploaded.
                System.IO.File.Copy(Nome_Arquivo_Log_LOCAL, Path.Combine(f.DirectoryName, Name_Log_Renomeado), true);
                System.IO.File.Delete(Nome_Arquivo_Log_LOCAL);

                Nome_Arquivo_Log_LOCAL = Path.Combine(f.DirectoryName, Name_Log_Renomeado);
            }
            catch { }

            try
            {
                FTP ftp = new FTP();
                ftp.EnviarArquivo("Cartões Identfid", Nome_Arquivo_Log_LOCAL);
            }
            catch { }
        }

        /// <summary>
        /// Connects, sends a "(&amp;S)" probe and judges success only by Conectar_Concentrador_OK.
        /// On failure it lets the user edit the address. On success it hides the connection
        /// controls, loads the nozzles and lists their prices; if the load fails it closes the link
        /// and ends the process.
        /// </summary>
        private void buttonOpenPort_Click(object sender, EventArgs e)
        {
            Gravar_Arq("Conectar ao Concentrador");

            ConectarIP(sender, e);
            ComandosRespostas("(&S)");

            if (Conectar_Concentrador_OK == false)
            {
                Gravar_Arq("Erro conexão com o concentrador");
                MessageBox.Show("Erro conexão com o concentrador");
                txtEndereco.Enabled = true;
            }
            else
            {
                //Desabilitando opcao de escolher portas
                buttonOpenPort.Enabled = false;
                buttonOpenPort.Visible = false;
                statusLabel.Visible = false;
                txtEndereco.Visible = false;
                btnAjuda.Visible = false;


                Gravar_Arq("Conexão Estabelecida");
                // FrmPrincipal_FormClosing reads this exact text to know the link must be closed.
                buttonOpenPort.Text = "Conexão Estabelecida";
                Painel_Precos.Visible = true;

                try
                {
                    Todos_Bicos = dados.Lista_Bicos();
                }
                catch (Exception ex)
                {
                    Gravar_Arq("Erro obter lista de Bicos\n\n" + ex.Message);
                    MessageBox.Show("Erro obter lista de Bicos\n\n" + ex.Message);
                    buttonFechar_Click(null, null);
                    Process.GetCurrentProcess().Kill();
                }
                ListarPrecosAtuais();
                TabPainelControle.SelectedTab = painelPrincipal;
            }
        }

        /// <summary>
        /// Appends two lines per nozzle to labelCombustivel, with the nozzle number left-padded to
        /// two digits (for example "3" becomes "03"). It shows the send button only when at least
        /// one nozzle exists; with none it warns and returns early.
        /// </summary>
        private void ListarPrecosAtuais()
        {
            Gravar_Arq("Listar Preços de Itens");
            List<Bico> Bicos_Disponiveis = new List<Bico>();
            foreach (Bico bico in Todos_Bicos)
            {
                labelCombustivel.Text += "Produto: " + bico.Codigo_Produto + " - " + bico.Descricao_Produto + " - Tanque: " + bico.Tanque_Descricao + "\n";
                labelCombustivel.Text += "Bico: " + bico.numero.PadLeft(2, '0') + " - Nivel: " + bico.Nivel + " - Preço: " + bico.Preco + "\n";
                labelCombustivel.Text += "\n\r";
                Bicos_Disponiveis.Add(bico);
            }

            if (Todos_Bicos.Count == 0)
            {
                string txt = "Não houve nenhum resultado de bicos e automação, por favor verifique com suporte!";
                Gravar_Arq(txt);
                MessageBox.Show(txt);
                Comandos_Retorno_OK = false;
                return;
            }
            else
            {
                btn_Enviar_Precos_e_Cartoes.Visible = true;
                Comandos_Retorno_OK = true;
                Gravar_Arq(labelCombustivel.Text + Environment.NewLine);
            }

        }

        /// <summary>
        /// Pauses the ten-minute exit timer while the user confirms and the prices are sent, so the
        /// process is not killed in the middle of a send. The timer is turned back on on both
        /// paths.
        /// </summary>
        private void btn_Enviar_Precos_e_Cartoes_Click(object sender, EventArgs e)
        {
            tmrAtt.Enabled = false;
            Gravar_Arq("Botão Enviar Preços ou Cartões acionado!");
            DialogResult Pergunta = MessageBox.Show("Deseja enviar os preços agora para os Bicos?", "Atenção", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (Pergunta == DialogResult.Yes)
            {
                bool enviado = ComandosEnviarPrecos();
                tmrAtt.Enabled = true;
                btn_Enviar_Precos_e_Cartoes.BackColor = Color.GreenYellow;
                if (enviado)
                    ComandosFinalEnvioDoAbastecimentoOk();
                this.Refresh();
            }
            else
            {
                tmrAtt.Enabled = true;
                return;
            }
        }

        /// <summary>
        /// Sends every nozzle's price, then checks the results. A nozzle counts as sent only when
        /// the reply is exactly "(U" + code + ")". The method returns false if any nozzle with a
        /// non-"0000" price missed that reply; on success it turns the panel green and updates the
        /// labels.
        /// </summary>
        private bool ComandosEnviarPrecos()
        {
            Gravar_Arq("Comandos de Envio de Preços Iniciado");

            if (tem_companytec)
            {
                Gravar_Arq("Serviço Companytec Antigo instalado, enviando 3 casas decimais!");
            }

            if (tem_novo)
            {
                Gravar_Arq("Serviço Automação de Bombas (Novo) instalado");
                if (File.Exists(caminho_Arquivo2A2E))
                {
                    Gravar_Arq("Arquivo de configuração 2A e 2E encontrado");
                }
            }

            //Verificando se esta tudo parado antes de enviar o preco
            foreach (Bico bico in Todos_Bicos)
            {
                Gravar_Arq("\n\rChecando Status do Bico " + bico.numero + " Código " + bico.Codigo_Bico_Automacao);
                // The status query is sent and its reply stored, but the free check below does not
                // read the reply.
                ComandosRespostas("(&S)"); //Gravando resposta nessa variavel Glob RespostaComando"
                if (Bico_Livre_ou_Ocupado_EnviarPreco(bico.Codigo_Bico_Automacao, RespostaComando))
                {
                    //Nao tem Arquivo 2A 2E - Companytec Antigo
                    if (!File.Exists(caminho_Arquivo2A2E))
                    {
                        System.Threading.Thread.Sleep(100);

                        // Without the format file, a 5-char price keeps its first four chars; for
                        // example "45990" becomes "4599".
                        if (bico.Preco.Length == 5)
                        {
                            bico.Preco = bico.Preco.Substring(0, 4);
                        }

                        // "0000" marks a disabled nozzle; no command is sent and the final check
                        // skips it.
                        if (bico.Preco != "0000") // Bico desativado =0 nao enviar o preco
                        {
                            Gravar_Arq("\n\rEnviando Preço 1: " + bico.Preco + " Bico: " + bico.numero + " Produto " + bico.Descricao_Produto + " Nivel " + bico.Nivel);
                            // The command is "(&U" + code + "00" + price + "KK)", and
                            // ComandosRespostas replaces "KK" with the checksum.
                            ComandosRespostas("(&U" + bico.Codigo_Bico_Automacao + "00" + bico.Preco + "KK)");

                            if (RespostaComando == "(U" + bico.Codigo_Bico_Automacao + ")")
                            {
                                bico.Preco_oK = true;
                                Gravar_Arq("Retorno ok da automação, preço enviado com sucesso!");
                            }

                            //Caso de erro e a automacao BRANOLIX nao responde corretamente...
                            if (RespostaComando == "(U?t)")
                            {
                                Gravar_Arq("TimeOut da Bomba! Bico nao configurado...verifique novamente\nCódigo: " + bico.Codigo_Bico_Automacao + " Bico: " + bico.numero + " Bomba: " + bico.Bomba_combustivel + " Produto: " + bico.Descricao_Produto);
                            }
                            if (RespostaComando == "(U?b)")
                            {
                                Gravar_Arq("Código de bico inválido...verifique novamente\nCódigo: " + bico.Codigo_Bico_Automacao + " Bico: " + bico.numero + " Bomba: " + bico.Bomba_combustivel + " Produto: " + bico.Descricao_Produto);
                            }
                            if (RespostaComando == "(U?r)")
                            {
                                Gravar_Arq("Erro de Resposta da Bomba...verifique novamente\nCódigo: " + bico.Codigo_Bico_Automacao + " Bico: " + bico.numero + " Bomba: " + bico.Bomba_combustivel + " Produto: " + bico.Descricao_Produto);
                            }


                        }
                        // The pause between nozzles keeps commands from reaching the concentrator
                        // back to back.
                        System.Threading.Thread.Sleep(500);
                    }

                    //Tem Arquivo 2A 2E - Instalação da Automação (Novo Instalador)
                    else if (File.Exists(caminho_Arquivo2A2E))
                    {
                        System.Threading.Thread.Sleep(100);

                        // With the format file, a 5-char price keeps its first four chars, and a
                        // 4-char price drops its last digit and gets a leading zero; for example
                        // "4599" becomes "0459".
                        if (bico.Preco.Length == 5)
                        {
                            bico.Preco = bico.Preco.Substring(0, 4);
                        }
                        else if (bico.Preco.Length == 4)
                        {
                            bico.Preco = "0" + bico.Preco.Substring(0, 3);
                        }

                        if (bico.Preco != "0000") // Bico desativado =0 nao enviar o preco
                        {
                            Gravar_Arq("\n\rEnviando Preço 1: " + bico.Preco + " Bico: " + bico.numero + " Produto " + bico.Descricao_Produto + " Nivel " + bico.Nivel);
                            ComandosRespostas("(&U" + bico.Codigo_Bico_Automacao + "00" + bico.Preco + "KK)");

                            if (RespostaComando == "(U" + bico.Codigo_Bico_Automacao + ")")
                            {
                                bico.Preco_oK = true;
                                Gravar_Arq("Retorno ok da automação, preço enviado com sucesso!");
                            }

                            //Caso de erro e a automacao BRANOLIX nao responde corretamente...
                            if (RespostaComando == "(U?t)")
                            {
                                Gravar_Arq("TimeOut da Bomba! Bico nao configurado...verifique novamente\nCódigo: " + bico.Codigo_Bico_Automacao + " Bico: " + bico.numero + " Bomba: " + bico.Bomba_combustivel + " Produto: " + bico.Descricao_Produto);
                            }
                            if (RespostaComando == "(U?b)")
                            {
                                Gravar_Arq("Código de bico inválido...verifique novamente\nCódigo: " + bico.Codigo_Bico_Automacao + " Bico: " + bico.numero + " Bomba: " + bico.Bomba_combustivel + " Produto: " + bico.Descricao_Produto);
                            }
                            if (RespostaComando == "(U?r)")
                            {
                                Gravar_Arq("Erro de Resposta da Bomba...verifique novamente\nCódigo: " + bico.Codigo_Bico_Automacao + " Bico: " + bico.numero + " Bomba: " + bico.Bomba_combustivel + " Produto: " + bico.Descricao_Produto);
                            }

                        }
                        System.Threading.Thread.Sleep(500);
                    }
                }
                else
                {
                    string txt2 = "Bomba: " + bico.Bomba_combustivel + " Fabricante: " + bico.Fabricante + " não esta Livre!\n\nPor favor execute novamente o envio quando todos bicos estivem parados.";
                    Gravar_Arq(txt2);

                    MessageBox.Show(txt2);
                    // One busy nozzle stops the loop, so the nozzles after it get no command and
                    // are then reported as errors.
                    break;
                }
            }

            //Verificando se todos bicos receberam o preco
            bool portodosbicos = false;
            // Any nozzle with a real price and no success flag marks the whole send as failed.
            foreach (Bico bico in Todos_Bicos)
            {
                if (bico.Preco_oK)
                {
                    Gravar_Arq("Preço nivel " + bico.Nivel + " enviado com sucesso - Preço: " + bico.Preco + " Código: " + bico.Codigo_Bico_Automacao + " Bico: " + bico.numero + " Bomba: " + bico.Bomba_combustivel + " Produto: " + bico.Descricao_Produto);
                }
                else
                {
                    if (bico.Preco != "0000")
                    {
                        Gravar_Arq("Erro envio de preço nivel  " + bico.Nivel + " do Bico " + bico.numero + " Código " + bico.Codigo_Bico_Automacao);
                        portodosbicos = true;
                    }
                }
            }

            if (portodosbicos)
            {
                Gravar_Arq("Fim Comando: Envio com erro em algum(ns) bico(s)");
                string txt = "Atenção, infelizmente não foi todos bicos receberam os novos preços, tente novamente ou veja detalhes";
                Gravar_Arq(txt);
                MessageBox.Show(txt);
                return false;
            }
            else
            {
                Painel_Precos.BackColor = Color.FromArgb(192, 255, 150);
                Gravar_Arq("Fim Comando: Todos preços enviados com sucesso");
                btn_Enviar_Precos_e_Cartoes.Text = "Preços enviados com Sucesso";
                labelTituloConferirPrecos.Text = "Preços Enviados com Sucesso";
                labelCombustivel.Text += "\n\rPreços enviados com Sucesso!";
                this.Refresh();
                Comandos_Retorno_OK = false;
                return true;
            }
        }

        /// <summary>
        /// Disables the send button so the same prices cannot be sent twice, and shows two
        /// confirmation messages.
        /// </summary>
        private void ComandosFinalEnvioDoAbastecimentoOk()
        {
            Gravar_Arq("Preços enviados com sucesso!");
            MessageBox.Show("Preços enviados com sucesso!");
            btn_Enviar_Precos_e_Cartoes.Enabled = false;
            btn_Enviar_Precos_e_Cartoes.Text = "Preços enviados com Sucesso, pode conferir os bicos ";
            string txt = "Envio de preços concluído com sucesso, antes de liberar a pista para abastecer, é de sua responsabilidade CONFERIR os novos PREÇOS";
            Gravar_Arq(txt);
            MessageBox.Show(txt, "Atenção");
        }

        /// <summary>
        /// Every log line goes through here to the file chosen in IniciarLog.
        /// </summary>
        private void Gravar_Arq(string texto)
        {
            gravarLog.Gravar(texto);
        }

        /// <summary>
        /// Logs that the check is turned off and returns true, so ComandosEnviarPrecos always takes
        /// its send branch for each nozzle.
        /// </summary>
        private bool Bico_Livre_ou_Ocupado_EnviarPreco(string Cod_Automacao, string Resposta)
        {
            Gravar_Arq("Verificação de comunicação do bico " + Cod_Automacao + " desativada");
            return true;
        }

        private void btnAjuda_Click(object sender, EventArgs e)
        {

            MessageBox.Show("Caso o Preço esteja ainda antigo, verifique se tem internet e se seu gerente mudou mesmo o Preço", "Informação Importante", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// The designer enables this timer at startup with a 600000 ms (ten minute) interval.
        /// Killing the process skips FrmPrincipal_FormClosing, so the log is neither renamed nor
        /// uploaded on this path.
        /// </summary>
        private void tmrAtt_Tick(object sender, EventArgs e)
        {
            Process.GetCurrentProcess().Kill();
        }
    }
}
