/*
 * Items held in an ICache expose the key they are stored under.
 */
namespace VALTEMEX.Business.Core
{
	public interface ICacheable
	{
		string Key { get; }
	}
}
