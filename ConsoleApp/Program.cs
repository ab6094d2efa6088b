/*
 * Console entry point that ignores its arguments and hands control to Test.MainProcess.
 */
using ORM.EF.Client;

namespace ConsoleApp
{
    class Program
    {
        static void Main(string[] args)
        {
            Test.MainProcess();
        }
    }
}
