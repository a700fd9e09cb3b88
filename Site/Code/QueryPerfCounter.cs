/// <summary>
/// Times code with the Windows high-resolution counter: the constructor reads the tick frequency,
/// Start and Stop record counter values, and Duration turns the tick span into nanoseconds per
/// iteration. For example, 5000 ticks at 10,000,000 per second over 10 iterations gives 50,000.
/// </summary>
public class QueryPerfCounter
{
private long start;
private long stop;
private long frequency; 
[System.Runtime.InteropServices.DllImport("KERNEL32")]
private static extern bool QueryPerformanceCounter(out long lpPerformanceCount);
[System.Runtime.InteropServices.DllImport("Kernel32.dll")]
private static extern bool QueryPerformanceFrequency(out long lpFrequency);
        private decimal multiplier = new decimal(1000000000.0);

public QueryPerfCounter()
{
if(QueryPerformanceFrequency(out frequency) == false)
{
// high-performance counter not supported
throw new System.ComponentModel.Win32Exception();
}
}

public void Start()
{
QueryPerformanceCounter(out start);
}

public void Stop()
{
QueryPerformanceCounter(out stop);
}

public double Duration(int iterations)
{
return ((stop - start) * (double)multiplier / frequency) / iterations;
}
}
