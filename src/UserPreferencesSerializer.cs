/*
 * Saves and loads a UserPreferenceMemento as XML with XmlSerializer, one object per file.
 * WriteFile creates or overwrites the file at the given path; ReadFile reads it back, and I/O or
 * XML errors from either call reach the caller uncaught.
 */
using UpdateControls.Collections;
using System.IO;
using System.Xml.Serialization;
using ChefCommPlus.Memento;
using UpdateControls.Fields;

namespace ChefCommPlus.BusinessObjects {
	public class UserPreferencesSerializer {
		
		public static  void WriteFile(string file, UserPreferenceMemento userPreference)
		{
			
			XmlSerializer ser = new XmlSerializer(typeof(UserPreferenceMemento));
			using(TextWriter writer = new StreamWriter(file)){
				ser.Serialize(writer,userPreference);
				writer.Flush();
			}
		}

		public static UserPreferenceMemento ReadFile(string file)
		{
			XmlSerializer ser = new XmlSerializer(typeof(UserPreferenceMemento));
			using(TextReader reader = new StreamReader(file)){
				UserPreferenceMemento userPreference = (UserPreferenceMemento)ser.Deserialize(reader);
				return userPreference;
			}
		}
	}
}
