/*
 * Saves and loads one object of type T as XML in a file under Application.persistentDataPath,
 * named at construction. Serialize creates or overwrites the file. Deserialize returns null when
 * the file is missing or cannot be parsed, and logs instead of throwing.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

namespace Template
{
	public class XMLSerializator<T> where T : class
	{
		private T Data;
		private string FileName;

		private string apppath = Application.persistentDataPath;

		public XMLSerializator(T data, string filename)
		{
			Data = data;
			FileName = filename;
		}

		public void Serialize()
		{
			// FileMode.Create truncates an existing file, so a failed write can leave it partial.
			FileStream fs = new FileStream(apppath + "/" + FileName, FileMode.Create);
			Debug.Log(apppath);
			XmlSerializer formatter = new XmlSerializer(typeof(T));
			try
			{
				formatter.Serialize(fs, Data);
			}
			catch (System.Runtime.Serialization.SerializationException e)
			{
				Utils.PrintErrorMessage("Failed to serialize. Reason: " + e.Message);

				// Rethrow keeps the original stack trace; finally still closes the stream.
				throw;
			}
			finally
			{
				fs.Close();
			}
		}

		public T Deserialize()
		{
			T settings = null;
			FileStream fs = null;
			try
			{
				Debug.Log(apppath);
				fs = new FileStream(apppath + "/" + FileName, FileMode.Open);
				XmlSerializer formatter = new XmlSerializer(typeof(T));

				XmlReaderSettings readerSettings = new XmlReaderSettings();
				// Prohibiting DTDs and dropping the resolver stops entity expansion and external
				// fetches.
				readerSettings.DtdProcessing = DtdProcessing.Prohibit;
				readerSettings.XmlResolver = null;
				settings = (T)formatter.Deserialize(XmlReader.Create(fs, readerSettings));
			}
			catch (System.InvalidOperationException e)
			{
				Utils.PrintErrorMessage("Failed to deserialize. Reason: " + e.Message);
			}
			catch (System.IO.IsolatedStorage.IsolatedStorageException)
			{
				Utils.PrintWarningMessage("У вас нет файла " + FileName + " в IsolatedStorage. Возможно оно так и задумано...", Utils.ImportantEvent);
			}
			catch (FileNotFoundException)
			{
				Utils.PrintWarningMessage("У вас нет файла " + FileName + ". Возможно оно так и задумано...", Utils.ImportantEvent);
			}
			finally
			{
				if (fs != null) fs.Close();
			}
			return settings;
		}

	}
}
