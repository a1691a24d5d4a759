// The example host: plays the sample book from a terminal (filled in by step 3).
public static class Program
{
	public static int Main(string[] args)
	{
		return 0;
	}
}
