/*
 * Lists the downloaded configuration files in a form suited to XML serialization, with one entry
 * per file name giving its source and download time.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ChefCommPlus.BusinessObjects
{
	[Serializable]
	public class ConfigurationManifest
	{
		[Serializable]
		public class ConfigurationFile
		{
			private string _fileName;
			private string _sourceUrl;
			private DateTime _timestamp;

			[XmlAttribute("filename")]
			public string FileName // Name of file to write to disk
			{
				get { return _fileName; }
				set { _fileName = value; }
			}

			[XmlAttribute("source")]
			public string SourceUrl // URL of file to download
			{
				get { return _sourceUrl; }
				set { _sourceUrl = value; }
			}

			[XmlAttribute("timestamp")]
			// Time last downloaded (modified in cloud, or downloaded locally); assigned on client machine
			public DateTime Timestamp
			{
				get { return _timestamp; }
				set { _timestamp = value; }
			}
		}

		private List<ConfigurationFile> _configurationFiles = new List<ConfigurationFile>();

		/// <summary>
		/// Get returns a new array copy and set copies the given array into a new list, so callers
		/// never share the internal list.
		/// </summary>
		public ConfigurationFile[] ConfigurationFiles
		{
			get { return _configurationFiles.ToArray(); }
			set { _configurationFiles = new List<ConfigurationFile>(value); }
		}

		public ConfigurationFile GetConfigurationFile(string fileName)
		{
			foreach (ConfigurationFile cf in _configurationFiles)
			{
				// Matching ignores case under the current culture, so "Menu.XML" finds "menu.xml".
				if (cf.FileName.Equals(fileName, StringComparison.CurrentCultureIgnoreCase))
					return cf;
			}

			return null;
		}

		public void SetConfigurationFile(ConfigurationFile newFile)
		{
			// Any entry with the same name, compared case-insensitively, is removed first. Each
			// name therefore appears once, and the replacement moves to the end of the list.
			ConfigurationFile oldFile = GetConfigurationFile(newFile.FileName);
			if (oldFile != null)
				_configurationFiles.Remove(oldFile);
			_configurationFiles.Add(newFile);
		}
	}
}
