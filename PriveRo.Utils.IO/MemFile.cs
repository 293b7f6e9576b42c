namespace PriveRo.Utils.IO
{
	/// <summary> 
	/// Represents a file stalled to memory (a sort of copy).
	/// It consists of a file name and a byte array.
	/// </summary>
	public class MemFile
	{
		public string FileName { get; set; }

		public byte[] FileBody { get; set; }

		public MemFile()
		{

		}

		public MemFile(string fileName, byte[] fileBody)
		{
			FileName = fileName;
			FileBody = fileBody;
		}

		public override string ToString()
		{
			var result = FileName;
			// A null body prints the name alone; otherwise the byte count follows, as in "a.txt
			// [12]".
			if (FileBody != null) result += " [" + FileBody.Length + "]";
			return result;
		}
	}
}
