/// <summary>
/// Native calls of the device. Alert shows a system message box; here it prints one line.
/// </summary>
public static class ManagerPlugin
{
	public static void Alert(string message)
	{
		System.Console.WriteLine("Alert: " + message);
	}
}
