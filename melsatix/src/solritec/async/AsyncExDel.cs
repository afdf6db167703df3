using System;

namespace solritec.async
{
	/// <summary>
	/// Delegate used for async calls 
	/// with own signatur
	/// </summary>
	public delegate void AsynExDel(Object[] args);
}
