namespace PRIRONOR.TD.Contracts.Tokens
{
	/// <summary>
	/// Снимок данных ресурса
	/// </summary>
	/// <typeparam name="T">Тип ресурса</typeparam>
	public interface IResourceSnapshot<T>
	{
		/// <summary>
		/// Регистрация ресурса
		/// </summary>
		/// <param name="resource">Ресурс</param>
		void Register(T resource);

		/// <summary>
		/// Получить ресурс
		/// </summary>
		T Retrieve();
	}
}
