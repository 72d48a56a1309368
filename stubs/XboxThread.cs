// Stands in for the Xbox 360 .NET Compact Framework's Thread.SetProcessorAffinity, which desktop .NET lacks.
namespace System.Threading
{
    public static class XboxThread
    {
        extension(Thread thread)
        {
            // Desktop threads are placed on cores by the operating system, so the choice is left to it.
            public void SetProcessorAffinity(params int[] hardwareThreads)
            {
            }
        }
    } // end class
}
