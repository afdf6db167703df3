namespace solritec
{
	/// <summary>
	/// Interface for class which represent an executer which will run commands.
	/// </summary>
	public interface IExecuter
	{
		/// <summary>
		/// cmdStr is passed on as given; its format is up to the implementer.
		/// </summary>
		void run(string cmdStr);
	}
}
