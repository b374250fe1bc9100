// Stand-in for the Visual Basic runtime (Microsoft.VisualBasic 10.0.0.0), which Debian's Mono ships
// only as reference assemblies. It holds just the types and members that IMDSplit.exe calls, each on
// the type that the exe names, written from those callers. It is placed beside IMDSplit.exe by the
// program's build on systems other than Windows; on Windows the framework's own assembly is used.
namespace Microsoft.VisualBasic
{
    using Microsoft.VisualBasic.CompilerServices;
    using System.Reflection;
    using System.Windows.Forms;

    public enum MsgBoxStyle
    {
        OkOnly = 0
    }

    public enum MsgBoxResult
    {
        Ok = 1
    }

    public sealed class Interaction
    {
        public static MsgBoxResult MsgBox(object Prompt, MsgBoxStyle Buttons, object Title)
        {
            string title = Title == null ? Assembly.GetEntryAssembly().GetName().Name : Conversions.ToString(Title);
            return (MsgBoxResult) MessageBox.Show(Conversions.ToString(Prompt), title, (MessageBoxButtons) Buttons);
        }
    }
}

namespace Microsoft.VisualBasic.CompilerServices
{
    using System;

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class StandardModuleAttribute : Attribute
    {
    }

    public sealed class Conversions
    {
        public static string ToString(object Value)
        {
            return Value == null ? null : Value.ToString();
        }
    }
}

namespace Microsoft.VisualBasic.ApplicationServices
{
    public class ConsoleApplicationBase
    {
    }
}

namespace Microsoft.VisualBasic.Devices
{
    using Microsoft.VisualBasic.MyServices;

    public class ServerComputer
    {
        private readonly FileSystemProxy fileSystem = new FileSystemProxy();

        public FileSystemProxy FileSystem
        {
            get
            {
                return fileSystem;
            }
        }
    }

    public class Computer : ServerComputer
    {
    }
}

namespace Microsoft.VisualBasic.MyServices
{
    using System.IO;

    public class FileSystemProxy
    {
        public void DeleteFile(string file)
        {
            // File.Delete does nothing when the file is missing, whereas the library's
            // FileSystem.DeleteFile throws FileNotFoundException.
            File.Delete(file);
        }
    }
}
