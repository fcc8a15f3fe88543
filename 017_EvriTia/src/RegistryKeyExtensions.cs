using System.Linq;
using Microsoft.Win32;

namespace EvriTia
{
	/// <summary>
	/// <see cref="RegistryKey" /> extensions
	/// </summary>
	public static class RegistryKeyExtensions
	{
		/// <summary>
		/// Opens a subkey or creates it if not exists
		/// </summary>
		/// <param name="registryKey"><see cref="RegistryKey" /> instance</param>
		/// <param name="name">Subkey name</param>
		/// <returns>Subkey</returns>
		public static RegistryKey GetSubKey(this RegistryKey registryKey, string name)
		{
			// Opens with write access so the caller can set values on the returned key.
			var result = registryKey.OpenSubKey(name, true);
			if (result == null)
			{
				// Only reached when the subkey is missing; creates it with read and write access
				// to the whole subtree.
				result = registryKey.CreateSubKey(name, RegistryKeyPermissionCheck.ReadWriteSubTree);
			}
			return result;
		}

		/// <summary>
		/// Opens subkeys on the path based on the parameters passed
		/// </summary>
		/// <param name="registryKey"><see cref="RegistryKey" /> instance</param>
		/// <param name="names">Subkeys path</param>
		/// <returns>Subkeys</returns>
		public static RegistryKey GetSubKey(this RegistryKey registryKey, params string[] names)
		{
			// An empty array throws here. Each intermediate key is opened or created, and only the
			// last one is returned.
			var result = registryKey.GetSubKey(names[0]);
			foreach (var name in names.Skip(1))
			{
				result = result.GetSubKey(name);
			}
			return result;
		}

		/// <summary>
		/// Sets the default value for the current key to the value passed
		/// </summary>
		/// <param name="registryKey"><see cref="RegistryKey" /> instance</param>
		/// <param name="value">Key default value</param>
		public static void SetDefaultValue(this RegistryKey registryKey, string value)
		{
			// An empty name addresses the key's default value.
			registryKey.SetValue("", value);
		}

		/// <summary>
		/// Removes the default value of a current key
		/// </summary>
		/// <param name="registryKey"><see cref="RegistryKey" /> instance</param>
		public static void DeleteDefaultValue(this RegistryKey registryKey)
		{
			// False means a missing default value is ignored instead of throwing.
			registryKey.DeleteValue("", false);
		}
	}
}
