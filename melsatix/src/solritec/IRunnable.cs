/*
 * Interface for an object with a single parameterless run method.
 */
namespace solritec
{
	public interface IRunnable
	{
		void run();
	}
}
