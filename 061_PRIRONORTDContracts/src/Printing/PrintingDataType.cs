namespace PRIRONOR.TD.Contracts.Printing
{
	/// <summary>
	/// Описывает перечень допустимых типов данных для печати
	/// </summary>
	public enum PrintingDataType
	{
		/// <summary>
		/// Образ комманд печати
		/// </summary>
		Commands,

		/// <summary>
		/// Образ документа в формате SVG
		/// </summary>
		Svg,

		/// <summary>
		/// Образ документа в формате FlowDocument
		/// </summary>
		FlowDocument,
	}
}
