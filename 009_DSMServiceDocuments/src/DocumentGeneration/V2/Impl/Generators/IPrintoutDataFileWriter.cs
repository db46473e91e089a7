namespace DSMServiceDocuments.DocumentGeneration.V2.Impl.Generators
{
	/// <summary>
	/// Writes the data file of a generated document and returns its path.
	/// </summary>
	public interface IPrintoutDataFileWriter
	{
		string CreateDataFile(CreateDataFileRequest request);
	}
}
