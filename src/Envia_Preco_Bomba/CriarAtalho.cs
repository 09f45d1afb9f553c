/*
 * Writes a desktop shortcut named Frente de Caixa whose target is the path the caller passes in,
 * and every call saves it to the same .lnk path.
 */
using System;

namespace Envia_Preco_Bomba
{
    public class CriarAtalho
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CriarAtalhoFrenteCaixa(string Caminho_Executavel)
        {
            string text = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "\\Frente de Caixa.lnk";
            // The shell object is created late-bound from its CLSID, and nothing is written to
            // disk until Save runs.
            IWshRuntimeLibrary.WshShell wshShell = (IWshRuntimeLibrary.WshShell)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("72C24DD5-D70A-438B-8A42-98424B88AFB8")));
            IWshRuntimeLibrary.IWshShortcut wshShortcut = wshShell.CreateShortcut(text) as IWshRuntimeLibrary.IWshShortcut;
            wshShortcut.Description = "Frente de Caixa";
            wshShortcut.TargetPath = Caminho_Executavel;
            wshShortcut.Save();
        }
    }
}
