// Stand-in for the host's shared library (sinf): reads and writes one serializable value per file.
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Alvario.Common
{
	public class BinaryFile
	{
		public static BinaryFile Instance { get; } = new BinaryFile();

		/// <summary>
		/// A missing file throws FileNotFoundException.
		/// </summary>
		public T ReadFromBinaryFile<T>(string filePath)
		{
			using (Stream stream = File.Open(filePath, FileMode.Open))
			{
				return (T)new BinaryFormatter().Deserialize(stream);
			}
		}

		public void WriteToBinaryFile<T>(string filePath, T objectToWrite)
		{
			using (Stream stream = File.Open(filePath, FileMode.Create))
			{
				new BinaryFormatter().Serialize(stream, objectToWrite);
			}
		}
	}
}
