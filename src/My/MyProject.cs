/*
 * Keeps one MyComputer, made once and shared by every read of Computer, through which ParseImage
 * deletes an unneeded side-2 file.
 */
namespace IMDSplit.My
{
    using Microsoft.VisualBasic.CompilerServices;

    [StandardModule]
    internal sealed class MyProject
    {
        private static readonly MyComputer computer = new MyComputer();

        internal static MyComputer Computer
        {
            get
            {
                return computer;
            }
        }
    }
}
