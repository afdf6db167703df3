namespace Microsoft . Win32
{
	/// <summary>
	/// Provides <see cref="Microsoft.Win32.RegistryKey"/> objects that represent the root keys in the Windows registry.
	/// </summary>
	public sealed class Registry
	{
		/// <summary>
		/// Defines the local machine key
		/// </summary>
		public static readonly RegistryKey LocalMachine = new RegistryKey ( unchecked ( ( uint ) Win32RegistryKey . HKEY_LOCAL_MACHINE ) , @"\HKEY_LOCAL_MACHINE" , true , true ) ;

		/// <summary>
		/// Defines the current user key
		/// </summary>
		public static readonly RegistryKey CurrentUser = new RegistryKey ( unchecked ( ( uint ) Win32RegistryKey . HKEY_CURRENT_USER ) , @"\HKEY_CURRENT_USER" , true , true ) ;
		/// <summary>
		/// The unchecked cast keeps the handle's bit pattern even when the enum value is negative
		/// as an int.
		/// </summary>
		public static readonly RegistryKey ClassesRoot = new RegistryKey ( unchecked ( ( uint ) Win32RegistryKey . HKEY_CLASSES_ROOT ) , @"\HKEY_CLASSES_ROOT" , true , true ) ;
		public static readonly RegistryKey Users = new RegistryKey ( unchecked ( ( uint ) Win32RegistryKey . HKEY_USERS ) , @"\HKEY_USERS" , true , true ) ;
	}
}
