/*
 * Stand-in for Framework.ACBr, the licence service that Launcher asks before the window opens.
 * The real service can't be had here, so this one always refuses.
 */
namespace Framework
{
    public class ACBr
    {
        public bool Status_Servico(string programa)
        {
            return false;
        }
    }
}
