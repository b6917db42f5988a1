// Stand-in for dpinst.exe (DPInst, the Driver Package Installer of Microsoft's Windows Driver Kit),
// which cannot be had off Windows. It takes only the call RemovePyrocamDriver makes,
// "/q /u <inf>", and uninstalls that package as a driver store holds it: the folder holding the
// .inf is deleted with all its files. Any other call deletes nothing and exits with 1.
using System.IO;

namespace Dpinst
{
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 3 || args[0] != "/q" || args[1] != "/u" || !File.Exists(args[2]))
            {
                return 1;
            }

            Directory.Delete(Path.GetDirectoryName(Path.GetFullPath(args[2])), true);
            return 0;
        }
    }
}
