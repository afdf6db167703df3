/*
 * Delegate for progress reports carrying a message and an integer promille value.
 */
namespace solritec
{
	public delegate void ProgressNotification(string message, int promille);
}
