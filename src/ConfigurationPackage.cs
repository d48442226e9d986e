using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

namespace ChefCommPlus.BusinessObjects
{
	/// <summary>
	/// A "package" is a new set of configuration files, which might be empty.
	/// The package either represents no changes (Change = false), or contains a specific set of changes (Change = true).
	/// </summary>
	public class ConfigurationPackage : IDisposable
	{
		private bool _change;
		ConfigurationManifest _manifest;
		XmlSerializer _serializer;
		private string _tempDirectory;

		/// <summary>
		/// Use when there are no changes to the configuration.
		/// </summary>
		public ConfigurationPackage(string tempDirectory)
		{
			_change = false;
			_tempDirectory = tempDirectory;
		}

		/// <summary>
		/// Use when there are changes to the configuration.
		/// </summary>
		public ConfigurationPackage(ConfigurationManifest manifest, XmlSerializer serializer,
			string tempDirectory)
		{
			_change = true;
			_manifest = manifest;
			_serializer = serializer;
			_tempDirectory = tempDirectory;
		}

		/// <summary>
		/// Are there any changes to the package contents?
		/// </summary>
		public bool Change
		{
			get { return _change; }
		}

		/// <summary>
		/// Commit the package to disk.
		/// </summary>
		public void Commit()
		{
			// Only a package built with a manifest is written.
			if (_change)
			{
				string dataFileDirectory = FileUtil.DataFileDirectory();

				// Copy each file in temp directory over to data file directory
				DirectoryInfo info = new DirectoryInfo(_tempDirectory);
				// Only files at the top level of the temp directory are copied; subdirectories are
				// skipped. Existing files are overwritten.
				foreach (FileInfo file in info.GetFiles())
				{
					file.CopyTo(Path.Combine(dataFileDirectory, file.Name), true);
				}

				// Serialize the manifest to data file directory
				String configurationManifest = FileUtil.DataFilePath("manifest.xml");
				// The manifest is written after the files are copied.
				using (TextWriter writer = new StreamWriter(configurationManifest))
				{
					_serializer.Serialize(writer, _manifest);
				}

				// Stops a second Commit from copying and writing again.
				_change = false;
			}
		}

		/// <summary>
		/// Reclaim the temporary directory.
		/// </summary>
		public void Dispose()
		{
			// Deletes the temp directory and everything in it; throws if it is already gone.
			System.IO.Directory.Delete(_tempDirectory, true);
		}
	}
}
