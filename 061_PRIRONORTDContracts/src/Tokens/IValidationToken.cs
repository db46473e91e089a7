namespace PRIRONOR.TD.Contracts.Tokens
{
	using System;

	/// <summary>
	/// Токен проверки
	/// </summary>
	public interface IValidationToken : IComparable<IValidationToken>, IComparable<string>
	{
		/// <summary>
		/// Название
		/// </summary>
		string Name { get; }

		/// <summary>
		/// Пространство имен
		/// </summary>
		string Namespace { get; }

		/// <summary>
		/// Значение
		/// </summary>
		string Value { get; }
	}
}
