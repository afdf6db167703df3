/*
 * Enumerates four registry root keys as the unsigned handle values Win32 uses for them.
 */
using Microsoft.Win32;
using System.Xml.Serialization;

namespace Microsoft.Win32 {
	internal enum RootKeys : uint {
		ClassesRoot = 0x80000000,
		CurrentUser = 0x80000001,
		LocalMachine = 0x80000002,
		Users = 0x80000003
	}

} // Microsoft.Win32
