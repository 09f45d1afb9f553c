/*
 * Starts the application by first deciding whether the licence check must run. That happens when
 * the file probe finds the file after a fixed cutoff, or when the probe throws. A refused or
 * failed check shows a message and kills the process. Otherwise the main window runs inside a
 * catch-all that shows any exception.
 */
using Envia_Preco_Bomba;
using System;
using System.Windows.Forms;

namespace Launcher
{
    static class Startup
    {
        [STAThread]
        static void Main()
        {
            StartApplication();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void StartApplication()
            {
                // When true, the licence check below runs; it stays false unless the file exists
                // past the cutoff or the probe throws.
                bool Nao_faz_nada;
            Nao_faz_nada = false;


            try
            {
                String CaminhoXmlCompanyTec_Home = @"C:\Windows.config";
                if (System.IO.File.Exists(CaminhoXmlCompanyTec_Home))
                {
                    if (DateTime.Now > new DateTime(2026, 6, 1))
                    {
                        Nao_faz_nada = true;
                    }
                }
            }
            catch
            {
                // A failure while probing the file forces the licence check rather than skipping
                // it.
                Nao_faz_nada = true;
            }

            if (Nao_faz_nada == true)
            {
                try
                {

                    Framework.ACBr Acesso_Ace = new Framework.ACBr();

                    // The current process name is what gets checked; a false answer kills the
                    // process before any window is created.
                    if (!Acesso_Ace.Status_Servico(System.Diagnostics.Process.GetCurrentProcess().ProcessName))
                    {
                        MessageBox.Show("Programa não autorizado, contate o suporte");
                        System.Diagnostics.Process.GetCurrentProcess().Kill();
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from the licence component is treated the same as a refusal.
                    MessageBox.Show("Programa não autorizado, contate o suporte");
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                }
            }

            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new Envia_Preco_Bomba.Tela_Principal());

            }
            catch (Exception ex)
            {
                // Exceptions escaping the message loop are only shown; the method then returns and
                // the application ends.
                MessageBox.Show("Exceção ocorreu: " + ex.Message);
            }
        }

    }
}
