/*
 * Stand-in for the Windows Script Host COM types (IWshRuntimeLibrary) that CriarAtalho uses. There
 * is no COM under Mono: these types only let CriarAtalho compile.
 */
namespace IWshRuntimeLibrary
{
    public interface WshShell
    {
        object CreateShortcut(string PathLink);
    }

    public interface IWshShortcut
    {
        string Description { get; set; }
        string TargetPath { get; set; }
        void Save();
    }
}
