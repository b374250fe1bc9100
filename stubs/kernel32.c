/* Stand-in for kernel32.dll's console calls, which Mono on Linux lacks. Under Mono the program
   already writes to the terminal that started it, so both calls only report success. Built with
   gcc by the program's build on systems other than Windows; App.config's dllmap points Mono here. */
int AttachConsole(int dwProcessId)
{
    return 1;
}

int FreeConsole(void)
{
    return 1;
}
