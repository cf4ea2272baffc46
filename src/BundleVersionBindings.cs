/*
 * Reads the application version string from Unity on first access, caches it, then returns the
 * cached value.
 */
using UnityEngine;

public class BundleVersionBindings
{
	protected static string m_bundleVersion = null;

	public static string BundleVersion
	{
		get
		{
			if (m_bundleVersion == null)
			{
				GetVersionInfo();
			}
			return m_bundleVersion;
		}
	}

	protected static void GetVersionInfo()
	{
		m_bundleVersion = Application.version;
	}
}
